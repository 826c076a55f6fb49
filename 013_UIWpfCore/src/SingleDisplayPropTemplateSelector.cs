/*
 * Chooses the editor template for one display property by testing the item's runtime type in a
 * fixed order and returning the template assigned for the first match. Null items and unmatched
 * types give null, so no template is applied.
 */
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Data;
using BoolValue = UI.BusinessLogic.DisplayProperties.BoolValue;
using comboBox = Telerik.Windows.Controls.RadComboBox;
using System;


namespace UI.WpfCore
{
    public class SingleDisplayPropTemplateSelector : DataTemplateSelector
    {
	    public DataTemplate BoolTemplate
	    {
		    get;
		    set;
	    }
	    public DataTemplate ButtonTemplate
	    {
		    get;
		    set;
	    }	  
	    public DataTemplate IntUpDownTemplate
	    {
		    get;
		    set;
	    }
	    public DataTemplate UnitlessTemplate
	    {
		    get;
		    set;
	    }
        public DataTemplate AngleTemplate
        {
            get;
            set;
        }
        public DataTemplate LengthTemplate
        {
            get;
            set;
        }

        public DataTemplate StringListTemplate
        {
            get;
            set;
        }
        public DataTemplate StringTemplate
        {
            get;
            set;
        }
        public DataTemplate DateTimeTemplate
        {
            get;
            set;
        }
        public DataTemplate TimeSpanTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// These three may be left unset, in which case SelectTemplate returns null for their item
        /// types.
        /// </summary>
        public DataTemplate? UnitlessSliderTemplate { get; set; }
        public DataTemplate? ToyTransformTemplate { get; set; }
        public DataTemplate? ToyCoordinateTemplate { get; set; }

        public override DataTemplate? SelectTemplate(object item, DependencyObject container)
	    {
		    if (item == null)
		    {
			    return null;
		    }

		    // Order matters: an item that passes several tests, such as one that also implements
		    // ISelectableObject, gets the template of the earliest test.
		    if (item is BoolValue)
		    {
			    return BoolTemplate;
		    }
		    if (item is ButtonValue)
		    {
			    return ButtonTemplate;
		    }

            if (item is TextValue)
            {
                return StringTemplate;
            }

		    if (item is IntIterator)
		    {
			    return IntUpDownTemplate;
		    }
		    if (item is UnitlessValue)
		    {
			    return UnitlessTemplate;
		    }
            if (item is AngleValue)
            {
                return AngleTemplate;
            }
            // Lengths and times share one template.
            if (item is LengthValue || item is TimeValue)
            {
                return LengthTemplate;
            }
            if (item is ISelectableObject)
            {
                return StringListTemplate;
            }
            if (item is DateTimeValue)
            {
                return DateTimeTemplate;
            }
            if (item is UnitlessIterator)
            {
                return UnitlessSliderTemplate;
            }
            // A TimeSpan arrives boxed, since item is typed object.
            if (item is TimeSpan)
            {
                return TimeSpanTemplate;
            }

            if (item is TransformValue)
            {
                return ToyTransformTemplate;
            }
            if (item is CoordinateValue)
            {
                return ToyCoordinateTemplate;
            }
            // Every type not tested above falls through to null.
            return null;
        }
    }
}
