using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.BusinessLogic;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.Localization;
// ReSharper disable IdentifierTypo

namespace UI.WpfCore.Converters;

/// <summary>
/// Converts a 'RPSconstraintSituation'
/// </summary>
public class RpsConstraintSituationForegroundConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null or any other type gives null, so the binding falls back to its default foreground.
        if (!(value is AlignmentFeaturePoints.ConstraintSituation))
        {
            return null;
        }

        switch ((AlignmentFeaturePoints.ConstraintSituation)value)
        {
            case AlignmentFeaturePoints.ConstraintSituation.Aligned:
                // Aligned and AlignedToAnywhere share the good brush. Only Indeterminate warns,
                // and every other state, including undeclared values, shows the error brush.
                return Application.Current.TryFindResource("GoodBrush");
            case AlignmentFeaturePoints.ConstraintSituation.AlignedToAnywhere:
                return Application.Current.TryFindResource("GoodBrush");
            case AlignmentFeaturePoints.ConstraintSituation.Indeterminate:
                return Application.Current.TryFindResource("WarningBrush");
            default:
                // TryFindResource returns null when the key is missing, so the foreground is unset
                // instead of throwing.
                return Application.Current.TryFindResource("LightErrorBrush");
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}

/// <inheritdoc />
/// <summary>
/// Select the appropriate DataTemplate based on the Tick number,
/// If it is unlabeled, pass back a null.
/// </summary>
public class LineThicknessTickTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// The labled template
    /// </summary>
    public DataTemplate LabledTemplate { get; set; }

    /// <summary>
    /// The empty template
    /// </summary>
    public DataTemplate EmptyTemplate { get; set; }

    /// <inheritdoc />
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        var data = Convert.ToDouble(item);
        return ((data % 5 == 0) || (data == 1)) ? LabledTemplate : 
               // this template provides an empty stand-in
               // so that the position in the slider is held
               EmptyTemplate;


    }
}

/// <summary>
/// Tick selected for cloud noise/position error 
/// </summary>
public class CloudNoiseTickTemplateSelector : LineThicknessTickTemplateSelector
{

    /// <summary>
    /// The labled template for tick 100
    /// </summary>
    public DataTemplate MaxLabledTemplate { get; set; }

    /// <inheritdoc />
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // Convert.ToInt16 rounds rather than truncates, so a tick of 99.6 becomes 100 and takes
        // MaxLabledTemplate. Values outside the Int16 range throw OverflowException.
        var data = Convert.ToInt16(item);
        if (data == 1)
        {
            return LabledTemplate;
        }
        // Only the two ends, 1 and 100, carry labels. Every other tick still gets a template so
        // that spacing is kept.
        if (data == 100)
        {
            return MaxLabledTemplate;
        }
        // this template provides an empty stand-in
        // so that the position in the slider is held
        return EmptyTemplate;
    
    }
}

/// <summary>
/// Tick selected for cloud noise/position error 
/// </summary>
public class NegativeVectorsTickTemplateSelector : LineThicknessTickTemplateSelector
{

    /// <summary>
    /// The labled template for tick 100
    /// </summary>
    public DataTemplate MaxLabledTemplate { get; set; }

    /// <inheritdoc />
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        var data = Convert.ToInt16(item);
        // On this slider the labeled ends are 0 and 255, not 1 and 100. The inherited
        // multiple-of-5 rule is not used here.
        if (data == 0)
        {
            return LabledTemplate;
        }

        if (data == 255)
        {
            return MaxLabledTemplate;
        }

        // this template provides an empty stand-in
        // so that the position in the slider is held
        return EmptyTemplate;

    }
}

/// <summary>
/// Convert a string list of inlines to runs to support formatting.
/// </summary>
public class StringToInlinesConverter : IValueConverter
{
    // WPF doesn't support formatting within a property binding. This converter is
    // helping with that.  The delivered list should be enumerable as inline runs.
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // ReSharper disable once SuspiciousTypeConversion.Global
        if (!(value is IList<object> lines))
        {
            return null;
        }

        // An empty list gives null, not an empty collection, so the bound target shows nothing.
        return lines.Any() ? GetInlines(lines).ToList() : (object)null;
    }

    private static IEnumerable<Inline> GetInlines(IList<object> lines)
    {        
        // Every element must already be a Run. Any other element makes the cast throw
        // InvalidCastException when ToList enumerates the sequence.
        return lines.Select(x => (Run)x);
    }

    // Currently not used
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}

