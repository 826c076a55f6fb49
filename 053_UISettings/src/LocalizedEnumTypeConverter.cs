/*
 * Converts enum values of T to the text shown for them and back. GetText serves both directions,
 * so text written by ConvertTo is found again by ConvertFrom.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace UI.Settings;

/// <summary>
/// Shows enum values by their localized description (their name when they have none) and reads
/// them back from either.
/// </summary>
public class LocalizedEnumTypeConverter<T> : EnumConverter where T : struct, Enum
{
    public LocalizedEnumTypeConverter() : base(typeof(T))
    { }

    private static string GetText(T value) =>
        typeof(T).GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        return destinationType == typeof(string) && value is T t ? GetText(t) : base.ConvertTo(context, culture, value, destinationType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        if (value is string text)
        {
            // Matching is exact and case-sensitive. When two values share a text, the first one
            // found wins. Text that matches no value goes to EnumConverter, which parses value
            // names.
            foreach (T t in Enum.GetValues<T>())
                if (GetText(t) == text)
                    return t;
        }

        return base.ConvertFrom(context, culture, value);
    }
}
