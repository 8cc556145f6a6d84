/*
 * Writes a dialog control's edited settings back into the project's DataSet tables, with one
 * Update method for each kind of control. Most methods first rewrite the control's property rows,
 * keyed by originalProperty so that a renamed property replaces its old rows: list items in the
 * CheckBox, ComboBox, ListBox, ListView or RadioButton table, and the value in the Property table.
 * Most then find the control's row in the Control table and OR flag bits into its Attributes
 * integer. That row is matched by control name and by the dialog named in the tree view's selected
 * node, so a node must be selected first.
 */
using NETXP.Controls;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public partial class CCUIForms : System.Windows.Forms.UserControl, ICenterControl
	{
		/// <summary>
		/// Saves a check box's property name and value to the CheckBox table, then ORs its integer,
		/// right-to-left, right-aligned and push-like flags into its Control row.
		/// </summary>
		private void UpdateCheckBox(string key, ObjCheckBox ctl, string originalProperty)
		{
			// The row is looked up by the old property name, so editing the name renames that row
			// instead of leaving it behind next to a new one.
			System.Data.DataRow[] rows = project.Tables["CheckBox"].Select("Property='" + originalProperty + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				// Only the first matching row is rewritten, and both of its columns are replaced.
				// Unlike the Property-table steps in the other methods, there is no null check
				// here.
				rows[0].ItemArray = new object[] { ctl.Property, ctl.PropertyValue };
			} 
			else
			{
				project.Tables["CheckBox"].Rows.Add(new object[] { ctl.Property, ctl.PropertyValue });
			}
			// Starts at zero, so a stored value that cannot be parsed is treated as having no bits
			// set.
			int attributes = 0;
			// Throws a NullReferenceException if the tree view has no selected node. If no Control
			// row matches this name and dialog, Attributes is not written at all.
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					// An empty or DBNull cell gives an empty string, which makes int.Parse throw.
					// The catch swallows that, and attributes stays 0.
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					// The flags sit in finally so they are applied whether or not the parse
					// succeeded.
					if (ctl.IntegerValue)
					{
						attributes = attributes | 16;
					}
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
					if (ctl.PushLike)
					{
						attributes = attributes | 131072; 
					}
				}
				// Only the first matching Control row receives the combined value.
				rows[0]["Attributes"] = attributes;				
			}	
		}

		/// <summary>
		/// Rebuilds a combo box's item list in the ComboBox table, saves its default value to the
		/// Property table, and ORs the combo box's flags into its Control row.
		/// </summary>
		private void UpdateComboBox(string key, ObjComboBox ctl, string originalProperty)
		{
			System.Data.DataRow[] rows = project.Tables["ComboBox"].Select("Property='" + originalProperty + "'");
			// Re-selects after each removal because the returned array is a snapshot. The loop
			// ends when no row with the old name is left, and does nothing for a new control.
			while ((rows != null) && (rows.Length > 0))
			{
				project.Tables["ComboBox"].Rows.Remove(rows[0]);
				rows = project.Tables["ComboBox"].Select("Property='" + originalProperty + "'");
			}
			// Item order is written as 1-based positions in ListItems order. For example, three
			// items get 1, 2 and 3.
			int i = 1;
			foreach (ComboBoxItem item in ctl.ListItems)
			{
				// Rows are written under the current property name, which may differ from
				// originalProperty after a rename.
				project.Tables["ComboBox"].Rows.Add(new object[] { ctl.Property, i, item.Value, Utility.GetFieldFromString(item.Text) } );
				i++;
			}
			rows = project.Tables["Property"].Select("Property='" + originalProperty + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				// If either value is null, the existing row is left as it is, still holding the
				// old name and value. If no row exists, nothing is added.
				if ((ctl.PropertyValue != null) && (ctl.Property != null))
				{
					rows[0].ItemArray = new object[] { ctl.Property, ctl.PropertyValue };
				}
			} 
			else if ((ctl.PropertyValue != null) && (ctl.Property != null))
			{
				project.Tables["Property"].Rows.Add(new object[] { ctl.Property, ctl.PropertyValue });
			}
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.IntegerProperty)
					{
						attributes = attributes | 16;
					}
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
					if (ctl.LeftScroll)
					{
						attributes = attributes | 128; 
					}
					if (ctl.Sorted)
					{
						attributes = attributes | 65536;
					}
					// The DropDownList bit 131072 is the same bit as PushLike on a check box. What
					// a bit means depends on the control type.
					if (ctl.DropDownList)
					{
						attributes = attributes | 131072; 
					}
					if (ctl.UsersLanguage)
					{
						// UsersLanguage uses 1048576, the same bit that FixedSize uses on icons
						// and buttons further down.
						attributes = attributes | 1048576; 
					}
				}
				rows[0]["Attributes"] = attributes;				
			}		
		}

		/// <summary>
		/// Saves a directory combo's property value, then ORs its layout flags and its six
		/// volume-type flags into its Control row.
		/// </summary>
		private void UpdateDirectoryCombo(string key, ObjDirectoryCombo ctl, string originalProperty)
		{
			System.Data.DataRow[] rows = project.Tables["Property"].Select("Property='" + originalProperty + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				if ((ctl.PropertyValue != null) && (ctl.Property != null))
				{
					rows[0].ItemArray = new object[] { ctl.Property, ctl.PropertyValue };
				}
			} 
			else if ((ctl.PropertyValue != null) && (ctl.Property != null))
			{
				project.Tables["Property"].Rows.Add(new object[] { ctl.Property, ctl.PropertyValue });
			}
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
					if (ctl.LeftScroll)
					{
						attributes = attributes | 128; 
					}
					// The volume flags run from 65536 up to 2097152, each one double the last.
					// With all six set, they add 65536+131072+262144+524288+1048576+2097152 =
					// 4128768.
					if (ctl.ShowRemovableVolumes)
					{
						attributes = attributes | 65536;
					}
					if (ctl.ShowFixedVolumes)
					{
						attributes = attributes | 131072;
					}
					if (ctl.ShowRemoteVolumes)
					{
						attributes = attributes | 262144;
					}
					if (ctl.ShowCDROMVolumes)
					{
						attributes = attributes | 524288;
					}
					if (ctl.ShowRAMDiskVolumes)
					{
						attributes = attributes | 1048576;
					}
					if (ctl.ShowFloppyVolumes)
					{
						attributes = attributes | 2097152;
					}
				}
				rows[0]["Attributes"] = attributes;				
			}
		}

		/// <summary>
		/// Follows the same steps as UpdateDirectoryCombo, but only the right-to-left,
		/// right-aligned and left-scroll bits are added.
		/// </summary>
		private void UpdateDirectoryList(string key, ObjDirectoryList ctl, string originalProperty)
		{
			System.Data.DataRow[] rows = project.Tables["Property"].Select("Property='" + originalProperty + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				if ((ctl.PropertyValue != null) && (ctl.Property != null))
				{
					rows[0].ItemArray = new object[] { ctl.Property, ctl.PropertyValue };
				}
			} 
			else if ((ctl.PropertyValue != null) && (ctl.Property != null))
			{
				project.Tables["Property"].Rows.Add(new object[] { ctl.Property, ctl.PropertyValue });
			}
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
					if (ctl.LeftScroll)
					{
						attributes = attributes | 128; 
					}
				}
				rows[0]["Attributes"] = attributes;				
			}
		}

		/// <summary>
		/// Saves an edit field's property value and ORs its flags into its Control row. MultiLine
		/// adds 65536 and Password adds 2097152.
		/// </summary>
		private void UpdateEdit(string key, ObjEdit ctl, string originalProperty)
		{
			System.Data.DataRow[] rows = project.Tables["Property"].Select("Property='" + originalProperty + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				if ((ctl.PropertyValue != null) && (ctl.Property != null))
				{
					rows[0].ItemArray = new object[] { ctl.Property, ctl.PropertyValue };
				}
			} 
			else if ((ctl.PropertyValue != null) && (ctl.Property != null))
			{
				project.Tables["Property"].Rows.Add(new object[] { ctl.Property, ctl.PropertyValue });
			}
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
					if (ctl.LeftScroll)
					{
						attributes = attributes | 128; 
					}
					if (ctl.MultiLine)
					{
						attributes = attributes | 65536;
					}
					if (ctl.Password)
					{
						attributes = attributes | 2097152;
					}
				}
				rows[0]["Attributes"] = attributes;				
			}
		}

		/// <summary>
		/// Touches only the Control table. A group box has no property value here, so only the
		/// right-to-left and right-aligned bits are ORed in.
		/// </summary>
		private void UpdateGroupBox(string key, ObjGroupBox ctl, string originalProperty)
		{
			System.Data.DataRow[] rows;
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
				}
				rows[0]["Attributes"] = attributes;				
			}		
		}

		/// <summary>
		/// Touches only the Control table, ORing in the fixed-size bit and a size bit for the icon.
		/// </summary>
		private void UpdateIcon(string key, ObjIcon ctl, string originalProperty)
		{
			System.Data.DataRow[] rows;
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.FixedSize)
					{
						attributes = attributes | 1048576;
					}
					// Size48x48 is 6291456, which is the 16x16 bit 2097152 and the 32x32 bit
					// 4194304 combined. For example, stored 3 with FixedSize and Size32x32 gives
					// 3|1048576|4194304 = 5242883. Any other IconSize value adds no size bit.
					switch (ctl.IconSize)
					{
						case IconSize.Size16x16:
							attributes = attributes | 2097152; 
							break;
						case IconSize.Size32x32:
							attributes = attributes | 4194304;
							break;
						case IconSize.Size48x48:
							attributes = attributes | 6291456;
							break;
					}
				}
				rows[0]["Attributes"] = attributes;				
			}	
		}

		/// <summary>
		/// A line control writes nothing to any table.
		/// </summary>
		private void UpdateLine(string key, ObjLine ctl, string originalProperty)
		{
		}

		/// <summary>
		/// Works like UpdateComboBox but against the ListBox table, with no drop-down bit.
		/// </summary>
		private void UpdateListBox(string key, ObjListBox ctl, string originalProperty)
		{
			System.Data.DataRow[] rows = project.Tables["ListBox"].Select("Property='" + originalProperty + "'");
			while ((rows != null) && (rows.Length > 0))
			{
				project.Tables["ListBox"].Rows.Remove(rows[0]);
				rows = project.Tables["ListBox"].Select("Property='" + originalProperty + "'");
			}
			int i = 1;
			foreach (ListBoxItem item in ctl.ListItems)
			{
				project.Tables["ListBox"].Rows.Add(new object[] { ctl.Property, i, item.Value, Utility.GetFieldFromString(item.Text) } );
				i++;
			}
			rows = project.Tables["Property"].Select("Property='" + originalProperty + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				if ((ctl.PropertyValue != null) && (ctl.Property != null))
				{
					rows[0].ItemArray = new object[] { ctl.Property, ctl.PropertyValue };
				}
			} 
			else if ((ctl.PropertyValue != null) && (ctl.Property != null))
			{
				project.Tables["Property"].Rows.Add(new object[] { ctl.Property, ctl.PropertyValue });
			}
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.IntegerProperty)
					{
						attributes = attributes | 16;
					}
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
					if (ctl.LeftScroll)
					{
						attributes = attributes | 128; 
					}
					if (ctl.Sorted)
					{
						attributes = attributes | 65536;
					}
					if (ctl.UsersLanguage)
					{
						attributes = attributes | 1048576; 
					}
				}
				rows[0]["Attributes"] = attributes;				
			}
		}

		/// <summary>
		/// Rebuilds a list view's items in the ListView table and saves its property value. It then
		/// ORs list flags and icon flags (fixed size and icon size) into the same Attributes value.
		/// </summary>
		private void UpdateListView(string key, ObjListView ctl, string originalProperty)
		{
			System.Data.DataRow[] rows = project.Tables["ListView"].Select("Property='" + originalProperty + "'");
			while ((rows != null) && (rows.Length > 0))
			{
				project.Tables["ListView"].Rows.Remove(rows[0]);
				rows = project.Tables["ListView"].Select("Property='" + originalProperty + "'");
			}
			int i = 1;
			foreach (MsiItems.ListViewItem item in ctl.ListItems)
			{
				// ListView rows carry a fifth column holding the item's icon, after the order,
				// value and text columns shared with the other list tables.
				project.Tables["ListView"].Rows.Add(new object[] { ctl.Property, i, item.Value, Utility.GetFieldFromString(item.Text), item.Icon } );
				i++;
			}
			rows = project.Tables["Property"].Select("Property='" + originalProperty + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				if ((ctl.PropertyValue != null) && (ctl.Property != null))
				{
					rows[0].ItemArray = new object[] { ctl.Property, ctl.PropertyValue };
				}
			} 
			else if ((ctl.PropertyValue != null) && (ctl.Property != null))
			{
				project.Tables["Property"].Rows.Add(new object[] { ctl.Property, ctl.PropertyValue });
			}
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.IntegerProperty)
					{
						attributes = attributes | 16;
					}
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
					if (ctl.LeftScroll)
					{
						attributes = attributes | 128; 
					}
					if (ctl.Sorted)
					{
						attributes = attributes | 65536;
					}
					if (ctl.FixedSize)
					{
						attributes = attributes | 1048576;
					}
					switch (ctl.IconSize)
					{
						case IconSize.Size16x16:
							attributes = attributes | 2097152; 
							break;
						case IconSize.Size32x32:
							attributes = attributes | 4194304;
							break;
						case IconSize.Size48x48:
							attributes = attributes | 6291456;
							break;
					}
				}
				rows[0]["Attributes"] = attributes;				
			}		
		}

		/// <summary>
		/// Saves only the Property table. A masked edit's Control row and Attributes are left
		/// unchanged.
		/// </summary>
		private void UpdateMaskedEdit(string key, ObjMaskedEdit ctl, string originalProperty)
		{
			System.Data.DataRow[] rows = project.Tables["Property"].Select("Property='" + originalProperty + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				if ((ctl.PropertyValue != null) && (ctl.Property != null))
				{
					rows[0].ItemArray = new object[] { ctl.Property, ctl.PropertyValue };
				}
			} 
			else if ((ctl.PropertyValue != null) && (ctl.Property != null))
			{
				project.Tables["Property"].Rows.Add(new object[] { ctl.Property, ctl.PropertyValue });
			}
		}

		/// <summary>
		/// Saves a path edit's property value and adds only the right-to-left and right-aligned
		/// bits.
		/// </summary>
		private void UpdatePathEdit(string key, ObjPathEdit ctl, string originalProperty)
		{
			System.Data.DataRow[] rows = project.Tables["Property"].Select("Property='" + originalProperty + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				if ((ctl.PropertyValue != null) && (ctl.Property != null))
				{
					rows[0].ItemArray = new object[] { ctl.Property, ctl.PropertyValue };
				}
			} 
			else if ((ctl.PropertyValue != null) && (ctl.Property != null))
			{
				project.Tables["Property"].Rows.Add(new object[] { ctl.Property, ctl.PropertyValue });
			}
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
				}
				rows[0]["Attributes"] = attributes;				
			}
		}

		/// <summary>
		/// Touches only the Control table. Progress95 sets 65536, alongside the right-to-left bit.
		/// </summary>
		private void UpdateProgressBar(string key, ObjProgressBar ctl, string originalProperty)
		{
			System.Data.DataRow[] rows;
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.Progress95)
					{
						attributes = attributes | 65536;
					}
				}
				rows[0]["Attributes"] = attributes;				
			}
		}

		/// <summary>
		/// Touches only the Control table. It combines the right-to-left, fixed-size, image-type
		/// and icon-size bits.
		/// </summary>
		private void UpdatePushButton(string key, ObjPushButton ctl, string originalProperty)
		{
			System.Data.DataRow[] rows;
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.FixedSize)
					{
						attributes = attributes | 1048576;
					}
					// NoImage adds nothing, so a button with no image keeps only the other bits.
					// For example, IconImage with Size16x16 on a stored 0 gives 524288|2097152 =
					// 2621440.
					switch (ctl.ImageType)
					{
						case ImageType.IconImage:
							attributes = attributes | 524288;
							break;
						case ImageType.BitmapImage:
							attributes = attributes | 262144;
							break;
						case ImageType.NoImage:
							break;
					}
					switch (ctl.IconSize)
					{
						case IconSize.Size16x16:
							attributes = attributes | 2097152; 
							break;
						case IconSize.Size32x32:
							attributes = attributes | 4194304;
							break;
						case IconSize.Size48x48:
							attributes = attributes | 6291456;
							break;
					}
				}
				rows[0]["Attributes"] = attributes;				
			}
		}

		/// <summary>
		/// Moves a radio group's buttons to the current property name, saves its default button as
		/// the property value, and ORs the group's flags into its Control row.
		/// </summary>
		private void UpdateRadioButtonGroup(string key, ObjRadioButtonGroup ctl, string originalProperty)
		{
			System.Data.DataRow[] rows = project.Tables["RadioButton"].Select("Property='" + originalProperty + "'");
			// Buttons are renamed in place rather than deleted and rebuilt, so the existing rows
			// keep their other columns. Nothing happens when no rows match.
			foreach (System.Data.DataRow dr in rows)
			{
				dr["Property"] = ctl.Property;
			}
			rows = project.Tables["Property"].Select("Property='" + originalProperty + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				// The value stored for the property is the default radio button, not a
				// PropertyValue as in the other methods. A null default leaves the Property table
				// unchanged.
				if ((ctl.DefaultRadioButton != null) && (ctl.Property != null))
				{
					rows[0].ItemArray = new object[] { ctl.Property, ctl.DefaultRadioButton };
				}
			} 
			else if ((ctl.DefaultRadioButton != null) && (ctl.Property != null))
			{
				project.Tables["Property"].Rows.Add(new object[] { ctl.Property, ctl.DefaultRadioButton });
			}
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.IntegerProperty)
					{
						attributes = attributes | 16;
					}
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
					if (ctl.PushLike)
					{
						attributes = attributes | 131072; 
					}
					if (ctl.FixedSize)
					{
						attributes = attributes | 1048576;
					}
					if (ctl.DrawGroupBox)
					{
						// DrawGroupBox uses 16777216, the highest bit set anywhere in these
						// methods.
						attributes = attributes | 16777216;
					}
					switch (ctl.ImageType)
					{
						case ImageType.IconImage:
							attributes = attributes | 524288;
							break;
						case ImageType.BitmapImage:
							attributes = attributes | 262144;
							break;
						case ImageType.NoImage:
							break;
					}
					switch (ctl.IconSize)
					{
						case IconSize.Size16x16:
							attributes = attributes | 2097152; 
							break;
						case IconSize.Size32x32:
							attributes = attributes | 4194304;
							break;
						case IconSize.Size48x48:
							attributes = attributes | 6291456;
							break;
					}
				}
				rows[0]["Attributes"] = attributes;				
			}
		}

		/// <summary>
		/// Touches only the Control table and adds the right-to-left, right-aligned and left-scroll
		/// bits.
		/// </summary>
		private void UpdateScrollableText(string key, ObjScrollableText ctl, string originalProperty)
		{
			System.Data.DataRow[] rows;
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
					if (ctl.LeftScroll)
					{
						attributes = attributes | 128; 
					}
				}
				rows[0]["Attributes"] = attributes;				
			}
		}

		/// <summary>
		/// Saves a selection tree's property value, then adds the same three layout bits as
		/// UpdateScrollableText.
		/// </summary>
		private void UpdateSelectionTree(string key, ObjSelectionTree ctl, string originalProperty)
		{
			System.Data.DataRow[] rows = project.Tables["Property"].Select("Property='" + originalProperty + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				if ((ctl.PropertyValue != null) && (ctl.Property != null))
				{
					rows[0].ItemArray = new object[] { ctl.Property, ctl.PropertyValue };
				}
			} 
			else if ((ctl.PropertyValue != null) && (ctl.Property != null))
			{
				project.Tables["Property"].Rows.Add(new object[] { ctl.Property, ctl.PropertyValue });
			}
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
					if (ctl.LeftScroll)
					{
						attributes = attributes | 128; 
					}
				}
				rows[0]["Attributes"] = attributes;				
			}
		}

		/// <summary>
		/// Touches only the Control table. Besides the layout bits, it adds the text flags
		/// Transparent, NoPrefix, NoWrap, FormatSize and UsersLanguage, at 65536, 131072, 262144,
		/// 524288 and 1048576.
		/// </summary>
		private void UpdateText(string key, ObjText ctl, string originalProperty)
		{
			System.Data.DataRow[] rows;
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
					if (ctl.Transparent)
					{
						attributes = attributes | 65536;
					}
					if (ctl.NoPrefix)
					{
						attributes = attributes | 131072;
					}
					if (ctl.NoWrap)
					{
						attributes = attributes | 262144;
					}
					if (ctl.FormatSize)
					{
						attributes = attributes | 524288;
					}
					if (ctl.UsersLanguage)
					{
						attributes = attributes | 1048576;
					}
				}
				rows[0]["Attributes"] = attributes;				
			}
		}

		/// <summary>
		/// Uses the same layout and volume bits as UpdateDirectoryCombo, plus ShowRollbackCost at
		/// 4194304, one doubling above the floppy bit. It does not write the Property table.
		/// </summary>
		private void UpdateVolumeCostList(string key, ObjVolumeCostList ctl, string originalProperty)
		{
			System.Data.DataRow[] rows;
			int attributes = 0;
			rows = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");
			if ((rows != null) && (rows.Length > 0))
			{
				try
				{
					attributes = int.Parse(rows[0]["Attributes"].ToString());
				} 
				catch
				{
				} 
				finally
				{
					if (ctl.RightToLeft)
					{
						attributes = attributes | 32; 
					}
					if (ctl.RightAligned)
					{
						attributes = attributes | 64; 
					}
					if (ctl.LeftScroll)
					{
						attributes = attributes | 128; 
					}
					if (ctl.ShowRemovableVolumes)
					{
						attributes = attributes | 65536;
					}
					if (ctl.ShowFixedVolumes)
					{
						attributes = attributes | 131072;
					}
					if (ctl.ShowRemoteVolumes)
					{
						attributes = attributes | 262144;
					}
					if (ctl.ShowCDROMVolumes)
					{
						attributes = attributes | 524288;
					}
					if (ctl.ShowRAMDiskVolumes)
					{
						attributes = attributes | 1048576;
					}
					if (ctl.ShowFloppyVolumes)
					{
						attributes = attributes | 2097152;
					}
					if (ctl.ShowRollbackCost)
					{
						attributes = attributes | 4194304;
					}
				}
				rows[0]["Attributes"] = attributes;				
			}
		}
	}
}
