/*
 * A drop-down property editor for Guid values. It shows a GuidEditor holding the current value as
 * text, closes the drop-down when that control raises Dismissed, and turns the edited text back
 * into a Guid.
 */
using System;
using System.Windows.Forms.Design;

namespace Cylerio.ObleNix.Converters
{
	public class GuidTypeEditor : System.Drawing.Design.UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;

		private void ge_Dismissed(object sender, System.EventArgs e)
		{
			GuidEditor ge = (GuidEditor)sender;
			if (edSvc != null) edSvc.CloseDropDown(); 
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Values that are not Guids come back unchanged, and no editor is opened for them.
			if (value.GetType() != typeof(Guid))
				return value;

			edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (edSvc != null) 
			{
				GuidEditor ge = new GuidEditor();
				ge.Value = value.ToString();
				ge.Dismissed += new System.EventHandler(ge_Dismissed);
				edSvc.DropDownControl(ge);

				if (value.GetType() == typeof(Guid))
				{
					// Null text from the editor yields an all-zero Guid from new Guid(). Any other
					// text goes to the Guid string constructor for parsing.
					if(ge.Value != null)
						return new System.Guid(ge.Value);
					else
						return new System.Guid();
				}
			}

			return value;
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
		}

		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return false;
		}
	}
}
