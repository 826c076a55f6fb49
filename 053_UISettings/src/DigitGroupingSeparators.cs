/*
 * Enumerates digit grouping separator choices, converted by a generic type converter; Default, the
 * zero value, has no LocalizedDescription attribute.
 */
using System.ComponentModel;

namespace UI.Settings;

[TypeConverter(typeof(LocalizedEnumTypeConverter<DigitGroupingSeparators>))]
public enum DigitGroupingSeparators
{
    Default,
    [LocalizedDescription("Space")]
    Space,
    [LocalizedDescription("Comma")]
    Comma,
    [LocalizedDescription("Period")]
    Period,
    [LocalizedDescription("Apostrophe")]
    Apostrophe
}
