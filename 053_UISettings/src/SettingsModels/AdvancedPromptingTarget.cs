/*
 * Enumerates prompting targets; only ComputedNominal carries a LocalizedDescription, and its key
 * differs from the member name.
 */
using System.ComponentModel;

namespace UI.Settings.SettingsModels;

[TypeConverter(typeof(LocalizedEnumTypeConverter<AdvancedPromptingTarget>))]
public enum AdvancedPromptingTarget
{
    Feature,
    Actual,
    Nominal,
    [LocalizedDescription("Nominal-Computed")]
    ComputedNominal
}
