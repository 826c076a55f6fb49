/*
 * Picks the background brush for a callout in a multi-binding from four values: the criteria view
 * model, its deviation state, a pass/fail bool and the callout view model. A pass gives the good
 * brush, a fail gives the error brush, and an unknown result gives a transparent brush. Drawing
 * callouts use opaque brush keys and all other callouts use semi-transparent ones, looked up in
 * the application resources.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using GARSALIA.Data.Metrology;
using Telerik.Windows.Controls;

namespace UI.WpfCore.Converters
{
    /// <summary>
    /// picks the callout background brush from the criteria result
    /// </summary>
    public class CalloutCriteriaDeviationBackgroundConverter : IMultiValueConverter
    {
        /// <summary>
        /// picks the callout background brush from the criteria result
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object viewModel = values[0];
            // Only the type of values[3] matters here: a DrawingCalloutToyViewModel selects the
            // opaque keys, and anything else, null included, selects the semi-transparent ones.
            // The array needs at least four entries, because index 3 is read before any branch.
            bool isDrawingCallout = values[3] is DrawingCalloutToyViewModel;
            var goodString = isDrawingCallout ? "DrawingGoodBrush" : "SemiTransparentGoodBrush";
            var badString = isDrawingCallout ? "ErrorBrush" : "SemiTransparentErrorBrush";
            // GDT criteria details are judged by the bool in values[2], not by the state in
            // values[1]. A non-bool there, such as null, gives transparent rather than the error
            // brush.
            if (viewModel is GDTCriteriaDetailViewModel)
            {
                if (values[2] is bool checkGood) 
                { 
                    if(checkGood)
                    {
                        return Application.Current.TryFindResource(goodString);
                    }
                    else
                    {
                        return Application.Current.TryFindResource(badString);
                    }

                }
                else
                {
                    return new SolidColorBrush(Colors.Transparent);
                }
            }
            else if (values[1] is CriteriaDeviationState deviationState)
            {
                if (deviationState == CriteriaDeviationState.InTolerance)
                {
                    return Application.Current.TryFindResource(goodString);
                }
                else if (deviationState == CriteriaDeviationState.OutOfTolerance)
                {
                    return Application.Current.TryFindResource(badString);
                }
                else
                {
                    return new SolidColorBrush(Colors.Transparent);
                }

            }
            else
            {
                // Reached when values[1] is not a CriteriaDeviationState, so a missing state is
                // shown as an error, unlike the transparent fallbacks above.
                return Application.Current.TryFindResource(badString);
            }
        }

        /// <summary>
        /// unused.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