/// <summary>
/// Converts the adornment icon on a node to a Lego Figure Resource</summary>
/// <remarks>This is used on the Instrument Tree typically.</remarks>
public class AdornmentIconResourceConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null or a non-AdornmentIcon value falls back to BlankControlTemplate. An undeclared enum
        // value maps to UndefinedIcon instead.
        var child = value as AdornmentIcon? ?? AdornmentIcon.BlankControlTemplate;
        var resourceName = child switch
        {
            AdornmentIcon.BlankControlTemplate => "BlankControlTemplate",
            AdornmentIcon.Computing => "Computing",
            AdornmentIcon.DirtyIcon => "DirtyIcon",
            AdornmentIcon.ExclamationWithInfoIcon => "ExclamationWithInfoIcon",
            AdornmentIcon.ExclamationIcon => "ExclamationIcon",
            AdornmentIcon.ProximAlignedIcon => "ApproximateAlignmentIcon",
            AdornmentIcon.InstConnectedTreeIcon => "InstConnectedTreeIcon",
            AdornmentIcon.InstDisconnectedIcon => "InstDisconnectedIcon",
            AdornmentIcon.ActiveFrameAdornmentIcon => "ActiveFrameAdornmentIcon",
            AdornmentIcon.WouldBreakPhysicalToyIcon =>"WouldBreakPhysicalToyIcon",
            AdornmentIcon.InfoIcon => "InfoIcon",
            AdornmentIcon.IsSimulatedIcon => "IsSimulatedIcon",
            _ => "UndefinedIcon"
        };

        // FindResource throws ResourceNotFoundException when the key is absent. Every name in the
        // switch must exist in the application resources.
        return Application.Current.FindResource(resourceName);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}

/// <summary>
/// Converts the Measurement Tolerance State on a node to a Lego Figure Resource</summary>
/// <remarks>This is used for Measurement Study.</remarks>
public class ToleranceToIconResourceConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null or a non-state value shows UndefinedIcon rather than a blank icon.
        if (!(value is MeasurementTargetToleranceState child)) return Application.Current.FindResource("UndefinedIcon");
        var resourceName = child switch
        {
            MeasurementTargetToleranceState.None => "BlankControlTemplate",
            MeasurementTargetToleranceState.NotMeasured => "ToleranceNoMeasurementsIcon",
            MeasurementTargetToleranceState.InsufficientMeasurements => "ToleranceInsufficientMeasurementsIcon",
            MeasurementTargetToleranceState.InTolerance => "InToleranceIcon",
            MeasurementTargetToleranceState.OutOfTolerance => "OutOfToleranceIcon",
            MeasurementTargetToleranceState.MeasuredButNotToleranced => "MeasurementsNoToleranceIcon",
            _ => "UndefinedIcon"
        };

        return Application.Current.FindResource(resourceName);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}

/// <summary>
/// Converts the Measurement Tolerance State on a node to build ToolTips</summary>
/// <remarks>This is used for Measurement Study.</remarks>
public class ToleranceStateToToolTipConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        string resourceName;
        switch (value)
        {
            case MeasurementTargetToleranceState child:

                // None has no arm of its own, so it and any undeclared value give
                // PropertyStrings.Unknown.
                resourceName = child switch
                {
                    MeasurementTargetToleranceState.NotMeasured => Strings.This_object_is_toleranced_but_has_no_measurements_,
                    MeasurementTargetToleranceState.InsufficientMeasurements => Strings.This_object_is_toleranced_but_has_insufficient_measurements_to_evaluate_it_,
                    MeasurementTargetToleranceState.InTolerance => Strings.This_object_is_in_tolerance_,
                    MeasurementTargetToleranceState.OutOfTolerance => Strings.This_object_is_out_of_tolerance_,
                    MeasurementTargetToleranceState.MeasuredButNotToleranced => Strings.This_object_has_measurements_but_is_not_toleranced_,
                    _ => PropertyStrings.Unknown
                };
                break;
            default:
                // Null or a non-state value gives an empty string, not null.
                resourceName = "";
                break;
        }

        return resourceName;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}

/// <summary>
/// Formats GD&amp;T tooltip with three levels.
/// Giving priority to if the criteria is incorrect for a valid reason over if the criteria is correct or not, 
/// and criteria correct over Amount Out, unless that is empty
/// </summary>
public class GdtCriteriaToolTipConverter : IMultiValueConverter
{

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Expected order: [0] additional amount out, [1] incorrect-criteria message, [2]
        // criteria-correct flag, [3] amount out. A missing or non-string text value gives null, so
        // there is no tooltip.
        if (values.Length != 4)
        {
            return null;
        }
        if (values[0] is not string additionalAmountOut)
        {
            return null;
        }
        if (values[1] is not string incorrectCriteriaMessage)
        {
            return null;
        }
        if (values[3] is not string amountOut)
        {
            return null;
        }

        //if the incorrect criteria reason was found, display it
        if (!string.IsNullOrEmpty(incorrectCriteriaMessage))
        {
            return incorrectCriteriaMessage;
        }
        else if (values[2] is true)
        {
            return null;
        }
        // if the amount in or out tooltip is not empty, display the amount out                   
        var tooltip = (string)new AmountOutToolTipConverter().Convert(amountOut, null, null, null);
        if (!string.IsNullOrEmpty(additionalAmountOut))
        {
            tooltip = $"{tooltip}\n{additionalAmountOut}";
        }

        return tooltip;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}

