/*
 * Describes what a measurement aims at: one target toy, the set of measured toys, a count, and
 * flags for single-point measurement and for whether targets or clouds may be used.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System.Collections.Generic;

namespace GARSALIA.Data.Metrology;

public interface IMeasurementTarget
{
    MetrologyBuildingToy GetMeasurementTarget();

    HashSet<MetrologyBuildingToy> GetMeasuredToys();

    int GetMeasurementCount();

    bool SinglePointMeasurement { get; }

    bool CanUseTargets { get; }

    bool CanUseClouds { get; }
}
