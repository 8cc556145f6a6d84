/*
 * Typed list of name/value assembly attributes that raises Changed after mutations, paired with a
 * modal collection editor. EditValue clears the dirty flag and hooks list_Changed, which sets that
 * flag. It then runs the base editor and unhooks the handler. It raises the static ValueChanged
 * only if the collection changed during editing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI {
	[Serializable, Editor(typeof(AssemblyAttributeCollectionTypeEditor), typeof(UITypeEditor))]
	public class AssemblyAttributeCollection : CollectionBase
	{
		public event EventHandler Changed;

		/// <summary>
		/// Set only by the editor's handler and read and reset within EditValue.
		/// </summary>
		internal bool dirty = false;

		public AssemblyAttributeCollection()
		{
		}

		public void CopyTo(Array array, int index)
		{
			List.CopyTo((Array) array, index);
		}

		protected override void OnClear()
		{
			base.OnClear();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			RaiseChanged();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			RaiseChanged();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			RaiseChanged();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			RaiseChanged();
		}

		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
		}

		public int Add(AssemblyAttribute item)
		{
			int ret = List.Add(item);
			// List.Add already raises Changed through OnInsertComplete, so Add raises it twice and
			// AddRange raises it once per item plus once more at the end.
			RaiseChanged();
			return ret;
		}

		public void AddRange(AssemblyAttribute[] items)
		{
			foreach (AssemblyAttribute item in items) {
				List.Add(item);
			}
			RaiseChanged();
		}

		public void Insert(int index, AssemblyAttribute item)
		{
			List.Insert(index, item);
			RaiseChanged();
		}

		public void RemoveAt(int index)
		{
			AssemblyAttribute item = (AssemblyAttribute)List[index];
			List.RemoveAt(index);
			RaiseChanged();
		}

		public void Remove(AssemblyAttribute item)
		{
			// Removing an absent item returns without raising Changed.
			if (!List.Contains(item))
				return;
			List.Remove(item);
			RaiseChanged();
		}

		public bool Contains(AssemblyAttribute item)
		{
			return List.Contains(item);
		}

		public int IndexOf(AssemblyAttribute item)
		{
			return List.IndexOf(item);
		}

		public AssemblyAttribute this[int index] {
			get {
				// Only the getter checks the range; the setter leaves out-of-range handling to the
				// underlying list.
				if (index < 0 | index >= Count) {
					throw new ArgumentOutOfRangeException("index", index.ToString(), "Index out of range.");
				}
				return (AssemblyAttribute)List[index];
			}
			set {
				List[index] = value;
				RaiseChanged();
			}
		}

		public void RaiseChanged()
		{
			// Subscribers receive null event arguments.
			if ((Changed != null))
				Changed.Invoke(this, null);
		}
	}

	public class AssemblyAttributeCollectionTypeEditor : CollectionEditor
	{
		public AssemblyAttributeCollectionTypeEditor(System.Type type) : base(type)
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Static, so it is shared by every editor instance and reports edits to any collection.
		/// </summary>
		public static event EventHandler ValueChanged;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			AssemblyAttributeCollection c = (AssemblyAttributeCollection)value;
			c.dirty = false;
			c.Changed += new EventHandler(list_Changed);
			c = (AssemblyAttributeCollection)base.EditValue(context, provider, value);
			c.Changed -= new EventHandler(list_Changed);
			// The non-short-circuit & evaluates both sides, but dirty is reset only when
			// ValueChanged has subscribers. For example, adding one attribute in the dialog sets
			// dirty through OnInsertComplete, so ValueChanged fires once after the dialog closes,
			// with the original collection as sender.
			if ((ValueChanged != null) & c.dirty) {
				c.dirty = false;
				ValueChanged(value, EventArgs.Empty);
			}
			return c;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}

		private void list_Changed(object sender, EventArgs e)
		{
			((AssemblyAttributeCollection)sender).dirty = true;
		}

		/// <summary>
		/// Opens the assembly-attributes help topic from Help.chm in the application folder, owned
		/// by the main form's window.
		/// </summary>
		protected override void ShowHelp()
		{
			Library.Utility.HtmlHelp(Library.Utility.MainForm.FormObject.Handle, Application.StartupPath + "\\Help.chm::/Files/Reference/Project Explorer/Additional Install Actions/assemb.htm", Library.Utility.HH_DISPLAY_TOPIC, 0);
		}
	}

	[Serializable]
	public class AssemblyAttribute : System.ComponentModel.Component
	{
		private string name;
		private string val;

		public AssemblyAttribute()
		{
			// Gives new items a valid name so they satisfy the Name setter's rule; Value starts
			// null.
			name = "NewAttribute";
		}

		public string Name {
			get { return name; }
			set {
				// An empty string is rejected with ArgumentNullException as well as null.
				if (value == null || value.Length <= 0) {
					throw new ArgumentNullException("Name", "Value cannot be null.");
				}
				name = value;
			}
		}

		public string Value {
			get { return val; }
			set { val = value; }
		}
	}
}
