/*
 * Writes edits made in the form designer back into rows of the project's DataSet tables. Property
 * edits enter through UpdateControl, which refreshes the base control row and then dispatches on
 * the control's Type string to a type-specific updater. Dialogs, billboard children and volume
 * combos fold their boolean flags into an integer Attributes column. AddControl and RemoveControl
 * keep the Control, BBControl, RadioButton and Billboard tables in step with the design surface,
 * and RemoveControl clears references in dependent tables before deleting a row. Several queries
 * key on the text of ctlTreeView.SelectedNode, so a dialog node must be selected while these
 * methods run.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Converters;
using NETXP.Controls;
using System.Data;

namespace Cylerio.ObleNix.UI
{
	public partial class CCUIForms : System.Windows.Forms.UserControl, ICenterControl
	{
		/// <summary>
		/// The Property row is found by originalProperty, not the current name, so a renamed
		/// property overwrites its old row instead of adding a second one; if either Property or
		/// PropertyValue is null, the Property table is left untouched.
		/// </summary>
		private void UpdateVolumeSelectCombo(string key, ObjVolumeSelectCombo ctl, string originalProperty)
		{
			System.Data.DataRow[] dr=project.Tables["Property"].Select("Property='"+originalProperty+"'");
			if(dr != null && dr.Length >0) 
			{
				if(ctl.PropertyValue!=null && ctl.Property!=null)
				{ 
					// Replacing the whole ItemArray assumes the Property table holds exactly two
					// columns, name then value.
					dr[0].ItemArray=new object[]{ctl.Property,ctl.PropertyValue};
				}
			}
			else
			{
				if(ctl.PropertyValue!=null && ctl.Property!=null)
				{ 
					project.Tables["Property"].Rows.Add(new object[]{ctl.Property,ctl.PropertyValue});
				}
			
			}

			// The stored Attributes value is the starting point and flags are ORed onto it; for
			// example, stored 0 with RightToLeft and ShowFixedVolumes set gives 32|131072 =
			// 131104.
			int attributes=0;
			// The Control row is matched on the control name plus the dialog name taken from the
			// selected tree node's text.
			dr=project.Tables["Control"].Select("Control='"+ctl.Name+"' AND Dialog_='"+ctlTreeView.SelectedNode.Text+"'");
			if(dr != null && dr.Length >0)
			{
			
				// A DBNull Attributes value turns into an empty string, which int.Parse rejects;
				// the catch leaves attributes at 0, and the finally block still applies the flags.
				try{attributes=int.Parse(dr[0]["Attributes"].ToString());}
				catch(Exception){}
				finally
				{
				if(ctl.RightToLeft)
					attributes|=32;
				if(ctl.RightAligned)
					attributes|=64;
				
				if(ctl.LeftScroll)
					attributes|=128;

				if(ctl.ShowRemovableVolumes)
					attributes|=65536;

				if(ctl.ShowFixedVolumes)
					attributes|=131072;

				if(ctl.ShowRemoteVolumes)
					attributes|=262144;

				if(ctl.ShowCDROMVolumes)
					attributes|=524288;

				if(ctl.ShowRAMDiskVolumes)
					attributes|=1048576;

				if(ctl.ShowFloppyVolumes)
					attributes|=2097152;


				}
				// Written back only when a Control row matched; with no match, no attribute change
				// is stored.
				dr[0]["Attributes"]=attributes;
			}



		}

		/// <summary>
		/// key is the dialog's name before the edit, and dlg.Name may already hold a new name; the
		/// Dialog row is located by key.
		/// </summary>
		private void UpdateDlg(string key, ObjDlg dlg)
		{
			System.Data.DataRow[] dr=project.Tables["Dialog"].Select("Dialog='"+key+"'");
			if(dr != null && dr.Length >0) 
			{
				DataRow drThis=dr[0];

				// A rename to a name already used by another Dialog row restores dlg.Name to key
				// before throwing, so the object matches the table, and no column has been changed
				// yet.
				if(!drThis[0].ToString().Equals(dlg.Name) && project.Tables["Dialog"].Select("Dialog='"+dlg.Name+"'")!=null && project.Tables["Dialog"].Select("Dialog='"+dlg.Name+"'").Length>0)
				{
					dlg.Name = key;
					throw new ArgumentException("The form must have a unique name.","Name");
				}

				// Runs while drThis[0] still holds the old name, so Utility.UpdFKey receives both
				// the old and the new name before column 0 is overwritten.
				if(!drThis[0].ToString().Equals(dlg.Name))
					Utility.UpdFKey(project,"Dialog",1,drThis[0].ToString(),dlg.Name);

                // Columns are written by position, so the Dialog table must keep this order: name,
                // HCenter, VCenter, Width, Height, attributes, title, first, default and cancel
                // control.
                dr[0][0] = dlg.Name;
                dr[0][1] = dlg.HCenter;
                dr[0][2] = dlg.VCenter;
                dr[0][3] = dlg.Width;
                dr[0][4] = dlg.Height;
                
                // Unlike the control updaters, the dialog's attributes are rebuilt from zero, so
                // every bit follows the current flags; Visible, Modal and RightToLeft together
                // give 1|2|128 = 131.
                int attributes = 0;
                if (dlg.Visible)
                    attributes |= 1;

                if (dlg.Modal)
                    attributes |= 2;

                if (dlg.MinimizeBox)
                    attributes |= 4;

                if (dlg.SysModal)
                    attributes |= 8;

                if (dlg.KeepModeless)
                    attributes |= 16;

                if (dlg.TrackDiskSpace)
                    attributes |= 32;

                if (dlg.UseCustomPalette)
                    attributes |= 64;

                if (dlg.RightToLeft)
                    attributes |= 128;

                if (dlg.RightAligned)
                    attributes |= 256;

                if (dlg.LeftScroll)
                    attributes |= 512;

                if (dlg.IsErrorDialog)
                    attributes |= 65536;

                dr[0][5] = attributes;


                dr[0][6] = Utility.GetFieldFromString(dlg.Title);
                dr[0][7] = dlg.FirstControl;
                dr[0][8] = dlg.DefaultControl;
                dr[0][9] = dlg.CancelControl;

			}



		}


		/// <summary>
		/// Chooses the target table by the new control's parent: a Billboard parent gives a
		/// BBControl row, a RadioButtonGroup parent gives a RadioButton row, and any other parent
		/// gives a Control row, plus a Billboard row when the control is a billboard.
		/// </summary>
		private void AddControl(Control ctl)
		{
			// if added to billboard
			if(ctl.Parent is Billboard)
			{
				// Equals on GetType matches the exact runtime type, so subclasses of these five
				// types are refused as billboard children.
				if(!ctl.GetType().Equals(typeof(Bitmap)) &&
					!ctl.GetType().Equals(typeof(Icon)) &&
					!ctl.GetType().Equals(typeof(Line)) &&
					!ctl.GetType().Equals(typeof(Text)) &&
					!ctl.GetType().Equals(typeof(UserControl))
					)
				{
					return;
				}

				// RemoveControl reads AccessibleName to decide which table holds a control, and
				// "Control" means the Control table, so such a control gets no BBControl row.
				if(ctl.AccessibleName!=null && ctl.AccessibleName.Equals("Control"))
				{
					return;
				}


				// Values follow the BBControl column order that UpdateBBControlBase also writes,
				// ending with the attributes value 3 and a text field built from the control name.
				object[] newRow=new object[]
				{ 
					ctl.Parent.Name,
					ctl.Name,
					ctl.AccessibleDescription,
					PixelsToMSI(ctl.Location.X),
					PixelsToMSI(ctl.Location.Y),
					PixelsToMSI(ctl.Width),
					PixelsToMSI(ctl.Height),
					3,
					Utility.GetFieldFromString(Utility.NewString(ctl.Name))
				};
				project.Tables["BBControl"].Rows.Add(newRow);


			}
			else
			{
				if(ctl.Parent is RadioButtonGroup)
				{
					if(!ctl.GetType().Equals(typeof(RadioButton)))
					{return;}

					// The new button's Order is one past the highest Order already stored for the
					// group's property; existing Orders 1, 2 and 5 give 6, and no rows give 1.
					int order=1;
					DataRow[] rbs=project.Tables["RadioButton"].Select("Property='"+ctl.Parent.AccessibleDefaultActionDescription+"'");
					if(rbs!= null)
					{
						// Each stored Order must parse as an int, or int.Parse throws and no row
						// is added.
						foreach(DataRow rb in rbs)
						{ if(order<=int.Parse(rb["Order"].ToString()))
							  order=int.Parse(rb["Order"].ToString())+1;
						}
					}



					object[] newRow=new object[]
					{ 
						ctl.Parent.AccessibleDefaultActionDescription,
						order,
						ctl.Name,
						PixelsToMSI(ctl.Location.X),
						PixelsToMSI(ctl.Location.Y),
						PixelsToMSI(ctl.Width),
						PixelsToMSI(ctl.Height),
						Utility.GetFieldFromString(Utility.NewString(ctl.Name))
					};
					project.Tables["RadioButton"].Rows.Add(newRow);

				}
				else
				{
				//radio buttons are not displayed themeselfs in the basecontrol
				if(ctl.GetType().Equals(typeof(RadioButton)))
				{return;} 
			
				// "BBControl" marks a billboard child, which belongs in the BBControl table, so it
				// gets no Control row.
				if(ctl.AccessibleName!=null && ctl.AccessibleName.Equals("BBControl"))
				{
					return;
				}

				//if billboard
				if(ctl.AccessibleDescription.Equals("Billboard"))
				{
					// The check runs before any row is added, so a missing Feature row leaves both
					// the Billboard and Control tables unchanged; when features exist, the first
					// Feature row's name is used.
					if(project.Tables["Feature"].Rows.Count<=0)
					{
						throw new Exception("You must define at least one feature in order to add a billboard.");
					}
					project.Tables["Billboard"].Rows.Add(
						new object[]
						{
							ctl.Name,
							project.Tables["Feature"].Rows[0]["Feature"].ToString(),
							null,
							0
						});

					}

				// The ninth value gives a RadioButtonGroup a property named after itself, so
				// Group1 gets Group1_Value; every other control gets null.
				object[] newRow=new object[]
				{
					ctl.Parent.Name,
					ctl.Name,
					ctl.AccessibleDescription,
					PixelsToMSI(ctl.Location.X),
					PixelsToMSI(ctl.Location.Y),
					PixelsToMSI(ctl.Width),
					PixelsToMSI(ctl.Height),
					3,
					ctl.AccessibleDescription.Equals("RadioButtonGroup")?ctl.Name+"_Value":null,
					Utility.GetFieldFromString(Utility.NewString(ctl.Name))
				};
				project.Tables["Control"].Rows.Add(newRow);
			}}



		
		}
		/// <summary>
		/// Returns false only when it refuses to remove a dialog's FirstControl; in every other
		/// case it returns true, even when no matching row was found.
		/// </summary>
		private bool RemoveControl(Control ctl, bool removeFirstControl)
		{


			// AccessibleName must be set before this call, because Equals is called on it
			// directly.
			if(ctl.AccessibleName.Equals("Control"))
			{
				DataRow[] dr=project.Tables["Control"].Select("Dialog_='"+ctl.Parent.Name+"' AND Control='"+ctl.Name+"'");
				if(dr!= null && dr.Length>0)
				{
					DataRow drThis=dr[0];
					// Column 1 of the Control row holds the control name, and every dependent
					// lookup below uses that name.
					DataRow[] drFirst=project.Tables["Dialog"].Select("Control_First='"+drThis[1].ToString()+"' AND Dialog='"+ctlTreeView.SelectedNode.Text+"'");
					if(drFirst!= null && drFirst.Length>0)
					{
						// When removeFirstControl is true, removal goes ahead and the dialog's
						// Control_First still names this control.
						if(!removeFirstControl)
						{
						string error=ctl.Name+" is set as the FirstControl of this form. Please set another FirstControl before removing this control.";
						MessageBox.Show (mainForm.FormObject,"Error: "+error,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
						Cylerio.Support.Trace.AddException(new Exception(error));
						return false;
						}


					}
					// Rows whose Control_Next points at this control are set to null; they are not
					// relinked to this control's own successor.
					dr=project.Tables["Control"].Select("Control_Next='"+drThis[1].ToString()+"' AND Dialog_='"+ctlTreeView.SelectedNode.Text+"'");
					if(dr!= null)
					{
						foreach (DataRow drNext in dr)
						{
							drNext["Control_Next"]=null;
						}
					}


					// A dialog whose Default or Cancel control is being removed has that column
					// cleared rather than keeping a dangling name.
					dr=project.Tables["Dialog"].Select("Control_Default='"+drThis[1].ToString()+"' AND Dialog='"+ctlTreeView.SelectedNode.Text+"'");
					if(dr!= null)
					{
						foreach (DataRow drDefault in dr)
						{
							drDefault["Control_Default"]=null;
						}
					}


					dr=project.Tables["Dialog"].Select("Control_Cancel='"+drThis[1].ToString()+"' AND Dialog='"+ctlTreeView.SelectedNode.Text+"'");
					if(dr!= null)
					{
						foreach (DataRow drCancel in dr)
						{
							drCancel["Control_Cancel"]=null;
						}

	
					}

					// Each loop removes one row and then reruns the same query, stopping once it
					// returns no rows.
					dr=project.Tables["ControlCondition"].Select("Control_='"+drThis[1].ToString()+"' AND Dialog_='"+ctlTreeView.SelectedNode.Text+"'");
					while(dr!= null && dr.Length>0)
					{
						project.Tables["ControlCondition"].Rows.Remove(dr[0]);
						dr=project.Tables["ControlCondition"].Select("Control_='"+drThis[1].ToString()+"' AND Dialog_='"+ctlTreeView.SelectedNode.Text+"'");
					}

					dr=project.Tables["ControlEvent"].Select("Control_='"+drThis[1].ToString()+"' AND Dialog_='"+ctlTreeView.SelectedNode.Text+"'");
					while(dr!= null && dr.Length>0)
					{
						project.Tables["ControlEvent"].Rows.Remove(dr[0]);
						dr=project.Tables["ControlEvent"].Select("Control_='"+drThis[1].ToString()+"' AND Dialog_='"+ctlTreeView.SelectedNode.Text+"'");
					}

					dr=project.Tables["EventMapping"].Select("Control_='"+drThis[1].ToString()+"' AND Dialog_='"+ctlTreeView.SelectedNode.Text+"'");
					while(dr!= null && dr.Length>0)
					{
						project.Tables["EventMapping"].Rows.Remove(dr[0]);
						dr=project.Tables["EventMapping"].Select("Control_='"+drThis[1].ToString()+"' AND Dialog_='"+ctlTreeView.SelectedNode.Text+"'");
					}


					// Billboard and BBControl may be absent from the project, so both are checked
					// first; removing a billboard deletes its Billboard row and every child
					// BBControl row.
					if(project.Tables.Contains("Billboard"))
					{
						dr=project.Tables["Billboard"].Select("Billboard='"+drThis[1].ToString()+"'");
						while(dr!= null && dr.Length>0)
						{
							project.Tables["Billboard"].Rows.Remove(dr[0]);
							dr=project.Tables["Billboard"].Select("Billboard='"+drThis[1].ToString()+"'");
						}
					}


					if(project.Tables.Contains("BBControl"))
					{
						dr=project.Tables["BBControl"].Select("Billboard_='"+drThis[1].ToString()+"'");
						while(dr!= null && dr.Length>0)
						{
							project.Tables["BBControl"].Rows.Remove(dr[0]);
							dr=project.Tables["BBControl"].Select("Billboard_='"+drThis[1].ToString()+"'");
						}
					}


					//check box
					if(drThis["Type"].ToString().Equals("CheckBox"))
					{
					// These tables are keyed only by Property, so every row sharing this control's
					// property is removed, whichever control added it.
					dr=project.Tables["CheckBox"].Select("Property='"+drThis["Property"].ToString()+"'");
					while(dr!= null && dr.Length>0)
					{
						project.Tables["CheckBox"].Rows.Remove(dr[0]);
						dr=project.Tables["CheckBox"].Select("Property='"+drThis["Property"].ToString()+"'");
					}}

					//combo box
					if(drThis["Type"].ToString().Equals("ComboBox"))
					{
					dr=project.Tables["ComboBox"].Select("Property='"+drThis["Property"].ToString()+"'");
					while(dr!= null && dr.Length>0)
					{
						project.Tables["ComboBox"].Rows.Remove(dr[0]);
						dr=project.Tables["ComboBox"].Select("Property='"+drThis["Property"].ToString()+"'");
					}}

					//list box
					if(drThis["Type"].ToString().Equals("ListBox"))
					{
						dr=project.Tables["ListBox"].Select("Property='"+drThis["Property"].ToString()+"'");
						while(dr!= null && dr.Length>0)
						{
							project.Tables["ListBox"].Rows.Remove(dr[0]);
							dr=project.Tables["ListBox"].Select("Property='"+drThis["Property"].ToString()+"'");
						}}


					if(drThis["Type"].ToString().Equals("ListView"))
					{
						dr=project.Tables["ListView"].Select("Property='"+drThis["Property"].ToString()+"'");
						while(dr!= null && dr.Length>0)
						{
							project.Tables["ListView"].Rows.Remove(dr[0]);
							dr=project.Tables["ListView"].Select("Property='"+drThis["Property"].ToString()+"'");
						}}


					//radio button group
					if(drThis["Type"].ToString().Equals("RadioButtonGroup"))
					{
						dr=project.Tables["RadioButton"].Select("Property='"+drThis["Property"].ToString()+"'");
						while(dr!= null && dr.Length>0)
						{
							project.Tables["RadioButton"].Rows.Remove(dr[0]);
							dr=project.Tables["RadioButton"].Select("Property='"+drThis["Property"].ToString()+"'");
						}}

					// The Control row is removed last, because every query above reads its name,
					// Type and Property values.
					project.Tables["Control"].Rows.Remove(drThis);

				}
		
			
				
		}


			else
			{
				// A billboard child's row is matched by its parent billboard's name and its own
				// name.
				if(ctl.AccessibleName.Equals("BBControl"))
				{
				//is a billboard child control
				DataRow[] dr=project.Tables["BBControl"].Select("Billboard_='"+ctl.Parent.Name+"' AND BBControl='"+ctl.Name+"'");
				if(dr!= null && dr.Length>0)
				{
					DataRow drThis=dr[0];
					project.Tables["BBControl"].Rows.Remove(drThis);
				}
				}
				else
				{
					if(ctl.AccessibleName.Equals("RadioButton"))
					{
						// The group property comes from ctl.Tag, which must be non-null, and the
						// button's name is matched against the Value column.
						DataRow[] rb=project.Tables["RadioButton"].Select("Property='"+ctl.Tag.ToString()+"' AND Value='"+ctl.Name+"'"); 
						if(rb!= null && rb.Length>0)
						{
							DataRow drThis=rb[0];
							project.Tables["RadioButton"].Rows.Remove(drThis);
						}

					}

				}
			}


			return true;
		}


		


		private void CtlToFront(Control ctl)
		{
			CtlMove(ctl, true);
		}
		private void CtlToBack(Control ctl)
		{
			CtlMove(ctl, false);
		}

		/// <summary>
		/// Scans the parent's sibling rows in table order; moving to the front targets the last
		/// sibling, and moving to the back targets the first one.
		/// </summary>
		private void CtlMove(Control ctl, bool bToFront)
		{
			// By default rows are read from the Control table keyed by the selected dialog;
			// billboard children switch to BBControl keyed by their parent billboard.
			string tableName="Control", billboardKey="Dialog_", parent=ctlTreeView.SelectedNode.Text;
			if(ctl.AccessibleName.Equals("BBControl"))
			{
				tableName="BBControl";
				billboardKey="Billboard_";
				parent=ctl.Parent.Name;
			}

			DataRow drTarget=null, drFound=null;
			int idxTarget=-1, idxFound=-1;
			for(int i=0; i< project.Tables[tableName].Rows.Count; i++)
			{

				if(project.Tables[tableName].Rows[i][billboardKey].ToString().Equals(parent))
				{
					if(bToFront || drTarget==null)
					{
						drTarget=project.Tables[tableName].Rows[i];
						idxTarget=i;
					}

					DataRow dr=project.Tables[tableName].Rows[i];
					if(dr[tableName].ToString().Equals(ctl.Name))
					{
						drFound=dr;
						idxFound=i;
					}


				}

			}

			// A row already in place ends the move; for example, with siblings at rows 2, 4 and 7,
			// moving row 7 to the front or row 2 to the back does nothing.
			if((bToFront)?(idxFound >= idxTarget) : (idxFound <= idxTarget))
				return;

			// The copy is inserted before the original is deleted, so idxTarget still points at
			// the right row; moving row 4 to the front inserts at 8 after row 7, and moving it to
			// the back inserts at 2.
			DataRow drNew = project.Tables[tableName].NewRow();
			drNew.ItemArray = drFound.ItemArray;
			project.Tables[tableName].Rows.InsertAt(drNew, idxTarget+((bToFront)?1:0));
			// AcceptChanges after Delete removes the original row from the collection instead of
			// leaving it behind in the Deleted state.
			project.Tables[tableName].AcceptChanges();
			drFound.Delete();
			project.Tables[tableName].AcceptChanges();

			// Every row's values are copied out in their new order, the table is cleared and
			// refilled, and the changes are accepted, so the table holds fresh rows in that order
			// with nothing pending.
			ArrayList itemList = new ArrayList();
	
			
			for (int i = 0; i < project.Tables[tableName].Rows.Count; i++)
				itemList.Add(project.Tables[tableName].Rows[i].ItemArray);

	
			project.Tables[tableName].Rows.Clear();

			foreach(object[] row in itemList)
				project.Tables[tableName].Rows.Add(row);

			project.Tables[tableName].AcceptChanges();


			}


		/// <summary>
		/// Ignores anything that is not an ObjBaseCtl; otherwise it runs the base row update first
		/// and then every branch whose Type string matches exactly, casting s to that branch's
		/// class.
		/// </summary>
		private void UpdateControl(object s, string key, string originalProperty)
		{
			if (s is ObjBaseCtl)
			{
				ObjBaseCtl c = (ObjBaseCtl) s;
				//update base control table
				UpdateBaseCtl(key, c, originalProperty);

				// The Type string must agree with the object's class, or the cast throws
				// InvalidCastException.
				if (c.Type.Equals("Billboard"))
				{
					ObjBillboard ctl = (ObjBillboard) s;
					UpdateBillboard(key, ctl, originalProperty);
				}

				if (c.Type.Equals("Bitmap"))
				{
					ObjBitmap ctl = (ObjBitmap) s;
					UpdateBitmap(key, ctl, originalProperty);
				}

				if (c.Type.Equals("CheckBox"))
				{
					ObjCheckBox ctl = (ObjCheckBox) s;
					UpdateCheckBox(key, ctl, originalProperty);
				}

				if (c.Type.Equals("ComboBox"))
				{
					ObjComboBox ctl = (ObjComboBox) s;
					UpdateComboBox(key, ctl, originalProperty);
				}

				if (c.Type.Equals("DirectoryCombo"))
				{
					ObjDirectoryCombo ctl = (ObjDirectoryCombo) s;
					UpdateDirectoryCombo(key, ctl, originalProperty);
				}

				if (c.Type.Equals("DirectoryList"))
				{
					ObjDirectoryList ctl = (ObjDirectoryList) s;
					UpdateDirectoryList(key, ctl, originalProperty);
				}

				if (c.Type.Equals("Edit"))
				{
					ObjEdit ctl = (ObjEdit) s;
					UpdateEdit(key, ctl, originalProperty);
				}

				if (c.Type.Equals("GroupBox"))
				{
					ObjGroupBox ctl = (ObjGroupBox) s;
					UpdateGroupBox(key, ctl,  originalProperty);
				}

				if (c.Type.Equals("Icon"))
				{
					ObjIcon ctl = (ObjIcon) s;
					UpdateIcon(key, ctl, originalProperty);
				}

				if (c.Type.Equals("Line"))
				{
					ObjLine ctl = (ObjLine) s;
					UpdateLine(key, ctl, originalProperty);
				}

				if (c.Type.Equals("ListBox"))
				{
					ObjListBox ctl = (ObjListBox) s;
					UpdateListBox(key, ctl, originalProperty);
				}



				if (c.Type.Equals("ListView"))
				{
					ObjListView ctl = (ObjListView) s;
					UpdateListView(key, ctl, originalProperty);
				}

				if (c.Type.Equals("MaskedEdit"))
				{
					ObjMaskedEdit ctl = (ObjMaskedEdit) s;
					UpdateMaskedEdit(key, ctl, originalProperty);
				}

				if (c.Type.Equals("PathEdit"))
				{
					ObjPathEdit ctl = (ObjPathEdit) s;
					UpdatePathEdit(key, ctl, originalProperty);
				}

				if (c.Type.Equals("ProgressBar"))
				{
					ObjProgressBar ctl = (ObjProgressBar) s;
					UpdateProgressBar(key, ctl, originalProperty);
				}

				if (c.Type.Equals("PushButton"))
				{
					ObjPushButton ctl = (ObjPushButton) s;
					UpdatePushButton(key, ctl, originalProperty);
				}

				if (c.Type.Equals("RadioButtonGroup"))
				{
					ObjRadioButtonGroup ctl = (ObjRadioButtonGroup) s;
					UpdateRadioButtonGroup(key, ctl, originalProperty);
				}

				if (c.Type.Equals("ScrollableText"))
				{
					ObjScrollableText ctl = (ObjScrollableText) s;
					UpdateScrollableText(key, ctl, originalProperty);
				}

				if (c.Type.Equals("SelectionTree"))
				{
					ObjSelectionTree ctl = (ObjSelectionTree) s;
					UpdateSelectionTree(key, ctl, originalProperty);
				}

				if (c.Type.Equals("Text"))
				{
					ObjText ctl = (ObjText) s;
					UpdateText(key, ctl, originalProperty);
				}

				if (c.Type.Equals("VolumeCostList"))
				{
					ObjVolumeCostList ctl = (ObjVolumeCostList) s;
					UpdateVolumeCostList(key, ctl, originalProperty);
				}

				if (c.Type.Equals("VolumeSelectCombo"))
				{
					ObjVolumeSelectCombo ctl = (ObjVolumeSelectCombo) s;
					UpdateVolumeSelectCombo(key, ctl, originalProperty);
				}
			}
		}


		/// <summary>
		/// The row is found by name and by ctl.Parent turned into a string; for example,
		/// Transparent and NoWrap on a stored 0 give 65536|262144 = 327680.
		/// </summary>
		private void UpdateTextBB(string key, ObjTextBB ctl)
		{
			int attributes=0;
			DataRow[] dr=project.Tables["BBControl"].Select("BBControl='"+ctl.Name+"' AND Billboard_='"+ctl.Parent+"'");
			if(dr != null && dr.Length >0)
			{
			
				try{attributes=int.Parse(dr[0]["Attributes"].ToString());}
				catch(Exception){}
				finally
				{if(ctl.RightToLeft)
					attributes|=32;
				if(ctl.RightAligned)
					attributes|=64;
				if(ctl.Transparent)
					attributes|=65536;
				if(ctl.NoPrefix)
					attributes|=131072;
				if(ctl.NoWrap)
					attributes|=262144;
				if(ctl.FormatSize)
					attributes|=524288;
				if(ctl.UsersLanguage)
					attributes|=1048576;

				}
				dr[0]["Attributes"]=attributes;
			}

		}
		/// <summary>
		/// Line billboard children carry no extra attribute bits, so nothing is written here.
		/// </summary>
		private void UpdateLineBB(string key, ObjLineBB ctl)
		{
		}
		private void UpdateIconBB(string key, ObjIconBB ctl)
		{
			int attributes=0;
			DataRow[] dr=project.Tables["BBControl"].Select("BBControl='"+ctl.Name+"' AND Billboard_='"+ctl.Parent+"'");
			if(dr != null && dr.Length >0)
			{
			
				try{attributes=int.Parse(dr[0]["Attributes"].ToString());}
				catch(Exception){}
				finally
				{if(ctl.FixedSize)
					attributes|=1048576;
				// 6291456 equals 2097152|4194304, so the 48x48 case sets both of the bits used by
				// the two smaller sizes.
				switch(ctl.IconSize)
				{
					case IconSize.Size16x16:
						attributes|=2097152;
						break;
					case IconSize.Size32x32:
						attributes|=4194304;
						break;
					case IconSize.Size48x48:
						attributes|=6291456;
						break;

				}
				}
				dr[0]["Attributes"]=attributes;
			}
		}
		
		/// <summary>
		/// The only extra bitmap bit is FixedSize, which ORs 1048576 onto the stored attributes.
		/// </summary>
		private void UpdateBitmapBB(string key, ObjBitmapBB ctl)
		{
			int attributes=0;
			DataRow[] dr=project.Tables["BBControl"].Select("BBControl='"+ctl.Name+"' AND Billboard_='"+ctl.Parent+"'");
			if(dr != null && dr.Length >0)
			{
			
				try{attributes=int.Parse(dr[0]["Attributes"].ToString());}
				catch(Exception){}
				finally
				{if(ctl.FixedSize)
					attributes|=1048576;
				}
				dr[0]["Attributes"]=attributes;
			}
		}

		/// <summary>
		/// key is the child's old name; a rename to a name already used in the same billboard
		/// throws before anything in the row changes.
		/// </summary>
		private void UpdateBBControlBase(string key, ObjBBControl ctl)
		{
			//verify unique
			DataRow[] dr=project.Tables["BBControl"].Select("Billboard_='"+ctl.Parent+"' AND BBControl='"+key+"'");
			if(dr != null && dr.Length >0)
			{
				DataRow drThis=dr[0];

				if(!drThis[1].ToString().Equals(ctl.Name))
				{
					if(project.Tables["BBControl"].Select("Billboard_='"+ctl.Parent+"' AND BBControl='"+ctl.Name+"'")!=null )
						if(project.Tables["BBControl"].Select("Billboard_='"+ctl.Parent+"' AND BBControl='"+ctl.Name+"'").Length>0) 
						throw new ArgumentException("The control must have a unique name in this billboard.","Name");
				}


				// The base bits are rebuilt from zero, so any higher bits stored by the text, icon
				// or bitmap updaters are overwritten when this runs after them.
				int attributes=0;
				if(ctl.Visible)
					attributes|=1;

				if(ctl.Enabled)
					attributes|=2;

				if(ctl.Sunken)
					attributes|=4;


				// Replaces the whole row in the same column order AddControl uses for BBControl:
				// parent, name, type, position, size, attributes and text.
				object[] row={ ctl.Parent , ctl.Name, ctl.Type,  ctl.Location.X , ctl.Location.Y, ctl.Size.Width, ctl.Size.Height, attributes, Utility.GetFieldFromString(ctl.Text)  };
				drThis.ItemArray=row;
			}		
		
		}



	}

}
