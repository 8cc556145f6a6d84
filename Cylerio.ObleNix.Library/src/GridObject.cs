using System;
using System.ComponentModel;

namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// The name a property grid shows for a property in place of the property's own name. It is a
	/// DisplayNameAttribute, so PropertyDescriptor.DisplayName and with it every PropertyGrid picks
	/// the text up.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Event | AttributeTargets.Method | AttributeTargets.Class)]
	public class FriendlyDisplayNameAttribute : DisplayNameAttribute
	{
		public FriendlyDisplayNameAttribute(string displayName) : base(displayName)
		{
		}
	}

	/// <summary>
	/// Base of the objects shown in property grids and bound to lists; a Component so pages can
	/// keep them in a container. Property names come from FriendlyDisplayNameAttribute.
	/// </summary>
	public class GridObject : Component
	{
		public GridObject()
		{
		}
	}

	/// <summary>
	/// GridObject for settings objects that go through the XmlSerializer, which a Component base
	/// would break.
	/// </summary>
	public class GridObjectNoComponent
	{
		public GridObjectNoComponent()
		{
		}
	}
}
