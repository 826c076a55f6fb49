/*
 * Enumerates two probe kinds, with Point as zero; neither has a LocalizedDescription.
 */
using System.ComponentModel;

namespace UI.Settings.SettingsModels;

[TypeConverter(typeof(LocalizedEnumTypeConverter<RetroProbe>))]
public enum RetroProbe
{
    Point,
    Ball
}
