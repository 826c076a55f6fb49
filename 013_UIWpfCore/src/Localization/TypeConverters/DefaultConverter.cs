/*
 * Value converter that hands a localized value to its target type. A null value gives null. A
 * value that already has the target type, or a target of object, is passed through unchanged. Any
 * other case uses a TypeConverter for the target type, cached per type, and every failure gives
 * null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UI.WpfCore.Localization.TypeConverters;

public class DefaultConverter : IValueConverter
{
    public object Convert(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        if (value == null)
        {
            return null;
        }

        object returnValue = null;

        var valueType = value.GetType();
        if (targetType.Equals(typeof(object)) || valueType.Equals(targetType))
        {
            return value;
        }
        
        // This must run before the first TypeDescriptor lookup so that a BitmapSource target gets
        // BitmapSourceTypeConverter.
        RegisterMissingTypeConverters.Register();

        if (!TypeConverters.ContainsKey(targetType))
        {
            var converterToAdd = TypeDescriptor.GetConverter(targetType);
            if (targetType == typeof(Thickness))
            {
                // This ThicknessConverter is the one in this namespace, which reads 1, 2 or 4
                // comma-separated values.
                converterToAdd = new ThicknessConverter();
            }
            TypeConverters.Add(targetType, converterToAdd);
        }

        var typeConverter = TypeConverters[targetType];
        if (typeConverter == null || !typeConverter.CanConvertFrom(valueType))
        {
            // No converter, or one that cannot read the value's type, gives null instead of
            // throwing.
            return null;
        }

        try
        {
            // This overload converts with the current culture; any exception, such as a bad enum
            // name, becomes null.
            returnValue = typeConverter.ConvertFrom(value);
        }
        catch
        {
            returnValue = null;
        }

        return returnValue;
    }

    public object ConvertBack(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        return Convert(value, targetType, parameter, culture);
    }

    /// <summary>
    /// Shared by all instances and keyed by target type; each entry is added on the first
    /// conversion to that type.
    /// </summary>
    private static readonly Dictionary<Type, TypeConverter> TypeConverters = new();
}
