/*
 * Static factories that pair general tolerance settings with a user-defined tolerance. The general
 * settings are made from a table, a default class and the provider of the nominal value used for
 * lookup.
 */
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Settings;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;

public class ToleranceSettingsBuilder
{
    /// <summary>
    /// Builds two-sided settings from a length-and-angle table.
    /// </summary>
    public static ToleranceDeviationSettings CreateToleranceSettings(LengthAndAngleToleranceTable toleranceTable,
        LengthAndAngleToleranceClass defaultToleranceClass, INominalValueProvider nominalValueProvider,
        ISetToleranceDeviation customDefinedTolerance)
    {
        return new ToleranceDeviationSettings
            (new GeneralToleranceSettings(defaultToleranceClass, toleranceTable, nominalValueProvider),
                customDefinedTolerance);
    }

    /// <summary>
    /// Builds upper-only settings from a form-and-position table.
    /// </summary>
    public static FormAndPositionToleranceSettings CreateToleranceSettings(
        FormAndPositionToleranceTable toleranceTable, FormAndPositionToleranceClass defaultToleranceClass,
        INominalValueProvider nominalValueProvider, SetHighTolerance customDefinedTolerance) =>
        new FormAndPositionToleranceSettings(
            new GeneralToleranceSettings(defaultToleranceClass, toleranceTable, nominalValueProvider),
            customDefinedTolerance);
}
