/*
 * Enumerates decimal separator choices; Default is the zero value and, unlike the others, has no
 * LocalizedDescription.
 */
using System.ComponentModel;

namespace UI.Settings;

[TypeConverter(typeof(LocalizedEnumTypeConverter<DecimalSeparators>))]
public enum DecimalSeparators
{
    Default,
    [LocalizedDescription("Period")]
    Period,
    [LocalizedDescription("Comma")]
    Comma,
    [LocalizedDescription("Apostrophe")]
    Apostrophe
}
