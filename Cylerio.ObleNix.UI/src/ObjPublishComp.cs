/*
 * Property-grid object describing one qualified, published component: a qualifier string, the
 * component name, an optional localizable description, and the feature that uses it. The
 * Component, Description and Feature properties use custom type editors and converters for grid
 * editing. Every setter ignores a value equal to the current one. Otherwise it stores the value
 * and sets a flag that the matching ShouldSerializeX method returns. Qualifier, Component and
 * Feature reject null or empty values; Description accepts anything. The empty constructor leaves
 * all fields null and all flags false, so nothing counts as set until a setter accepts a change.
 */
using System;
using System.ComponentModel;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	public class ObjPublishComp : GridObject
	{
		private string _qualifier;
		private string _component;
		private LocalizableString _description;
		private string _feature;
		private bool shouldSerializeQualifier;
		private bool shouldSerializeComponent;
		private bool shouldSerializeDescription;
		private bool shouldSerializeFeature;

		public ObjPublishComp()
		{
		}
		[
		Category("Published Component"),
		Description("A text string that qualifies this component. A qualifier is used to distinguish multiple forms of the same component, such as a component that is implemented in multiple languages. Enter a qualifier string for each qualified component. The qualifier must be a unique text string that can be easily generated when searching for a qualified component. For example, if the components in the category are being qualified by language, the numeric locale identifier (LCID) of each component is a reasonable qualifier string.")
		]
		public string Qualifier
		{
			get
			{
				return _qualifier;
			}
			set
			{
				// Because the field starts null, assigning null is skipped with no exception,
				// while assigning "" throws ArgumentNullException.
				if(value != _qualifier)
				{
					if(value == null || value.Length <= 0)
						throw new ArgumentNullException("Qualifier", "The value must not be null.");
					_qualifier = value;
					shouldSerializeQualifier = true;
				}
			}
		}
		[
		Category("Published Component"),
		Description("The name of the qualified component."),
		Editor(typeof(ComponentTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(ComponentTypeConverter))
		]
		public string Component
		{
			get
			{
				return _component;
			}
			set
			{
				// Same rule as Qualifier: the editor and converter shape what the grid offers, but
				// only this null/empty check is enforced.
				if(value != _component)
				{
					if(value == null || value.Length <= 0)
						throw new ArgumentNullException("Component", "The value must not be null.");
					_component = value;
					shouldSerializeComponent = true;
				}
			}
		}
		[
		Category("Published Component"),
		Description("An optional text describing the qualified component. The string is commonly parsed by the application and can be displayed to the user. It should describe the qualified component. An explanatory string should be put in this field, such as \"French Dictionary.\""),
		Editor(typeof(LocalizedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(LocalizedTextTypeConverter))
		]
		public LocalizableString Description
		{
			get
			{
				return _description;
			}
			set
			{
				// No null check, so the optional description can be cleared to null; that still
				// counts as a change and sets the flag.
				if(value != _description)
				{
					_description = value;
					shouldSerializeDescription = true;
				}
			}
		}
		[
		Category("Published Component"),
		Description("Enter the name of a feature that uses this component."),
		Editor(typeof(FeatureComponentTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(FeatureComponentTypeConverter))
		]
		public string Feature
		{
			get
			{
				return _feature;
			}
			set
			{
				if(value != _feature)
				{
					// A feature must be named once changed; the check runs only when the new value
					// differs.
					if(value == null || value.Length <= 0)
						throw new ArgumentNullException("Feature", "The value must not be null.");
					_feature = value;
					shouldSerializeFeature = true;
				}
			}
		}
		/// <summary>
		/// Each flag reports whether its setter ever accepted a change. Nothing in this class
		/// clears it, so restoring the original value still reports true.
		/// </summary>
		public bool ShouldSerializeQualifier()
		{ return(shouldSerializeQualifier);}
		public bool ShouldSerializeComponent()
		{ return(shouldSerializeComponent);}
		public bool ShouldSerializeDescription()
		{ return(shouldSerializeDescription);}
		public bool ShouldSerializeFeature()
		{ return(shouldSerializeFeature);}
	}
}
