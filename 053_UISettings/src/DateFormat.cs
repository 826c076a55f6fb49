/*
 * Enumerates date format choices, converted by the attached generic type converter; Default, the
 * zero value, has no LocalizedDescription.
 */
using System.ComponentModel;

namespace UI.Settings;

[TypeConverter(typeof(LocalizedEnumTypeConverter<DateFormat>))]
public enum DateFormat
{
    Default,
    [LocalizedDescription("American")]
    American,
    [LocalizedDescription("International")]
    International,
    [LocalizedDescription("Japanese")]
    Japanese
}
