/*
 * Provides a modal editor for byte arrays that hands DataGridBinaryEditor a copy of the current
 * data and returns the edited result only when DoEdit reports success.
 */
using System;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Drawing.Design;

	public class BinaryTypeEditor : UITypeEditor
	{
		public BinaryTypeEditor()
		{
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;

		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			DataGridBinaryEditor f = new DataGridBinaryEditor();
			
			byte[] b=null;
			
			// Copying keeps a cancelled edit from altering the caller's array; a null value
			// reaches the dialog as null.
			if (value!=null)
			{
				b = new byte[((byte[])value).Length];
				((byte[])value).CopyTo(b,0);
			}

			object o = b;
			
			if (f.DoEdit(ref o))
			{
				return o;
			}	
			return value;
		}
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}
	}	
}
