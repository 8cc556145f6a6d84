using System;
using System.Runtime.InteropServices;
using Cylerio.ObleNix.Plugins;
using MsmMergeTypeLib;
namespace Cylerio.ObleNix.Library
{
    /// <summary>
    /// Represents an MSI SummaryInformationStream
    /// </summary>
	public class SummaryInformationStream 
	{
        /// <summary>
        /// Gets or sets the version signature of the SIS.
        /// </summary>
		public int Signature;
        /// <summary>
        /// Gets or sets the version of the current OS.
        /// </summary>
		public short OSVersion;
        /// <summary>
        /// Gets or sets the type of the current OS.
        /// </summary>
		public short OSType;
		/// <summary>
		/// The reserved values are plain storage; nothing in this class reads or checks them.
		/// </summary>
		public long ReservedLo;
		public long ReservedHi;
		public int Reserved2;
        /// <summary>
        /// Gets or sets the unique identifier of the MergeModule.
        /// </summary>
		public Guid ClassID;
		/// <summary>
		/// Offset and Length are not tied to PropertyCount or Properties, so whoever fills the
		/// object must keep all of them consistent.
		/// </summary>
		public int Offset;
        public int Length;
        /// <summary>
        /// Gets or sets the number of properties in the file.
        /// </summary>
        public int PropertyCount;
        /// <summary>
        /// Represents the properties in this file.
        /// </summary>
        public PropertyRef[] Properties;
	}
    /// <summary>
    /// Represents a property of an MSI SIS
    /// </summary>
	public class PropertyRef
	{
        /// <summary>
        /// Gets or sets the unique identifier of the property.
        /// </summary>
        /// <see cref="Cylerio.ObleNix.Library.Property"/>
        public int PropertyID;
        /// <summary>
        /// Gets or sets the offset of this property from the beginning of the file.
        /// </summary>
        public int Offset;
	}
    /// <summary>
    /// Represents a property of an MSI SIS
    /// </summary>
    public class Property
    {
        /// <summary>
        /// Gets or sets the unique identifier of the property.
        /// </summary>
        public int ID;
        /// <summary>
        /// Gets or sets the type of the property.
        /// </summary>
        public int Type;
        /// <summary>
        /// Gets or sets the value of this property.
        /// </summary>
        public object Value;
    }
}
