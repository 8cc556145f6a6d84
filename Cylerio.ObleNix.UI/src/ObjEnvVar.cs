/*
 * Holds one environment variable for a property grid: its name, its value and four behavior
 * choices, each kept in a plain field. Only Name is checked; the other setters store whatever they
 * are given.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Property-grid object for one Environment row (CCEnv): the name without its prefix
	/// characters and the value without its [~] markers; the page folds the choices below back
	/// into the stored name prefix and value.
	/// </summary>
	public class ObjEnvVar : Cylerio.ObleNix.Library.GridObject
	{
		private string _name;
		private string _value;
		/// <summary>
		/// Defaults: no install action, replace any existing value, a user variable, removed on
		/// uninstall; this is what a new row shows before editing.
		/// </summary>
		private EnmInstallAction _installaction = EnmInstallAction.None;
		private EnmPlacement _placement = EnmPlacement.Replace;
		private EnmType _type = EnmType.User;
		private EnmUninstAction _uninstallaction = EnmUninstAction.Remove;

		public ObjEnvVar()
		{
		}

		[Category("Environment Variable")]
		[Description("The name of the environment variable.")]
		public string Name
		{
			get { return _name; }
			set
			{
				// Null and empty both throw ArgumentNullException and keep the previous name; a
				// new object's name is null until set.
				if (value == null || value.Length <= 0)
					throw new ArgumentNullException("Name", "Value cannot be null.");
				_name = value;
			}
		}

		[Category("Environment Variable")]
		[Description("The value of the environment variable. Can contain formatted text, such as [INSTALLDIR].")]
		[Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(FormattedTextTypeConverter))]
		public string Value
		{
			get { return _value; }
			// Stored as given, null and empty included; bracketed text such as [INSTALLDIR] is not
			// resolved here.
			set { _value = value; }
		}

		[Category("Behavior")]
		[FriendlyDisplayName("Install action")]
		[Description("None sets the variable, Create sets it only if it does not exist yet, Remove removes it on install.")]
		public EnmInstallAction InstallAction
		{
			get { return _installaction; }
			set { _installaction = value; }
		}

		[Category("Behavior")]
		[Description("Where the value goes relative to an existing value of the variable: replace it, append to it or prefix it.")]
		public EnmPlacement Placement
		{
			get { return _placement; }
			set { _placement = value; }
		}

		[Category("Behavior")]
		[Description("A user or a system environment variable.")]
		public EnmType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		[Category("Behavior")]
		[FriendlyDisplayName("Uninstall action")]
		[Description("Remove the variable when the component is uninstalled, or leave it.")]
		public EnmUninstAction UninstallAction
		{
			get { return _uninstallaction; }
			set { _uninstallaction = value; }
		}
	}
}
