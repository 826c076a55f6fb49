/*
 * Enumerates page orientations with no Default member, so the zero value is Landscape.
 */
using System.ComponentModel;

namespace UI.Settings;

[TypeConverter(typeof(LocalizedEnumTypeConverter<PageOrientation>))]
public enum PageOrientation
{
    [LocalizedDescription("Landscape")]
    Landscape,
    [LocalizedDescription("Portrait")]
    Portrait
}
