/*
 * Parses a string into a member of the enum type given to the constructor. Other input gives null.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace UI.WpfCore.Localization.TypeConverters;

public class EnumConverter : TypeConverter
{
    private Type targetType;

    /// <summary>
    ///     Enum converter
    /// </summary>
    public EnumConverter(Type targetType)
    {
        this.targetType = targetType;
    }

    /// <summary>
    ///     CanConvertFrom
    /// </summary>
    public override bool CanConvertFrom(
        ITypeDescriptorContext context,
        Type sourceType)
    {
        return sourceType == typeof(string);
    }

    /// <summary>
    ///     ConvertFrom
    /// </summary>
    public override object ConvertFrom(
        ITypeDescriptorContext context,
        CultureInfo culture,
        object value)
    {
        if (value is string)
        {
            // Matching ignores case, and numeric strings such as "2" are accepted. An unknown name
            // throws ArgumentException.
            return Enum.Parse(targetType, (string)value, true);
        }

        return null;
    }
}
