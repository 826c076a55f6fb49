/*
 * Enumerates two setting scopes; the Settings-suffixed aliases reuse the same values, so each
 * compares equal to Application or Instrument.
 */
using System.ComponentModel;

namespace UI.Settings;

[TypeConverter(typeof(LocalizedEnumTypeConverter<SettingType>))]
public enum SettingType
{
    [LocalizedDescription("Application")]
    Application,
    [LocalizedDescription("Instrument")]
    Instrument,
    // The names EnumHelper.GetLocalizationKey matches.
    ApplicationSettings = Application,
    InstrumentSettings = Instrument
}
