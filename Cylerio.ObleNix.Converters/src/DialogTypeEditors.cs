using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Cylerio.ObleNix.Library;
using Utility = Cylerio.ObleNix.Library.Utility;

namespace Cylerio.ObleNix.Converters
{
	/// <summary>
	/// Opens the Condition Builder on the condition; OK writes the built condition back.
	/// </summary>
	public class ConditionTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc != null)
			{
				ConditionBuilder frm = new ConditionBuilder();
				frm.Expression = value as string;
				if (edSvc.ShowDialog(frm) == DialogResult.OK)
					return frm.Expression;
			}
			return value;
		}
	}

	/// <summary>
	/// Opens the Localized String Editor on a LocalizableString; OK writes the edited string back.
	/// </summary>
	public class LocalizedTextTypeEditor : UITypeEditor
	{
		/// <summary>
		/// Whether the editor offers the formatted-text inserts.
		/// </summary>
		protected virtual bool IsFormatted
		{
			get { return false; }
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc != null)
			{
				LocalizedStringEditor frm = new LocalizedStringEditor();
				frm.IsFormatted = IsFormatted;
				frm.Data = value as LocalizableString;
				if (edSvc.ShowDialog(frm) == DialogResult.OK)
					return frm.Data;
			}
			return value;
		}
	}

	/// <summary>
	/// LocalizedTextTypeEditor for formatted text: the editor offers the inserts.
	/// </summary>
	public class LocalizedFormattedTextTypeEditor : LocalizedTextTypeEditor
	{
		protected override bool IsFormatted
		{
			get { return true; }
		}
	}

	/// <summary>
	/// Opens the Localized Rich Text Editor on a LocalizableString.
	/// </summary>
	public class LocalizedRtfTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc != null)
			{
				LocalizedRtfEditor frm = new LocalizedRtfEditor();
				frm.Data = value as LocalizableString;
				if (edSvc.ShowDialog(frm) == DialogResult.OK)
					return frm.Data;
			}
			return value;
		}
	}

	/// <summary>
	/// Opens the Formatted Text Editor on a string.
	/// </summary>
	public class FormattedTextTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc != null)
			{
				FormattedTextEditor frm = new FormattedTextEditor();
				frm.FormattedText = value as string;
				if (edSvc.ShowDialog(frm) == DialogResult.OK)
					return frm.FormattedText;
			}
			return value;
		}
	}

	/// <summary>
	/// Opens the feature condition list of the edited feature (its Name property). The list is
	/// written to the Condition table directly, so the value stays as it is.
	/// </summary>
	public class FeatureCondTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc != null && context != null && context.Instance != null)
			{
				FeatureCondEditor frm = new FeatureCondEditor();
				frm.Feature = "" + context.Instance.GetType().GetProperty("Name").GetValue(context.Instance, null);
				edSvc.ShowDialog(frm);
			}
			return value;
		}
	}

	/// <summary>
	/// Opens the Directory Editor at the directory. The editor writes the Directory table
	/// directly, so the value stays as it is.
	/// </summary>
	public class DirTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc != null)
			{
				DirEditor frm = new DirEditor();
				if (value != null)
					frm.SelectedDir = value.ToString();
				edSvc.ShowDialog(frm);
				if (frm.modified)
					Utility.MainForm.ProjectChanged();
			}
			return value;
		}
	}

	/// <summary>
	/// Drop-down tree of the project's directories; picking one writes its identifier ("Target
	/// Machine" is TARGETDIR). Below the tree a link opens the Directory Editor, whose selection
	/// on closing becomes the value.
	/// </summary>
	public class DirTypeEditorDropDown : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;
		private bool openEditor;

		/// <summary>
		/// Whether the drop-down offers the Directory Editor.
		/// </summary>
		protected virtual bool CanEdit
		{
			get { return true; }
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				return value;

			Panel ctlPanel = new Panel();
			ctlPanel.Size = new Size(240, 260);
			TreeView ctlTreeView = new TreeView();
			ctlTreeView.Dock = DockStyle.Fill;
			ctlTreeView.HideSelection = false;
			ctlTreeView.ImageList = DirEditor.CreateImageList();
			DirEditor.PrePopulate(ctlTreeView);
			DirEditor.Populate("TARGETDIR", ctlTreeView.Nodes[0]);
			ctlTreeView.ExpandAll();
			if (value != null && value.ToString().Length > 0)
				ctlTreeView.SelectedNode = DirEditor.FindNode(value.ToString(), ctlTreeView.Nodes);
			ctlTreeView.AfterSelect += new TreeViewEventHandler(ctlTreeView_AfterSelect);
			ctlPanel.Controls.Add(ctlTreeView);

			openEditor = false;
			if (CanEdit)
			{
				LinkLabel ctlLnkEdit = new LinkLabel();
				ctlLnkEdit.Dock = DockStyle.Bottom;
				ctlLnkEdit.Text = "Directory Editor...";
				ctlLnkEdit.LinkClicked += new LinkLabelLinkClickedEventHandler(ctlLnkEdit_LinkClicked);
				ctlPanel.Controls.Add(ctlLnkEdit);
			}

			edSvc.DropDownControl(ctlPanel);

			if (openEditor)
			{
				DirEditor frm = new DirEditor();
				if (value != null)
					frm.SelectedDir = value.ToString();
				edSvc.ShowDialog(frm);
				if (frm.modified)
					Utility.MainForm.ProjectChanged();
				if (frm.SelectedDir != null && !frm.SelectedDir.Equals(value))
					return frm.SelectedDir;
				return value;
			}

			TreeNode node = ctlTreeView.SelectedNode;
			if (node == null)
				return value;
			string dir = node.Parent == null ? "TARGETDIR" : node.Text;
			return dir.Equals(value) ? value : dir;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}

		private void ctlTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Only a pick by the user closes the list, not the initial selection.
			if (e.Action != TreeViewAction.Unknown && edSvc != null)
				edSvc.CloseDropDown();
		}

		private void ctlLnkEdit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			openEditor = true;
			if (edSvc != null)
				edSvc.CloseDropDown();
		}
	}

	/// <summary>
	/// DirTypeEditorDropDown without the Directory Editor: a pick from the tree only.
	/// </summary>
	public class DirTypeEditorDropDownNoEdit : DirTypeEditorDropDown
	{
		protected override bool CanEdit
		{
			get { return false; }
		}
	}
}
