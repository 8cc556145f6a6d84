// Part of the NETXP replacement (stubs/NETXP/Win32): stands in for the Windows Installer service's
// UI preview (MsiEnableUIPreview / MsiPreviewDialog): the named dialog's title and controls are
// read from the database's Dialog, Control, RadioButton, ComboBox and ListBox tables and shown in a
// plain Windows Forms window. The controls do nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace NETXP.Win32
{
	public static partial class API
	{
		#region UI preview
		/// <summary>
		/// Stands in for the Windows Installer service: a preview handle on a database, for
		/// MsiPreviewDialog.
		/// </summary>
		public static int MsiEnableUIPreview(IntPtr hDatabase, ref IntPtr phPreview)
		{
			MsiObject db = GetDatabase(hDatabase);
			if (db == null)
				return ERROR_INVALID_HANDLE;
			MsiObject preview = new MsiObject();
			preview.Kind = MsiHandleKind.Preview;
			preview.Database = new MsiObject();
			preview.Database.Kind = MsiHandleKind.Database;
			preview.Database.Native = LibMsi.g_object_ref(db.Native);
			preview.OwnedDatabase = preview.Database;
			phPreview = NewHandle(preview);
			return ERROR_SUCCESS;
		}

		/// <summary>
		/// Stands in for the Windows Installer service: shows the named dialog (closing the one
		/// shown before); an empty name only closes it.
		/// </summary>
		public static int MsiPreviewDialog(IntPtr hPreview, string szDialogName)
		{
			MsiObject preview = GetHandle(hPreview, MsiHandleKind.Preview);
			if (preview == null)
				return ERROR_INVALID_HANDLE;
			ClosePreview(preview);
			if (szDialogName == null || szDialogName.Length == 0)
				return ERROR_SUCCESS;
			Form form;
			try
			{
				form = PreviewForm(preview.Database, szDialogName);
			}
			catch (MsiTransformException e)
			{
				lastError = e.Message;
				return ERROR_FUNCTION_FAILED;
			}
			if (form == null)
				return ERROR_FUNCTION_NOT_CALLED;
			preview.Session = form;
			form.Show();
			return ERROR_SUCCESS;
		}

		/// <summary>
		/// Closes the dialog a preview handle shows, if any.
		/// </summary>
		internal static void ClosePreview(MsiObject preview)
		{
			Form form = preview.Session as Form;
			preview.Session = null;
			if (form != null && !form.IsDisposed)
				form.Close();
		}

		/// <summary>
		/// Installer units to pixels (a 370 x 270 dialog shows about 493 x 360 pixels).
		/// </summary>
		static int Px(object units)
		{
			return units == null ? 0 : (int)units * 4 / 3;
		}

		/// <summary>
		/// Control text as shown: properties resolved, text style prefixes ({\Style}, {&amp;Style})
		/// removed.
		/// </summary>
		static string PreviewText(object text, Dictionary<string, string> properties)
		{
			if (text == null)
				return "";
			string s = Regex.Replace((string)text, @"\{[\\&][^}]*\}", "");
			return FormatText(s, delegate(string key)
			{
				string v;
				return properties.TryGetValue(key, out v) ? v : "";
			});
		}

		/// <summary>
		/// Builds the window for one dialog; null when the dialog is not in the Dialog table.
		/// </summary>
		static Form PreviewForm(MsiObject db, string dialog)
		{
			Dictionary<string, string> properties = new Dictionary<string, string>();
			foreach (object[] row in SelectOptional(db, "SELECT `Property`, `Value` FROM `Property`", null, null))
				properties[(string)row[0]] = (string)row[1];

			MsiColumn str = new MsiColumn();
			str.Type = 0x1D00;
			MsiColumn num = new MsiColumn();
			num.Type = 0x1502;
			List<object[]> dlg = Select(db, "SELECT `Width`, `Height`, `Title` FROM `Dialog` WHERE `Dialog` = ?",
				new MsiColumn[] { num, num, str }, new object[] { dialog });
			if (dlg.Count == 0)
				return null;
			Form form = new Form();
			form.Text = PreviewText(dlg[0][2], properties);
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.MaximizeBox = false;
			form.MinimizeBox = false;
			form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.CenterScreen;
			form.ClientSize = new Size(Px(dlg[0][0]), Px(dlg[0][1]));

			List<object[]> controls = Select(db, "SELECT `Control`, `Type`, `X`, `Y`, `Width`, `Height`, `Attributes`, `Property`, `Text` FROM `Control` WHERE `Dialog_` = ?",
				new MsiColumn[] { str, str, num, num, num, num, num, str, str }, new object[] { dialog });
			// the first control in the table is drawn on top, as in the installer
			controls.Reverse();
			foreach (object[] c in controls)
			{
				string type = (string)c[1];
				int attributes = c[6] == null ? 0 : (int)c[6];
				string property = (string)c[7];
				string text = PreviewText(c[8], properties);
				Control ctl = PreviewControl(db, type, text, property, attributes, properties);
				ctl.Name = (string)c[0];
				ctl.Bounds = new Rectangle(Px(c[2]), Px(c[3]), Math.Max(Px(c[4]), 1), Math.Max(Px(c[5]), 1));
				ctl.Visible = (attributes & 1) != 0;
				ctl.Enabled = (attributes & 2) != 0;
				form.Controls.Add(ctl);
			}
			return form;
		}

		/// <summary>
		/// A SELECT that gives no rows when the table is missing.
		/// </summary>
		static List<object[]> SelectOptional(MsiObject db, string sql, IList<MsiColumn> types, object[] param)
		{
			try
			{
				return Select(db, sql, types, param);
			}
			catch (MsiTransformException)
			{
				return new List<object[]>();
			}
		}

		/// <summary>
		/// The Windows Forms control for one installer control type.
		/// </summary>
		static Control PreviewControl(MsiObject db, string type, string text, string property, int attributes, Dictionary<string, string> properties)
		{
			string value;
			if (property == null || !properties.TryGetValue(property, out value))
				value = "";
			switch (type)
			{
				case "Text":
					Label label = new Label();
					label.Text = text;
					label.BackColor = Color.Transparent;
					return label;
				case "PushButton":
					Button button = new Button();
					button.Text = text;
					return button;
				case "CheckBox":
					CheckBox check = new CheckBox();
					check.Text = text;
					check.Checked = value.Length > 0;
					return check;
				case "Edit":
				case "PathEdit":
				case "MaskedEdit":
					TextBox edit = new TextBox();
					edit.Text = value;
					return edit;
				case "Line":
					Label line = new Label();
					line.BorderStyle = BorderStyle.Fixed3D;
					return line;
				case "GroupBox":
					GroupBox group = new GroupBox();
					group.Text = text;
					return group;
				case "ProgressBar":
					return new ProgressBar();
				case "ScrollableText":
					RichTextBox rtf = new RichTextBox();
					rtf.ReadOnly = true;
					try
					{
						rtf.Rtf = text;
					}
					catch (ArgumentException)
					{
						rtf.Text = text;
					}
					return rtf;
				case "Hyperlink":
					LinkLabel link = new LinkLabel();
					link.Text = Regex.Replace(text, "<[^>]*>", "");
					return link;
				case "ComboBox":
				case "ListBox":
					ListControl list = type == "ComboBox" ? (ListControl)new ComboBox() : new ListBox();
					foreach (object[] item in SelectOptional(db, "SELECT `Text`, `Value` FROM `" + type + "` WHERE `Property` = ?", null, new object[] { property }))
					{
						if (list is ComboBox)
							((ComboBox)list).Items.Add(item[0] != null ? item[0] : item[1]);
						else
							((ListBox)list).Items.Add(item[0] != null ? item[0] : item[1]);
					}
					return list;
				case "RadioButtonGroup":
					Panel radios = new Panel();
					MsiColumn str = new MsiColumn();
					str.Type = 0x1D00;
					MsiColumn num = new MsiColumn();
					num.Type = 0x1502;
					foreach (object[] item in SelectOptional(db, "SELECT `Value`, `X`, `Y`, `Width`, `Height`, `Text` FROM `RadioButton` WHERE `Property` = ?",
						new MsiColumn[] { str, num, num, num, num, str }, new object[] { property }))
					{
						RadioButton radio = new RadioButton();
						radio.Text = PreviewText(item[5], properties);
						radio.Bounds = new Rectangle(Px(item[1]), Px(item[2]), Px(item[3]), Px(item[4]));
						radio.Checked = value == (string)item[0];
						radios.Controls.Add(radio);
					}
					return radios;
				case "Bitmap":
				case "Icon":
					PictureBox picture = new PictureBox();
					picture.SizeMode = PictureBoxSizeMode.StretchImage;
					MsiColumn data = new MsiColumn();
					data.Type = 0x1900;
					foreach (object[] bin in SelectOptional(db, "SELECT `Data` FROM `Binary` WHERE `Name` = ?", new MsiColumn[] { data }, new object[] { text }))
					{
						try
						{
							if (bin[0] != null)
								picture.Image = Image.FromStream(new MemoryStream((byte[])bin[0]));
						}
						catch (ArgumentException)
						{
						}
					}
					return picture;
				default:
					// SelectionTree, DirectoryCombo, DirectoryList, VolumeCostList, ListView,
					// Billboard, VolumeSelectCombo: a framed box named by its type
					Label box = new Label();
					box.BorderStyle = BorderStyle.FixedSingle;
					box.BackColor = SystemColors.Window;
					box.Text = type;
					box.TextAlign = ContentAlignment.MiddleCenter;
					return box;
			}
		}
		#endregion
	}
}
