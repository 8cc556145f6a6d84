/*
 * Holds a list of ODBC name/value attribute pairs that a property grid edits through a modal
 * collection editor, and reports those edits outward. The collection raises its Changed event
 * after every insert, set, remove or clear. The editor listens for the length of one edit session,
 * marks the collection dirty on any change, and afterwards fires its static ValueChanged only if
 * something changed. ODBCAttribute supplies the items, with a name that may not be empty.
 */
#region System Namespaces

using System;

using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;

#endregion System Namespaces

namespace Cylerio.ObleNix.UI
{
	[Serializable()]
	[Editor(typeof(ODBCAttributeCollectionTypeEditor), typeof(UITypeEditor))]
	public class ODBCAttributeCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Set by the editor's handler during a modal edit and cleared before and after it; nothing
		/// in the collection itself reads it.
		/// </summary>
		internal bool dirty;

		public event EventHandler Changed;

		public ODBCAttributeCollection()
		{
		}

		public void CopyTo(Array array, int index)
		{
			List.CopyTo(array, index);
		}

		protected override void OnClear()
		{
			base.OnClear();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			RaiseChanged();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			RaiseChanged();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			RaiseChanged();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			RaiseChanged();
		}

		protected override void OnInsert(int index, object value)
		{
			base.OnInsert (index, value);
		}

		public int Add(ODBCAttribute item)
		{
			// List.Add already reaches OnInsertComplete, which raises Changed, so one Add raises
			// Changed twice; the editor's handler only sets a flag, so repeats change nothing
			// there.
			int i = List.Add(item);
			RaiseChanged();
			return i;
		}

		public void AddRange(ODBCAttribute[] items)
		{
			// A null array throws here before anything is added; each item raises Changed through
			// OnInsertComplete, and it is raised once more after the loop.
			foreach(ODBCAttribute item in items)
			{
				List.Add(item);
			}
			RaiseChanged();
		}
		public void Insert(int index, ODBCAttribute item)
		{
			List.Insert(index, item);
			RaiseChanged();
		}

		public void RemoveAt(int index)
		{
			ODBCAttribute item = (ODBCAttribute)List[index];
			List.RemoveAt(index);
			RaiseChanged();
		}

		public void Remove(ODBCAttribute item)
		{
			// CollectionBase would throw ArgumentException for an item not in the list; this check
			// makes removing an absent item a silent no-op with no Changed event.
			if(!List.Contains(item)) return;
			
			List.Remove(item);
			RaiseChanged();
		}

		public bool Contains(ODBCAttribute item)
		{
			return List.Contains(item);
		}

		public int IndexOf(ODBCAttribute item)
		{
			return List.IndexOf(item);
		}

		public ODBCAttribute this[int index]
		{
			get
			{
				// The getter checks bounds itself; the setter relies on the underlying list to
				// reject the same indexes.
				if(index < 0 || index >= Count) throw new ArgumentOutOfRangeException("index", index.ToString(), "Index out of range.");
				return (ODBCAttribute)List[index];
			}
			set
			{
				List[index] = value;
				RaiseChanged();
			}
		}

		public void RaiseChanged()
		{
			// Passes null rather than EventArgs.Empty, so handlers must not read the event
			// arguments.
			if(Changed != null) Changed(this, null);
		}
	}

	public class ODBCAttributeCollectionTypeEditor : System.ComponentModel.Design.CollectionEditor
	{
		/// <summary>
		/// Static, so one subscriber hears about edits from every editor instance on any
		/// collection.
		/// </summary>
		private static EventHandler valueChanged;

		public static event EventHandler ValueChanged
		{ 
			add
			{
				valueChanged += value;
			}
			remove
			{
				valueChanged -= value;
			}
		}

		public ODBCAttributeCollectionTypeEditor( Type type ) : base(type) {}

		protected override void ShowHelp()
		{
			Utility.HtmlHelp(Utility.MainForm.FormObject.Handle, Application.StartupPath + 
				@"\Help.chm::/Files/Reference/Project Explorer/Additional Install Actions/odbc.htm", Utility.HH_DISPLAY_TOPIC, 0);
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{

			// Clearing dirty first means only changes made in this session count.
			ODBCAttributeCollection preProperties = (ODBCAttributeCollection)value;
			preProperties.dirty = false;
			preProperties.Changed += new EventHandler(list_Changed);

			ODBCAttributeCollection postProperties = (ODBCAttributeCollection) base.EditValue(context, provider, value);

			// A new delegate unhooks the one added above because delegates compare equal by target
			// and method.
			postProperties.Changed -= new EventHandler(list_Changed);
			// Listeners are told only when the session changed the list, with the original value
			// as sender.
			if(valueChanged != null)
			{
				if(postProperties.dirty == true)
				{
					postProperties.dirty = false;
					valueChanged(value, EventArgs.Empty);
				}
			}
			return postProperties;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}

		private void list_Changed(object sender, EventArgs e)
		{
			((ODBCAttributeCollection)sender).dirty = true;
		}
	}

	[Serializable()]
	public class ODBCAttribute : System.ComponentModel.Component
	{
		private string name;
		private string val;

		public ODBCAttribute()
		{
			name = "NewAttribute";
		}

		public string Name
		{
			get { return name; }
			set
			{ 
				// An empty string is rejected like null, both with ArgumentNullException.
				if(null == value || 0 == value.Length)
				{
					throw new ArgumentNullException("Name", "Value cannot be null.");
				}
				name = value;
			}
		}

		public string Value
		{
			get { return val; }
			set
			{
				val = value;
			}
		}
	}
}
