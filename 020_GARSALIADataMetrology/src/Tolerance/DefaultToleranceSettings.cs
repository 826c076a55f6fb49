/*
 * Extends the general tolerances with defaults for feature fits, alignments, drift checks,
 * auto-measure, form and position, and RMS, plus a copy method; ISetupTolerances applies such a
 * set.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data;

namespace GARSALIA.Data.Metrology.Tolerance;

public interface IDefaultTolerances : IGeneralTolerances
{
    SetToleranceDeviation FeatureFit { get; }
    SetToleranceDeviation Alignment { get; }
    SetToleranceDeviation DriftCheck { get; }
    SetToleranceDeviation AutoMeasure { get; }

    SetHighTolerance FormAndPosition { get; }

    SetToleranceDeviationHighOnly RMS { get; }

    void Set(IDefaultTolerances defaultTolerances);
}

public interface ISetupTolerances
{
    void SetupTolerances(IDefaultTolerances defaultTolerances);
}
