/*
 * Holds one string entry as lines of text, with an ID that stays -1 until a StringCollection
 * assigns one; setting Text raises Changed, setting ID does not.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cylerio.Support
{
	[Serializable]
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class StringItem : System.ComponentModel.Component
	{
		public event EventHandler Changed;
		private string[] text;
		private int id = -1;

		public StringItem()
		{
		}

		private void RaiseChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		public string[] Text
		{
			set
			{
				text = value;
				RaiseChanged();
			}
			get
			{
				return text;
			}
		}

		public int ID 
		{
			set 
			{
				id = value;
			}
			get 
			{
				return id;
			}
		}

		public override string ToString() 
		{
			return id.ToString()+": "+text;
		}
	}
}
