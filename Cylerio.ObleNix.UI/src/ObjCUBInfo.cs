/*
 * Carries the five summary fields of an ICE database for a property grid; each property is a plain
 * field store with no checks, so any string, null included, is kept.
 */
using System;
using System.ComponentModel;

using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Property-grid object for an ICE database's summary information (CCCUBInfo); the page reads
	/// and writes every field through the summary information stream.
	/// </summary>
	public class ObjCUBInfo : Cylerio.ObleNix.Library.GridObject
	{
		private System.ComponentModel.Container components;

		private string _manufacturer;
		private string _description;
		private string _keywords;
		private string _comments;
		/// <summary>
		/// Starts at the PlatformType value 0 until set.
		/// </summary>
		private PlatformType _platform;

		/// <summary>
		/// Adds itself to the given container first, so disposing that container also disposes this
		/// object; a null container throws on that call.
		/// </summary>
		public ObjCUBInfo(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		public ObjCUBInfo()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			// The private container made in InitializeComponent is disposed only on an explicit
			// Dispose, not during finalization.
			if(disposing && !(components==null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		[Category("Summary Information")]
		[Description("The name of the manufacturer or author of this ICE database.")]
		public string Manufacturer
		{
			get { return _manufacturer; }
			set { _manufacturer = value; }
		}

		[Category("Summary Information")]
		[Description("A short description of the validation this ICE database performs.")]
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		[Category("Summary Information")]
		[Description("Key words that describe this ICE database. Separated by semicolons.")]
		public string Keywords
		{
			get { return _keywords; }
			set { _keywords = value; }
		}

		[Category("Summary Information")]
		[Description("Additional support information.")]
		public string Comments
		{
			get { return _comments; }
			set { _comments = value; }
		}

		[Category("Summary Information")]
		[Description("The processor platform towards which this ICE database is geared.")]
		public PlatformType Platform
		{
			get { return _platform; }
			set { _platform = value; }
		}
	}
}
