/*
 * Turns a watch-window tolerance pack into a brush. A missing or invalid pack gives a transparent
 * brush; a pack with neither limit in use gives transparent, or the theme foreground when a
 * parameter is passed; otherwise blue below tolerance, red above, and the theme's good brush for
 * any other result.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using GARSALIA.Core;
using UI.BusinessLogic.Bindables.Instruments;

namespace UI.Instruments.Converters;

public class WatchWindowToleranceColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value is not WWTolerancePack tpak || !tpak.Valid)
            return new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

        WWTolerancePack tolerancePack = value as WWTolerancePack;
        if (!tolerancePack.Tolerance.UseUpper && !tolerancePack.Tolerance.UseLower)
        {
            // Any non-null parameter selects the foreground brush.
            if (parameter != null)
                return Application.Current.TryFindResource("PrimaryForegroundBrush");
            return new SolidColorBrush(Colors.Transparent);
        }

        var tr = tolerancePack.Tolerance.IsOutsideTolerance(tolerancePack.Value, out var p);

        switch (tr)
        {
            case TolResult.Low:
                return new SolidColorBrush(Colors.Blue);
            case TolResult.High:
                return new SolidColorBrush(Colors.Red);
            default:
                // TryFindResource returns null when the resource key is absent.
                return Application.Current.TryFindResource("GoodBrush");
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
