/*
 * Turns rows of the project DataSet into editable designer objects, and turns edited objects back
 * into rows. CreateCtlObj and CreateDlgObj read a Control or Dialog row and decode its Attributes
 * bit field into boolean and enum properties. For typed controls they also pull extra data from
 * the Property, CheckBox, ComboBox, ListBox, ListView and Billboard tables. The Update methods go
 * the other way: they rewrite Control and Billboard rows from an edited object and re-encode the
 * attribute bits, finding control rows within the dialog named by the tree view's selected node.
 * CtlSelected and SetSelectedControls walk the hosted form's control tree to turn a pick in the
 * controls list into a designer selection.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using NETXP.Controls;

namespace Cylerio.ObleNix.UI
{
	public partial class CCUIForms : System.Windows.Forms.UserControl, Cylerio.ObleNix.Library.ICenterControl
	{
		/// <summary>
		/// Builds the designer object for one Control table row. Common fields first go into an
		/// ObjBaseCtl. The Type string then picks a typed wrapper, which is constructed from that
		/// base object and gets its own attribute bits and side-table data decoded.
		/// </summary>
		private object CreateCtlObj(System.Data.DataRow r)
		{
			ObjBaseCtl ctl = new ObjBaseCtl();

			// Name and Type are read without a guard. Every branch below compares Type with exact,
			// case-sensitive string equality.
			ctl.Name = r["Control"].ToString();
			ctl.Type = r["Type"].ToString();

			// Each optional column is wrapped in its own try. A failure reading one of them leaves
			// only that member at its default, and the rest of the row still loads.
			try {ctl.Text = new Library.LocalizableString(r["Text"].ToString());}
			catch (Exception ex){}

			try{ctl.Help = new Library.LocalizableString(r["Help"].ToString());}
			catch (Exception ex){}

			try {ctl.Property = r["Property"].ToString();}
			catch(Exception ex){}

			try{ctl.NextControl = r["Control_Next"].ToString();}
			catch(Exception ex){}
			
			// Geometry has no guard, so an empty or non-numeric X, Y, Width or Height makes
			// int.Parse throw out of this method.
			ctl.Location = new Point(int.Parse(r["X"].ToString()), int.Parse(r["Y"].ToString()));
			ctl.Size = new Size(int.Parse(r["Width"].ToString()), int.Parse(r["Height"].ToString()));
			// attributes falls back to 0 when the column is empty or unparsable, and then no flag
			// below is set.
			int attributes = 0;

			try
			{
				attributes = int.Parse(r["Attributes"].ToString());
			}
			catch(Exception ex){}

			// The low four bits apply to every control type. Flags are only ever switched on here;
			// a clear bit leaves the property at whatever the new object starts with. Example:
			// Attributes 3 sets Visible and Enabled and leaves Sunken and Indirect untouched.
			if((attributes & 0x00000001) == 0x00000001)
				ctl.Visible = true;
			
			if((attributes & 0x00000002) == 0x00000002)
				ctl.Enabled = true;

			if((attributes & 0x00000004) == 0x00000004)
				ctl.Sunken = true;

			if((attributes & 0x00000008) == 0x00000008)
				ctl.Indirect = true;
			
			// The same bit can mean different things per type. For example, 0x00020000 is PushLike
			// for a CheckBox but DropDownList for a ComboBox.
			if(ctl.Type.Equals("Billboard"))
			{
				ObjBillboard bbCtl = new ObjBillboard(ctl);

				// The Billboard row is matched by the control's name, not by its Property.
				DataRow[] result = project.Tables["Billboard"].Select("Billboard='" + r["Control"].ToString() + "'");
				// If no row matched, result[0] throws and the outer catch skips every billboard
				// field. Action and Order each have their own catch, so an unparsable Order still
				// keeps Feature and Action.
				try
				{
					DataRow bbR = result[0];
					bbCtl.Feature = bbR["Feature_"].ToString();
					try{bbCtl.Action = bbR["Action"].ToString();}
					catch(Exception ex){}
					try{bbCtl.Order = int.Parse(bbR["Order"].ToString());}
					catch(Exception ex){}
				}
				catch(Exception ex){}

				return bbCtl;
			}
			else
			if(ctl.Type.Equals("Bitmap"))
			{
				ObjBitmap bmpCtl = new ObjBitmap(ctl);

				// Bitmap reads only the 0x00100000 bit beyond the base flags.
				if((attributes & 0x00100000) == 0x00100000)
					bmpCtl.FixedSize = true;

				return bmpCtl;
			}
			else
			if(ctl.Type.Equals("CheckBox"))
			{
				ObjCheckBox cbCtl = new ObjCheckBox(ctl);

				if((attributes & 0x00000010) == 0x00000010)
					cbCtl.IntegerValue = true;
				
				if((attributes & 0x00000020) == 0x00000020)
					cbCtl.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					cbCtl.RightAligned = true;

				if((attributes & 0x00020000) == 0x00020000)
					cbCtl.PushLike = true;

				// The CheckBox table, keyed by Property, is consulted first. The Property table is
				// read only when the CheckBox table has no match, so a CheckBox-table value takes
				// precedence.
				DataRow[] result = project.Tables["CheckBox"].Select("Property='" + cbCtl.Property + "'");

				if(result != null && result.Length > 0)
					cbCtl.PropertyValue = result[0]["Value"].ToString();
				
				if(result == null || result.Length <= 0)
				{
					result = project.Tables["Property"].Select("Property='" + cbCtl.Property + "'");

					if(result != null && result.Length > 0)
						cbCtl.PropertyValue = result[0]["Value"].ToString();
				}

				return cbCtl;
			}
			else
			if(ctl.Type.Equals("ComboBox"))
			{
				ObjComboBox cboCtl = new ObjComboBox(ctl);

				if((attributes & 0x00000010) == 0x00000010)
					cboCtl.IntegerProperty = true;
				
				if((attributes & 0x00000020) == 0x00000020)
					cboCtl.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					cboCtl.RightAligned = true;
				
				if((attributes & 0x00000080) == 0x00000080)
					cboCtl.LeftScroll = true;

				if((attributes & 0x00010000) == 0x00010000)
					cboCtl.Sorted = true;
				
				if((attributes & 0x00020000) == 0x00020000)
					cboCtl.DropDownList = true;

				if((attributes & 0x00100000) == 0x00100000)
					cboCtl.UsersLanguage = true;

				// Item rows are filtered by Property and sorted by Order ascending, and the list
				// keeps that order. A row whose Text fails to load is still added, just without
				// text.
				foreach(DataRow cboRow in project.Tables["ComboBox"].Select("Property='" + cboCtl.Property + "'", "Order ASC"))
				{
					ComboBoxItem cboItem = new ComboBoxItem();
					cboItem.Value = cboRow["Value"].ToString();

					try{cboItem.Text = new Library.LocalizableString(cboRow["Text"].ToString());}
					catch(Exception ex){}

					cboCtl.ListItems.Add(cboItem);
				}

				// The current value comes from the first matching Property row. With no match,
				// PropertyValue is left unset.
				DataRow[] result = project.Tables["Property"].Select("Property='" + cboCtl.Property + "'");

				if(result != null && result.Length > 0)
					cboCtl.PropertyValue = result[0]["Value"].ToString();

				return cboCtl;
			}
			else
			if(ctl.Type.Equals("DirectoryCombo"))
			{
				ObjDirectoryCombo dirCbo = new ObjDirectoryCombo(ctl);

				if((attributes & 0x00000020) == 0x00000020)
					dirCbo.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					dirCbo.RightAligned = true;
				
				if((attributes & 0x00000080) == 0x00000080)
					dirCbo.LeftScroll = true;

				// Each volume bit from 0x00010000 up to 0x00200000 turns on one kind of volume
				// independently, so any combination is allowed.
				if((attributes & 0x00010000) == 0x00010000)
					dirCbo.ShowRemovableVolumes = true;

				if((attributes & 0x00020000) == 0x00020000)
					dirCbo.ShowFixedVolumes = true;

				if((attributes & 0x00040000) == 0x00040000)
					dirCbo.ShowRemoteVolumes = true;

				if((attributes & 0x00080000) == 0x00080000)
					dirCbo.ShowCDROMVolumes = true;

				if((attributes & 0x00100000) == 0x00100000)
					dirCbo.ShowRAMDiskVolumes = true;

				if((attributes & 0x00200000) == 0x00200000)
					dirCbo.ShowFloppyVolumes = true;

				DataRow[] result = project.Tables["Property"].Select("Property='" + dirCbo.Property + "'");

				if(result != null && result.Length > 0)
					dirCbo.PropertyValue = result[0]["Value"].ToString();

				return dirCbo;
			}
			else
			if(ctl.Type.Equals("DirectoryList"))
			{
				ObjDirectoryList dirList = new ObjDirectoryList(ctl);

				if((attributes & 0x00000020) == 0x00000020)
					dirList.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					dirList.RightAligned = true;
				
				if((attributes & 0x00000080) == 0x00000080)
					dirList.LeftScroll = true;

				DataRow[] result = project.Tables["Property"].Select("Property='" + dirList.Property + "'");

				if(result != null && result.Length > 0)
					dirList.PropertyValue = result[0]["Value"].ToString();

				return dirList;
			}
			else
			if(ctl.Type.Equals("Edit"))
			{
				ObjEdit editBox = new ObjEdit(ctl);

				if((attributes & 0x00000010) == 0x00000010)
					editBox.IntegerProperty = true;
				
				if((attributes & 0x00000020) == 0x00000020)
					editBox.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					editBox.RightAligned = true;
				
				if((attributes & 0x00000080) == 0x00000080)
					editBox.LeftScroll = true;

				if((attributes & 0x00010000) == 0x00010000)
					editBox.MultiLine = true;

				if((attributes & 0x00200000) == 0x00200000)
					editBox.Password = true;

				DataRow[] result = project.Tables["Property"].Select("Property='" + editBox.Property + "'");

				if(result != null && result.Length > 0)
					editBox.PropertyValue = result[0]["Value"].ToString();

				return editBox;
			}
			else
			if(ctl.Type.Equals("GroupBox"))
			{
				ObjGroupBox groupCtl = new ObjGroupBox(ctl);
				
				if((attributes & 0x00000020) == 0x00000020)
					groupCtl.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					groupCtl.RightAligned = true;

				return groupCtl;
			}
			else
			if(ctl.Type.Equals("Icon"))
			{
				ObjIcon iconCtl = new ObjIcon(ctl);
				// IconSize starts at the default, and each matching check overwrites it in turn.
				// The two size bits act as a number: 0x00200000 gives 16x16 and 0x00400000 gives
				// 32x32. With both set (0x00600000) all three checks pass and the last one wins,
				// giving 48x48.
				iconCtl.IconSize = IconSize.SizeDefault;
				
				if((attributes & 0x00100000) == 0x00100000)
					iconCtl.FixedSize = true;

				if((attributes & 0x00200000) == 0x00200000)
					iconCtl.IconSize = IconSize.Size16x16;
				
				if((attributes & 0x00400000) == 0x00400000)
					iconCtl.IconSize = IconSize.Size32x32;
				
				if((attributes & 0x00600000) == 0x00600000)
					iconCtl.IconSize = IconSize.Size48x48;

				return iconCtl;
			}
			else
			if(ctl.Type.Equals("Line"))
			{
				// Line takes nothing beyond the base fields.
				return new ObjLine(ctl);
			}
			else
			if(ctl.Type.Equals("ListBox"))
			{
				ObjListBox listCtl = new ObjListBox(ctl);

				if((attributes & 0x00000010) == 0x00000010)
					listCtl.IntegerProperty = true;
				
				if((attributes & 0x00000020) == 0x00000020)
					listCtl.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					listCtl.RightAligned = true;
				
				if((attributes & 0x00000080) == 0x00000080)
					listCtl.LeftScroll = true;

				if((attributes & 0x00010000) == 0x00010000)
					listCtl.Sorted = true;
				
				if((attributes & 0x00100000) == 0x00100000)
					listCtl.UsersLanguage = true;

				foreach(DataRow listBoxRow in project.Tables["ListBox"].Select("Property='" + listCtl.Property + "'", "Order ASC"))
				{
					ListBoxItem listItem = new ListBoxItem();
					listItem.Value = listBoxRow["Value"].ToString();

					try{listItem.Text = new Library.LocalizableString(listBoxRow["Text"].ToString());}
					catch(Exception ex){}

					listCtl.ListItems.Add(listItem);
				}

				DataRow[] result = project.Tables["Property"].Select("Property='" + listCtl.Property + "'");

				if(result != null && result.Length > 0)
					listCtl.PropertyValue = result[0]["Value"].ToString();

				return listCtl;
			}
			else
			if(ctl.Type.Equals("ListView"))
			{
				ObjListView listCtl = new ObjListView(ctl);
				// Icon size is decoded the same way as for Icon: both size bits set means 48x48,
				// because the later check overrides the earlier ones.
				listCtl.IconSize = IconSize.SizeDefault;

				if((attributes & 0x00000010) == 0x00000010)
					listCtl.IntegerProperty = true;
				
				if((attributes & 0x00000020) == 0x00000020)
					listCtl.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					listCtl.RightAligned = true;
				
				if((attributes & 0x00000080) == 0x00000080)
					listCtl.LeftScroll = true;

				if((attributes & 0x00010000) == 0x00010000)
					listCtl.Sorted = true;
				
				if((attributes & 0x00100000) == 0x00100000)
					listCtl.FixedSize = true;
				
				if((attributes & 0x00200000) == 0x00200000)
					listCtl.IconSize = IconSize.Size16x16;
				
				if((attributes & 0x00400000) == 0x00400000)
					listCtl.IconSize = IconSize.Size32x32;
				
				if((attributes & 0x00600000) == 0x00600000)
					listCtl.IconSize = IconSize.Size48x48;

				// ListView items also read Binary_, stored as the item's Icon. A failure there
				// still adds the item, with no icon.
				foreach(DataRow listViewRow in project.Tables["ListView"].Select("Property='" + listCtl.Property + "'", "Order ASC"))
				{
					MsiItems.ListViewItem listItem = new MsiItems.ListViewItem();
					listItem.Value = listViewRow["Value"].ToString();

					try{listItem.Text = new Library.LocalizableString(listViewRow["Text"].ToString());}
					catch(Exception ex){}

					try{listItem.Icon = listViewRow["Binary_"].ToString();}
					catch(Exception ex){}

					listCtl.ListItems.Add(listItem);
				}

				DataRow[] result = project.Tables["Property"].Select("Property='" + listCtl.Property + "'");

				if(result != null && result.Length > 0)
					listCtl.PropertyValue = result[0]["Value"].ToString();

				return listCtl;
			}
			else
			if(ctl.Type.Equals("MaskedEdit"))
			{
				// MaskedEdit decodes no type-specific bits; only its value is loaded.
				ObjMaskedEdit meCtl = new ObjMaskedEdit(ctl);

				DataRow[] result = project.Tables["Property"].Select("Property='" + meCtl.Property + "'");

				if(result != null && result.Length > 0)
					meCtl.PropertyValue = result[0]["Value"].ToString();

				return meCtl;
			}
			else
			if(ctl.Type.Equals("PathEdit"))
			{
				ObjPathEdit pathCtl = new ObjPathEdit(ctl);
				
				if((attributes & 0x00000020) == 0x00000020)
					pathCtl.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					pathCtl.RightAligned = true;

				DataRow[] result = project.Tables["Property"].Select("Property='" + pathCtl.Property + "'");

				if(result != null && result.Length > 0)
					pathCtl.PropertyValue = result[0]["Value"].ToString();

				return pathCtl;
			}
			else
			if(ctl.Type.Equals("ProgressBar"))
			{
				ObjProgressBar progCtl = new ObjProgressBar(ctl);

				if((attributes & 0x00000020) == 0x00000020)
					progCtl.RightToLeft = true;

				// ProgressBar reads 0x00010000 as Progress95; it has no RightAligned or LeftScroll
				// bits here.
				if((attributes & 0x00010000) == 0x00010000)
					progCtl.Progress95 = true;
				
				return progCtl;
			}
			else
			if(ctl.Type.Equals("PushButton"))
			{
				ObjPushButton buttonCtl = new ObjPushButton(ctl);
				buttonCtl.IconSize = IconSize.SizeDefault;
				// ImageType starts as NoImage. If both the bitmap bit 0x00040000 and the icon bit
				// 0x00080000 are set, the later check wins and the result is IconImage.
				buttonCtl.ImageType = ImageType.NoImage;

				if((attributes & 0x00000020) == 0x00000020)
					buttonCtl.RightToLeft = true;

				if((attributes & 0x00040000) == 0x00040000)
					buttonCtl.ImageType = ImageType.BitmapImage;
                
				if((attributes & 0x00080000) == 0x00080000)
					buttonCtl.ImageType = ImageType.IconImage;

				if((attributes & 0x00100000) == 0x00100000)
					buttonCtl.FixedSize = true;

				if((attributes & 0x00200000) == 0x00200000)
					buttonCtl.IconSize = IconSize.Size16x16;
				
				if((attributes & 0x00400000) == 0x00400000)
					buttonCtl.IconSize = IconSize.Size32x32;
				
				if((attributes & 0x00600000) == 0x00600000)
					buttonCtl.IconSize = IconSize.Size48x48;

				return buttonCtl;
			}
			else
			if(ctl.Type.Equals("RadioButtonGroup"))
			{
				ObjRadioButtonGroup rbCtl = new ObjRadioButtonGroup(ctl);
				rbCtl.IconSize = IconSize.SizeDefault;
				rbCtl.ImageType = ImageType.NoImage;

				if((attributes & 0x00000010) == 0x00000010)
					rbCtl.IntegerProperty = true;

				if((attributes & 0x00000020) == 0x00000020)
					rbCtl.RightToLeft = true;

				if((attributes & 0x00000040) == 0x00000040)
					rbCtl.RightAligned = true;

				if((attributes & 0x00020000) == 0x00020000)
					rbCtl.PushLike = true;

				if((attributes & 0x00040000) == 0x00040000)
					rbCtl.ImageType = ImageType.BitmapImage;
                
				if((attributes & 0x00080000) == 0x00080000)
					rbCtl.ImageType = ImageType.IconImage;

				if((attributes & 0x00100000) == 0x00100000)
					rbCtl.FixedSize = true;

				if((attributes & 0x00200000) == 0x00200000)
					rbCtl.IconSize = IconSize.Size16x16;
				
				if((attributes & 0x00400000) == 0x00400000)
					rbCtl.IconSize = IconSize.Size32x32;
				
				if((attributes & 0x00600000) == 0x00600000)
					rbCtl.IconSize = IconSize.Size48x48;

				// DrawGroupBox uses bit 0x01000000, above the icon-size bits.
				if((attributes & 0x01000000) == 0x01000000)
					rbCtl.DrawGroupBox = true;

				// For a radio group, the Property table value names the default button, so it goes
				// to DefaultRadioButton instead of PropertyValue.
				DataRow[] result = project.Tables["Property"].Select("Property='" + rbCtl.Property + "'");

				if(result != null && result.Length > 0)
					rbCtl.DefaultRadioButton = result[0]["Value"].ToString();

				return rbCtl;
			}
			else
			if(ctl.Type.Equals("ScrollableText"))
			{
				ObjScrollableText scrollCtl = new ObjScrollableText(ctl);
				
				if((attributes & 0x00000020) == 0x00000020)
					scrollCtl.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					scrollCtl.RightAligned = true;
				
				if((attributes & 0x00000080) == 0x00000080)
					scrollCtl.LeftScroll = true;

				return scrollCtl;
			}
			else
			if(ctl.Type.Equals("SelectionTree"))
			{
				ObjSelectionTree selCtl = new ObjSelectionTree(ctl);
				
				if((attributes & 0x00000020) == 0x00000020)
					selCtl.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					selCtl.RightAligned = true;
				
				if((attributes & 0x00000080) == 0x00000080)
					selCtl.LeftScroll = true;

				DataRow[] result = project.Tables["Property"].Select("Property='" + selCtl.Property + "'");

				if(result != null && result.Length > 0)
					selCtl.PropertyValue = result[0]["Value"].ToString();

				return selCtl;
			}
			else
			if(ctl.Type.Equals("Text"))
			{
				ObjText textCtl = new ObjText(ctl);
				
				if((attributes & 0x00000020) == 0x00000020)
					textCtl.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					textCtl.RightAligned = true;

				// Text uses 0x00010000 through 0x00100000 for its own display flags, with no
				// LeftScroll bit.
				if((attributes & 0x00010000) == 0x00010000)
					textCtl.Transparent = true;

				if((attributes & 0x00020000) == 0x00020000)
					textCtl.NoPrefix = true;

				if((attributes & 0x00040000) == 0x00040000)
					textCtl.NoWrap = true;

				if((attributes & 0x00080000) == 0x00080000)
					textCtl.FormatSize = true;

				if((attributes & 0x00100000) == 0x00100000)
					textCtl.UsersLanguage = true;

				return textCtl;
			}
			else
			if(ctl.Type.Equals("VolumeCostList"))
			{
				ObjVolumeCostList volCostCtl = new ObjVolumeCostList(ctl);
				
				if((attributes & 0x00000020) == 0x00000020)
					volCostCtl.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					volCostCtl.RightAligned = true;
				
				if((attributes & 0x00000080) == 0x00000080)
					volCostCtl.LeftScroll = true;

				if((attributes & 0x00010000) == 0x00010000)
					volCostCtl.ShowRemovableVolumes = true;

				if((attributes & 0x00020000) == 0x00020000)
					volCostCtl.ShowFixedVolumes = true;

				if((attributes & 0x00040000) == 0x00040000)
					volCostCtl.ShowRemoteVolumes = true;

				if((attributes & 0x00080000) == 0x00080000)
					volCostCtl.ShowCDROMVolumes = true;

				if((attributes & 0x00100000) == 0x00100000)
					volCostCtl.ShowRAMDiskVolumes = true;

				if((attributes & 0x00200000) == 0x00200000)
					volCostCtl.ShowFloppyVolumes = true;

				// ShowRollbackCost, bit 0x00400000, is the one flag here that VolumeSelectCombo
				// does not decode.
				if((attributes & 0x00400000) == 0x00400000)
					volCostCtl.ShowRollbackCost = true;

				return volCostCtl;
			}
			else
			if(ctl.Type.Equals("VolumeSelectCombo"))
			{
				ObjVolumeSelectCombo volSelCbo = new ObjVolumeSelectCombo(ctl);
				
				if((attributes & 0x00000020) == 0x00000020)
					volSelCbo.RightToLeft = true;
				
				if((attributes & 0x00000040) == 0x00000040)
					volSelCbo.RightAligned = true;
				
				if((attributes & 0x00000080) == 0x00000080)
					volSelCbo.LeftScroll = true;

				if((attributes & 0x00010000) == 0x00010000)
					volSelCbo.ShowRemovableVolumes = true;

				if((attributes & 0x00020000) == 0x00020000)
					volSelCbo.ShowFixedVolumes = true;

				if((attributes & 0x00040000) == 0x00040000)
					volSelCbo.ShowRemoteVolumes = true;

				if((attributes & 0x00080000) == 0x00080000)
					volSelCbo.ShowCDROMVolumes = true;

				if((attributes & 0x00100000) == 0x00100000)
					volSelCbo.ShowRAMDiskVolumes = true;

				if((attributes & 0x00200000) == 0x00200000)
					volSelCbo.ShowFloppyVolumes = true;

				DataRow[] result = project.Tables["Property"].Select("Property='" + volSelCbo.Property + "'");

				if(result != null && result.Length > 0)
					volSelCbo.PropertyValue = result[0]["Value"].ToString();

				return volSelCbo;
			}
			else
			{
				// Any Type not matched above, including an empty one, becomes an ObjUserControl
				// holding just the base fields.
				ObjUserControl userCtl = new ObjUserControl(ctl);

				return userCtl;
			}
		}

		/// <summary>
		/// Builds the designer object for one Dialog row. Dialogs have their own bit layout: 0x1
		/// through 0x200, plus 0x10000 for an error dialog.
		/// </summary>
		private object CreateDlgObj(System.Data.DataRow r)
		{
			ObjDlg dlg = new ObjDlg();
			
			dlg.Name = r["Dialog"].ToString();
			// Centering and size are parsed without a guard, so an empty or non-numeric value
			// throws out of this method.
			dlg.HCenter = int.Parse(r["HCentering"].ToString());
			dlg.VCenter = int.Parse(r["VCentering"].ToString());
			dlg.Width = int.Parse(r["Width"].ToString());
			dlg.Height = int.Parse(r["Height"].ToString());
			int attributes = 0;

			try
			{
				attributes = int.Parse(r["Attributes"].ToString());
			}
			catch(Exception ex){}

			// Example: Attributes 0x00010003 sets Visible, Modal and IsErrorDialog and nothing
			// else.
			if((attributes & 0x00000001) == 0x00000001)
				dlg.Visible = true;

			if((attributes & 0x00000002) == 0x00000002)
				dlg.Modal = true;

			if((attributes & 0x00000004) == 0x00000004)
				dlg.MinimizeBox = true;

			if((attributes & 0x00000008) == 0x00000008)
				dlg.SysModal = true;

			if((attributes & 0x00000010) == 0x00000010)
				dlg.KeepModeless = true;

			if((attributes & 0x00000020) == 0x00000020)
				dlg.TrackDiskSpace = true;

			if((attributes & 0x00000040) == 0x00000040)
				dlg.UseCustomPalette = true;

			if((attributes & 0x00000080) == 0x00000080)
				dlg.RightToLeft = true;

			if((attributes & 0x00000100) == 0x00000100)
				dlg.RightAligned = true;

			if((attributes & 0x00000200) == 0x00000200)
				dlg.LeftScroll = true;

			if((attributes & 0x00010000) == 0x00010000)
				dlg.IsErrorDialog = true;

			// Title is optional; a failure loading it leaves Title unset without stopping the
			// load.
			try {dlg.Title = new Library.LocalizableString(r["Title"].ToString());}
			catch (Exception ex){}

			// Control_First is read without a try, unlike the default and cancel controls that
			// follow.
			dlg.FirstControl = r["Control_First"].ToString();

			try{dlg.DefaultControl = r["Control_Default"].ToString();}
			catch(Exception ex){}

			try {dlg.CancelControl = r["Control_Cancel"].ToString();}
			catch(Exception ex){}

			return dlg;
		}

		/// <summary>
		/// Tests one control against the item picked in the controls list. On a match, that control
		/// becomes the only component selected in the designer. A string item matches by name
		/// alone; any other item is cast to ExtendedObj, so an item of another type raises
		/// InvalidCastException.
		/// </summary>
		private bool CtlSelected(System.Windows.Forms.Control ctl, object selectedItem)
		{
			// verify this item is selected
			if(selectedItem.GetType().Equals(typeof(System.String)))
			{
				if(ctl.Name.Equals(selectedItem.ToString()))
				{
					// The selection service is fetched from serviceContainer on each match.
					// Passing a one-element array makes this control the whole selection.
					ISelectionService s  = (ISelectionService)serviceContainer.GetService(typeof(ISelectionService));
					s.SetSelectedComponents(new Object[]{ctl});

					return true;
				}
			}
			else
			{
				ExtendedObj obj = (ExtendedObj)selectedItem;

				// Tag is compared as text alongside Name, so two controls sharing a name are told
				// apart by their Tag strings.
				if(ctl.Name.Equals(obj.Name) && obj.Tag.ToString().Equals(ctl.Tag.ToString()))
				{
					ISelectionService s  = (ISelectionService)serviceContainer.GetService(typeof(ISelectionService));
					s.SetSelectedComponents(new Object[]{ctl});

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Searches the control tree depth-first. The parent is tested before its children, and the
		/// walk stops at the first match and returns true. False means nothing in this subtree
		/// matched and the selection was not changed.
		/// </summary>
		private bool SetSelectedControls(System.Windows.Forms.Control parent, object selectedItem)
		{
			if(CtlSelected(parent, selectedItem))
				return true;
			
			foreach(System.Windows.Forms.Control ctl in parent.Controls)
			{
				// Recursing through each child's Controls reaches controls nested inside
				// containers as well as top-level ones.
				if(SetSelectedControls(ctl, selectedItem))
					return true;
			}

			return false;
		}
		
		private void ctlControlsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// if an item was selected
			if(ctlControlsList.SelectedItem != null)
			{
				// The designer selection follows the list only while userSelected is true;
				// otherwise an index change leaves the form's selection alone.
				if(userSelected)
					SetSelectedControls(form, ctlControlsList.SelectedItem);
			}
		}

		/// <summary>
		/// Writes an edited base control back to its Control row. key is the name the row is
		/// currently stored under, looked up within the dialog named by the tree view's selected
		/// node. Renaming to a name already used in that dialog restores ctl.Name to key and throws
		/// ArgumentException before anything is written.
		/// </summary>
		private void UpdateBaseCtl(string key, ObjBaseCtl ctl, string originalProperty)
		{
			// get the control to update
			DataTable ctlsTable = project.Tables["Control"];
			DataRow[] ctlResult = ctlsTable.Select("Dialog_='" + ctlTreeView.SelectedNode.Text + "' AND Control='" + key + "'");

			if(ctlResult != null && ctlResult.Length > 0)
			{
				// Column 1 is Control, matching the ItemArray layout written below, so the clash
				// check runs only when the name actually changed and never collides with the
				// control's own row.
				DataRow ctlRow = ctlResult[0];

				// make sure we are not attempting to rename the control to another control
				if(!(ctlRow[1].ToString().Equals(ctl.Name)))
				{
					// Select returns an array that is empty when nothing matches. A non-empty
					// result means another control in this dialog already holds the new name.
					if(ctlsTable.Select("Dialog_='" + ctlTreeView.SelectedNode.Text + "' AND Control='" + ctl.Name + "'") != null)
					{
						if(ctlsTable.Select("Dialog_='" + ctlTreeView.SelectedNode.Text + "' AND Control='" + ctl.Name + "'").Length > 0)
						{
							ctl.Name = key;
							throw new ArgumentException("The control must have a unique name in this form.", "Name");
						}
					}
				}

				// Utility.UpdateCtl gets the dialog plus the old and new names, and it runs before
				// this row is rewritten.
				Library.Utility.UpdateCtl(project, ctlTreeView.SelectedNode.Text, key, ctl.Name);

				// Attributes is rebuilt from the four base flags alone, so the stored value loses
				// any type-specific bits. UpdateBitmap then ORs its bit into the stored value.
				int attributes = 0;

				if(ctl.Visible)
					attributes |= 0x00000001;

				if(ctl.Enabled)
					attributes |= 0x00000002;

				if(ctl.Sunken)
					attributes |= 0x00000004;

				if(ctl.Indirect)
					attributes |= 0x00000008;

				// The array must follow the Control table's column order: Dialog_, Control, Type,
				// X, Y, Width, Height, Attributes, Property, Text, Control_Next, Help. Example: a
				// visible, enabled control at (10, 20) sized 50x17 stores X=10, Y=20, Width=50,
				// Height=17, Attributes=3.
				ctlRow.ItemArray = new object[]{ctlTreeView.SelectedNode.Text, ctl.Name, ctl.Type, ctl.Location.X, ctl.Location.Y, ctl.Size.Width, ctl.Size.Height, attributes, ctl.Property, 
											 Library.Utility.GetFieldFromString(ctl.Text), ctl.NextControl, Library.Utility.GetFieldFromString(ctl.Help)};
			}
		}

		/// <summary>
		/// Upserts the Billboard row keyed by the control's current name. An existing row is
		/// overwritten in place; otherwise a new row is appended. Values follow the column order
		/// Billboard, Feature_, Action, Order.
		/// </summary>
		private void UpdateBillboard(string key, ObjBillboard ctl, string originalProperty)
		{
			DataRow[] result = project.Tables["Billboard"].Select("Billboard='" + ctl.Name + "'");
			
			if(result != null && result.Length > 0)
			{
				DataRow bbRow = result[0];
				bbRow.ItemArray = new object[]{ctl.Name, ctl.Feature, ctl.Action, ctl.Order};
			}
			else
				project.Tables["Billboard"].Rows.Add(new object[]{ctl.Name, ctl.Feature, ctl.Action, ctl.Order});
		}

		/// <summary>
		/// Adds the Bitmap-only FixedSize bit onto the Attributes already stored in the control's
		/// row.
		/// </summary>
		private void UpdateBitmap(string key, ObjBitmap ctl, string originalProperty)
		{
			// get the control to update attributes
			int attributes = 0;
			// The row is looked up by ctl.Name, so it is found only after any rename has been
			// written into it, as UpdateBaseCtl does.
			DataTable ctlsTable = project.Tables["Control"];
			DataRow[] ctlResult = ctlsTable.Select("Control='" + ctl.Name + "' AND Dialog_='" + ctlTreeView.SelectedNode.Text + "'");

			if(ctlResult != null && ctlResult.Length > 0)
			{
				try
				{
					// If the stored value cannot be parsed, attributes stays 0, and the finally
					// block still adds the bit.
					attributes = int.Parse(ctlResult[0]["Attributes"].ToString());
				}
				catch(Exception ex){}

				finally
				{
					// The bit is only ever added here. Example: a stored 3 with FixedSize set
					// becomes 0x00100003.
					if(ctl.FixedSize)
						attributes |= 0x00100000;
				}

				// With no matching row, nothing is written.
				ctlResult[0]["Attributes"] = attributes;
			}
		}
	}
}
