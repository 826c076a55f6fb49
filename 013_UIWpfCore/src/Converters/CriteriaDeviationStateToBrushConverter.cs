/*
 * Maps a CriteriaDeviationState to a display resource: a multi-binding converter returns a brush
 * from the first value, and a single-value converter returns an icon resource. Both fall back the
 * same way. Input that is not the enum, its zero value and NotApplicable get a transparent brush
 * or the BlankControlTemplate resource. InTolerance and OutOfTolerance look up named application
 * resources, which come back null when the key is missing.
 */
using GARSALIA.Data.Metrology;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace UI.WpfCore.Converters
{
    public class CriteriaDeviationStateToBrushConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            CriteriaDeviationState cvm;
            // Only the first bound value is read, and any extra values are ignored.
            var chk = values[0];
            if (chk is CriteriaDeviationState)
            {
                cvm = (CriteriaDeviationState)chk;
            }
            else
            {
                return new SolidColorBrush(Colors.Transparent);
            }
            switch (cvm)
            {
                // The zero value has its own case label, so the compiler ensures it differs from
                // all three named members. It shares the transparent result with NotApplicable and
                // with any unnamed value.
                case (default(CriteriaDeviationState)):
                default:
                case CriteriaDeviationState.NotApplicable:
                    return new SolidColorBrush(Colors.Transparent); 
                case CriteriaDeviationState.InTolerance:
                    return Application.Current.TryFindResource("GoodBrush");
                case CriteriaDeviationState.OutOfTolerance:
                    return Application.Current.TryFindResource("ErrorBrush");
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class CriteriaDeviationStateToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CriteriaDeviationState cvm;
            // A null or mistyped value, such as an unset binding, goes straight to the blank
            // template.
            if (value is CriteriaDeviationState)
            {
                cvm = (CriteriaDeviationState)value;
            }
            else { return Application.Current.TryFindResource("BlankControlTemplate"); }
            switch (cvm)
            {
                case CriteriaDeviationState.InTolerance:
                    {
                        return Application.Current.TryFindResource("UncoloredInToleranceIcon");
                    }
                case CriteriaDeviationState.OutOfTolerance:
                    {
                        return Application.Current.TryFindResource("UncoloredOutOfToleranceIcon");
                    }
                case (default(CriteriaDeviationState)):
                default:
                case CriteriaDeviationState.NotApplicable:
                    return Application.Current.TryFindResource("BlankControlTemplate");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
