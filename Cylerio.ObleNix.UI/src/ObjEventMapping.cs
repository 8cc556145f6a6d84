using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using Cylerio.ObleNix.Converters;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// A view of objectdialog.Control.dbo.EventMapping.
	/// </summary>
	public class ObjEventMapping : GridObject
	{
		#region Variables
		/// <summary>
		/// The fields map one event-mapping row and start null.
		/// </summary>
		private string _dialog;
		private string _control;
		private string _event;
		private string _attribute;
		#endregion
		#region Should serialize variables
		private bool shouldSerializeDialog;
		private bool shouldSerializeControl;
		private bool shouldSerializeEvent;
		private bool shouldSerializeAttribute;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new objEventMapping.
		/// </summary>
		public ObjEventMapping()
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// The dialog that 
		/// Contains a string.
		/// Cannot be blank.
		/// </summary>
		[Browsable(false)]
		public string Dialog
		{
			get { return _dialog; }
			set
			{
				if (value != _dialog)
				{
					// Dialog is hidden from the grid and is assigned in code, without validation.
					_dialog = value;
					shouldSerializeDialog = true;
				}
			}
		}

		/// <summary>
		/// The name or identifier of the control that will publish the described event.
		/// Contains a string.
		/// Cannot be blank.
		/// </summary>
		[Category("Event Properties")]
		[ReadOnly(true)]
		public string Control
		{
			get { return _control; }
			set
			{
				if (value != _control)
				{
					// Control is read-only in the grid and is set only from code.
					_control = value;
					shouldSerializeControl = true;
				}
			}
		}

		/// <summary>
		/// The name or identifier of the event that is published by the control.
		/// Contains a string.
		/// Cannot be blank.
		/// </summary>
		[Category("Event Properties")]
		[Editor(typeof(EventTypeEditor),typeof(UITypeEditor))]
		[Description("The name of the event handled.")]
		public string Event
		{
			get { return _event; }
			set
			{
				if (value != _event)
				{
					// The event name is required; null or empty throws and keeps the previous
					// value.
					if (value == null || value.Length <= 0)
						throw new ArgumentNullException("Event", "Value cannot be null.");
					_event = value;
					shouldSerializeEvent = true;
				}
			}
		}

		/// <summary>
		/// The name of the control attribute that will receive the argument of the published event. If this field is left blank then no control attribute is updated.
		/// Contains a string.
		/// Cannot be blank.
		/// </summary>
		[Category("Event Properties")]
		[Editor(typeof(AttributeTypeEditor),typeof(UITypeEditor))]
		[TypeConverter(typeof(AttributeTypeConverter))]
		[Description("The name of the control attribute that is set when the event is received. The argument of the event is passed as the argument of the Attribute call to change this attribute of the control. If this field is left blank, then no attribute of the control is changed by the event. In this case, the control that published the event can still enable, disable, hide, or unhide the control.")]
		public string Attribute
		{
			get { return _attribute; }
			set
			{
				if (value != _attribute)
				{
					// Attribute also rejects null or empty even though its description speaks of a
					// blank field. Callers must always supply a name when assigning.
					if (value == null || value.Length <= 0)
						throw new ArgumentNullException("Attribute", "Value cannot be null.");
					_attribute = value;
					shouldSerializeAttribute = true;
				}
			}
		}
		#endregion

		#region ShouldSerialize Methods
#pragma warning disable 1591
		/// <summary>
		/// These methods are found by name and report whether the field was changed since
		/// construction.
		/// </summary>
		public bool ShouldSerializeDialog() { return this.shouldSerializeDialog; }
		public bool ShouldSerializeControl() { return this.shouldSerializeControl; }
		public bool ShouldSerializeEvent() { return this.shouldSerializeEvent; }
		public bool ShouldSerializeAttribute() { return this.shouldSerializeAttribute; }
#pragma warning restore 1591
		#endregion
	}
}