/// <summary>
/// Formats the Amount Out string to the string we want to display on the Tooltip
/// </summary>
public class AmountOutToolTipConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        static string AddAmountOutLabel(string s)
        {
            if (!string.IsNullOrWhiteSpace(s))
            {
                return string.Format(PropertyStrings.Amount_Out___0_, s);
            }
            return string.Empty;        
        }
        if (value is not string tooltipString)
        {
            return null;
        }
        
        var amountInOutString = "";

        // Each line is labelled separately. "0.2\n0.3" gives two labelled strings joined with no
        // separator between them.
        var splitString = tooltipString.Split('\n');
        
        // A whitespace-only single line gives an empty string.
        if (splitString.Length == 1)
        {
            return AddAmountOutLabel(splitString[0]);
        }
        if (splitString.Length == 2)
        {
           amountInOutString = AddAmountOutLabel(splitString[0]);
           amountInOutString += AddAmountOutLabel(splitString[1]);
        }

        // Three or more lines fall through to this point and give an empty string.
        return amountInOutString;
    }
    
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}

/// <summary>
/// Splits the title, text and hotkey from a string or DisplayPropertyTooltip for a ToolTip.
/// Supply "Title", "Text" or "Hotkey" as the parameter.
/// </summary>
public class ToolTipTitleTextHotkeyConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // if detailed Tooltip text is supplied
        if (value is DisplayPropertyTooltip displayTooltip)
        {
            // An enum value without a localization key gives null for every requested part.
            var displayProp =  EnumHelper.GetLocalizationKey(displayTooltip);
            
            if (String.IsNullOrEmpty(displayProp))
            {
                return null;
            }
                
            value = displayProp.Translate();
        }

        // The parameter must be a string or null. Any other type makes this cast throw
        // InvalidCastException.
        var propertyName = (string)parameter;

        // if the string was assigned to a text block, get the string from it
        if (value is TextBlock textBlock && propertyName == "Text")
        {
            // A TextBlock only answers for "Text". Title and Hotkey requests on it return null.
            return textBlock.Text;
        }
        if (value is not string tooltip)
        {
            return null;
        }

        // The format is "Title|Text|Hotkey". Splitting into at most 3 parts keeps any further '|'
        // inside the hotkey, so "Save|Writes file|Ctrl+|" gives the hotkey "Ctrl+|".
        var allParts = tooltip.Split(new[] { '|' }, 3);

        // if we have a title and that's what was asked for, return the title string
        if (propertyName == "Title" && allParts.Length > 1)
        {
            // A string with no '|' has no title, so it is treated as text only.
            return allParts[0];
        }

        // if text only was asked for, the text may not have been split between
        // a title and text.  In this case, the title was left off and we just
        // return the text
        if (propertyName == "Text")
        {
            // Returns the whole unsplit string when no '|' is present. Here value holds the
            // translated string, not the original enum.
            return allParts.Length > 1 ? allParts[1] : value;
        }
        // if the hotkey was asked for and we have one, return the hotkey part
        if (propertyName == "Hotkey" && allParts.Length > 2)
        {
            return allParts[2];
        }


        // otherwise, return nothing
        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}

/// <summary>
/// Converter for the opacity of an instrument tree item based
/// on visibility state and optional visualization element</summary>
/// <remarks>
/// When the visibility state is hidden, an optional dimensioning element can cause the item to become
/// partially visible in the tree.
/// </remarks>
public class TreeOpacityConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // The checks run in priority order: [0] true dims most (0.1), then [1] false (0.2), then
        // the visibility state. Reordering them changes which opacity wins. At least three values
        // must be supplied.
        if (values[0] is true)
        {
            return 0.1;
        }

        if (values[1] is false)
        {
            return 0.2;
        }

        if (values[2] is not VisibilityState child)
        {
            // A missing or non-VisibilityState third value leaves the item fully opaque.
            return 1.0;
        }

        // this currently would apply opacity when an item has a binary read
        // set in the tree.
        switch (child)
        {
            case VisibilityState.ReadingsOnly:
            case VisibilityState.BinaryReadingsOnly:
                // Both readings-only states show partly transparent at 0.7.
                return 0.7;
            default:
                return 1.0;
        }
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}

/// <summary>
/// Converter for a Role tooltip on a legend cubby</summary>
public class RoleToTooltipConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not CubbyViewModel cubby)
        {
            return null;
        }

        // GetToy's result is dereferenced directly, so it must not be null.
        var instName = cubby.GetToy();
        switch (cubby.RoleDescriptor)
        {
            case CubbyViewModel.CubbyRole.Nominal:
                // A null Name still produces " (Nominal)", because concatenation treats null as
                // empty.
                return instName.Name + " (" + Strings.Nominal + ")";
            case CubbyViewModel.CubbyRole.Actual:
                return instName.Name + " (" + Strings.Actual + ")";
            default:
                // Other roles show the bare name, and a null name becomes an empty string.
                return instName.Name ?? "";
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
