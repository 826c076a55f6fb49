/*
 * Maps a battery level bound as a double to a brush looked up in the application resources, and
 * returns a transparent brush for any other value. TryFindResource returns null instead of
 * throwing when a key is missing, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace UI.WpfCore.InstrumentTemplates
{
    public class BatteryLevelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not double lvl)
                return new SolidColorBrush { Color = Colors.Transparent };

            var warningBoundary = 15;
            var dangerBoundary = 30;

            switch (lvl)
            {
                // Cases are tested top to bottom, so 10 picks the danger brush, 20 the warning
                // brush and 31 the good brush.
                case var _ when lvl <= warningBoundary:
                    return Application.Current.TryFindResource("HudBatteryDangerBrush");
                case var _ when lvl <= dangerBoundary:
                    return Application.Current.TryFindResource("HudBatteryWarningBrush");
                default:
                    return Application.Current.TryFindResource("HudBatteryGoodBrush");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
