/*
 * Holds a named binary resource for display in a property grid, where Data is edited through
 * BinaryTypeEditor. Each property records whether it has been set to a new value, and the
 * ShouldSerialize methods expose those flags so only assigned properties are persisted.
 */
using System;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.UI;
using Cylerio.ObleNix.Converters;
using System.Windows.Forms;
using System.ComponentModel;

namespace Cylerio.ObleNix.UI
{
	public class ObjBinary : GridObject
	{
		private string _name;
		private byte[] _data;
		private bool shouldSerializeName;
		private bool shouldSerializeData;
	
		
		
		public ObjBinary()
		{
		
		}

		[Category("Binary Resource Properties")]
		[Description("The unique ID of the binary resource.")]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				// Assigning the current name again does nothing, so neither validation nor the
				// serialize flag runs; a null or empty new name throws.
				if (value != this._name)
				{
					if ((value == null) || (value.Length == 0))
					{
						throw new ArgumentNullException("Name", "Value cannot be null.");
					}
					Utility.ValidateIdentifier((string)value);
					this._name = value;
					shouldSerializeName = true;
				}
			}
		}

		[Category("Binary Resource Properties")]
		[Description("The binary data associated with this resource. Click [...] to export the existing data or to import new data.")]
		[TypeConverterAttribute(typeof(FormattedTextTypeConverter))]
		[Editor(typeof(BinaryTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public byte[] Data
		{
			get
			{
				return this._data;
			}
			set
			{
				// Compares references, so assigning a different array with identical bytes still
				// marks Data for serialization.
				if (value != this._data)
				{
					this._data = value;
					shouldSerializeData = true;
				}
			}
		}


		public bool ShouldSerializeName()
		{
			return shouldSerializeName;
		}

		public bool ShouldSerializeData()
		{
			return shouldSerializeData;
		}
		
		
		
	}
}
