using System;
using System.Windows;
using System.Windows.Data;
using UI.BusinessLogic.ViewModels.Criteria;
using GARSALIA.Data.Metrology;

namespace UI.WpfCore.Converters
{
    /// <summary>
    /// picks the callout status icon from the criteria result
    /// </summary>
    public class CalloutCriteriaDeviationIconConverter : IMultiValueConverter
    {
        /// <summary>
        /// picks the callout status icon from the criteria result
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Reads indexes 0 to 2 without a length check, so the binding must supply at least
            // three values.
            if (values[0] is GDTCriteriaDetailViewModel gdtVM)
            {
                if (values[2] is bool pass)
                {
                    if (pass)
                    {
                        return Application.Current.TryFindResource("UncoloredInToleranceIcon");
                    }
                    else
                    {
                        return Application.Current.TryFindResource("UncoloredOutOfToleranceIcon");
                    }
                }
                else if (gdtVM.ErrorMessage != null)
                {
                    return Application.Current.TryFindResource("ExclamationIcon");
                }
                else
                {
                    //If the evaluation failed but there was no error message
                    return Application.Current.TryFindResource("BlankControlTemplate");
                }
            }
            else if (values[1] is CriteriaDeviationState deviationState)
            {
                if (deviationState == CriteriaDeviationState.InTolerance)
                {
                    return Application.Current.TryFindResource("UncoloredInToleranceIcon");
                }
                else if (deviationState == CriteriaDeviationState.OutOfTolerance)
                {
                    return Application.Current.TryFindResource("UncoloredOutOfToleranceIcon");
                }
            }

            //everything else gets no icon
            return Application.Current.TryFindResource("BlankControlTemplate");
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
