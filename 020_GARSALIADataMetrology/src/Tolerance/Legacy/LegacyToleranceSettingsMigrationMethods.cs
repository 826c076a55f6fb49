using System.Collections.Generic;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data;
using GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;
using static System.Math;
#nullable enable



namespace GARSALIA.Data.Metrology.Tolerance.Legacy;

/// <summary>
/// Provides methods for migrating legacy tolerance settings to the most up-to-date tolerance settings.
/// </summary>
/// <remarks>In 2018 (version 18) tolerance settings were re-organized to reflect "General Tolerances"
///		in the mechanical engineering meaning, as well as separation between <i>value</i>
///		tolerances and <i>formAndPosition</i> tolerances. This separation has its consequences.
///		<see cref="IDefaultTolerances.ToleranceNominalMismatchMessage"/> is derecated, since it is actually a <i>text</i> artifact
///		that reflects a much deeper problem. Before the update it would be used to show a mismatch
///		between the readings and the defined value for a feature. However in the new system,
///		for a Radius measurement, the value tolerance will be Linear dimension or External radius/metric thread,
///		while the corresponding form and position tolerance might be Runout, which doesn't have a matching value,
///		causing the inconsistency.</remarks>
public static class LegacyToleranceSettingsMigrationMethods
{
    /// <summary>
    /// Migrates a legacy tolerance configuration to the latest tolerance settings format.
    /// </summary>
    /// <param name="legacy">The legacy tolerance configuration to migrate.</param>
    public static IDefaultTolerances MigrateLegacySettings(LegacyTolerance legacy)
    {
        // The legacy values enter through the DefaultTolerances constructor; the step below then
        // only changes how each tolerance is defined.
        var defaultTolerancesSettings = new DefaultTolerances(legacy);
        SetToleranceSettingsToCustomTolerance(defaultTolerancesSettings);
        
        return defaultTolerancesSettings;
    }

    /// <summary>
    /// Configures all tolerance settings within the provided <paramref name="s"/> object to use  a specific, predefined tolerance.
    /// </summary>
    /// <param name="s">The settings container holding general, form, and position settings.</param>
    private static void SetToleranceSettingsToCustomTolerance(IDefaultTolerances s)
    {
        var allToleranceSettings = new List<IToleranceSettings>();

        allToleranceSettings.Add(s.LinearDimensions);
        allToleranceSettings.Add(s.ExternalRadiusAndChamferHeights);
        allToleranceSettings.Add(s.AngularDimensions);
        allToleranceSettings.Add(s.StraightnessAndFlatness);
        allToleranceSettings.Add(s.Runout);
        allToleranceSettings.Add(s.Symmetry);
        allToleranceSettings.Add(s.Perpendicularity);

        // Every group, the angular one included, is switched to DeviationsTable so that migrated
        // files use the table lookup rather than a custom value.
        foreach (var settings in allToleranceSettings)
            settings.ToleranceDefinedBy = ToleranceDefinedBy.Norm;
    }
}
