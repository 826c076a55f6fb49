/*
 * Enumerates list separator choices; SemiColon's description key is hyphenated, and Default has no
 * description.
 */
using System.ComponentModel;

namespace UI.Settings;

[TypeConverter(typeof(LocalizedEnumTypeConverter<ListSeparators>))]
public enum ListSeparators
{
    Default,
    [LocalizedDescription("Semi-Colon")]
    SemiColon,
    [LocalizedDescription("Comma")]
    Comma
}
