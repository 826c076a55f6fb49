using System;
using System.Globalization;
using System.Windows.Data;

namespace UI.Navigation.Wpf.Views;

/// <summary>
/// Quick and dirty converter to avoid converting single underscores into accelerator keys 
/// for displaying usernames.
/// </summary>
public class UnderscoresAreNotAcceleratorsConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		if (value is not string text)
			return value;

		// WPF reads a single underscore as an accelerator marker, and a doubled one shows a
		// literal underscore, so "a_b" becomes "a__b". Values that are not strings pass through
		// unchanged.
		return text.Replace("_", "__");
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}
}
