using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Cylerio.ObleNix.Library;
using Utility = Cylerio.ObleNix.Library.Utility;

namespace Cylerio.ObleNix.Converters
{
	/// <summary>
	/// Drop-down editor that lists values to pick from; a pick closes the list at once, and
	/// closing it without a pick keeps the value.
	/// </summary>
	public abstract class ListTypeEditor : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;

		/// <summary>
		/// The values offered.
		/// </summary>
		protected abstract ICollection GetItems(ITypeDescriptorContext context);

		/// <summary>
		/// Whether a leading empty entry lets the user clear the value.
		/// </summary>
		protected virtual bool AllowBlank
		{
			get { return false; }
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc != null)
			{
				ListBox lb = new ListBox();
				if (AllowBlank)
					lb.Items.Add("");
				foreach (object item in GetItems(context))
				{
					if (!lb.Items.Contains(item.ToString()))
						lb.Items.Add(item.ToString());
				}
				lb.SelectedItem = value == null ? null : value.ToString();
				lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);

				edSvc.DropDownControl(lb);

				if (lb.SelectedItem == null || (value != null && lb.SelectedItem.ToString().Equals(value.ToString())))
					return value;
				return lb.SelectedItem.ToString();
			}
			return value;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}

		private void lb_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (edSvc != null)
				edSvc.CloseDropDown();
		}

		/// <summary>
		/// The values of one column of a project table, none when the project lacks the table.
		/// </summary>
		protected static ICollection TableValues(string table, int column)
		{
			ArrayList values = new ArrayList();
			if (Utility.CurrentProject != null && Utility.CurrentProject.Tables.Contains(table))
			{
				foreach (DataRow row in Utility.CurrentProject.Tables[table].Rows)
					values.Add(row[column].ToString());
			}
			return values;
		}
	}

	/// <summary>
	/// Picks a feature of the project.
	/// </summary>
	public class FeatureTypeEditor : ListTypeEditor
	{
		protected override ICollection GetItems(ITypeDescriptorContext context)
		{
			return TableValues("Feature", 0);
		}
	}

	/// <summary>
	/// Picks one of the features that hold the object's component (its Component property).
	/// </summary>
	public class FeatureComponentTypeEditor : ListTypeEditor
	{
		protected override ICollection GetItems(ITypeDescriptorContext context)
		{
			return GetFeatures(context);
		}

		/// <summary>
		/// The FeatureComponents features of the component named by the edited object's
		/// Component property; every feature when the object has none.
		/// </summary>
		internal static ICollection GetFeatures(ITypeDescriptorContext context)
		{
			string component = null;
			if (context != null && context.Instance != null && context.Instance.GetType().GetProperty("Component") != null)
				component = "" + context.Instance.GetType().GetProperty("Component").GetValue(context.Instance, null);
			if (component == null)
				return TableValues("Feature", 0);

			ArrayList features = new ArrayList();
			if (Utility.CurrentProject.Tables.Contains("FeatureComponents"))
			{
				foreach (DataRow row in Utility.CurrentProject.Tables["FeatureComponents"].Select("Component_='" + component.Replace("'", "''") + "'"))
					features.Add(row["Feature_"].ToString());
			}
			return features;
		}
	}

	/// <summary>
	/// Picks a MIME content type of the project.
	/// </summary>
	public class MIMETypeEditor : ListTypeEditor
	{
		protected override bool AllowBlank
		{
			get { return true; }
		}

		protected override ICollection GetItems(ITypeDescriptorContext context)
		{
			return TableValues("MIME", 0);
		}
	}

	/// <summary>
	/// Picks a file of the project by its File key.
	/// </summary>
	public class FileTypeEditor : ListTypeEditor
	{
		protected override bool AllowBlank
		{
			get { return true; }
		}

		protected override ICollection GetItems(ITypeDescriptorContext context)
		{
			return TableValues("File", 0);
		}
	}

	/// <summary>
	/// Picks what a control condition does to its control.
	/// </summary>
	public class ControlActionTypeEditor : ListTypeEditor
	{
		protected override ICollection GetItems(ITypeDescriptorContext context)
		{
			return ControlActionTypeConverter.Actions;
		}
	}

	/// <summary>
	/// Picks a control event; other events ([Property] to set a property) can be typed.
	/// </summary>
	public class EventTypeEditor : ListTypeEditor
	{
		protected override ICollection GetItems(ITypeDescriptorContext context)
		{
			return Utility.StandardEvents;
		}
	}
}
