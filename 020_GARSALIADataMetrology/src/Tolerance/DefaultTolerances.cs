/*
 * Holds the default tolerance sets for alignment, auto-measure, drift check, feature fit, form and
 * position, plus a group of general tolerances. It can be built from a base value, from a legacy
 * tolerance record, or by reading a BlurSerializer stream. Serialize and the reading constructor
 * use one fixed field order. Set copies values into the objects already held rather than replacing
 * them. The linear, radius, angular and form properties all read through to GeneralTolerances.
 */
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data;
using GARSALIA.Data.Metrology.Tolerance.Legacy;
using GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;

namespace GARSALIA.Data.Metrology.Tolerance;

/// <summary>
/// Tolerances stay unset after the public parameterless constructor until CreateUsingDefaults fills
/// them, so Set and the delegating properties need a filled instance.
/// </summary>
[Blur("DefaultTolerances")]
public class DefaultTolerances : IDefaultTolerances
{
    /// <summary>
    /// Reads fields in the order Serialize writes them: Alignment, AutoMeasure, DriftCheck,
    /// FeatureFit, FormAndPosition, GeneralTolerances. Changing either order breaks stored data.
    /// </summary>
    protected DefaultTolerances(BlurSerializer s)
    {
        Alignment = (SetToleranceDeviation)s.ReadObject();
        AutoMeasure = (SetToleranceDeviation)s.ReadObject();
        DriftCheck = (SetToleranceDeviation)s.ReadObject();
        FeatureFit = (SetToleranceDeviation)s.ReadObject();
        FormAndPosition = (SetHighTolerance)s.ReadObject();
        GeneralTolerances = (IGeneralTolerances)s.ReadObject();
    }

    public void Serialize(BlurSerializer s)
    {
        s.Write(Alignment);
        s.Write(AutoMeasure);
        s.Write(DriftCheck);
        s.Write(FeatureFit);
        s.Write(FormAndPosition);
        s.Write(GeneralTolerances);
    }


    public SetToleranceDeviation FeatureFit { get; private set; }
    public SetToleranceDeviation Alignment { get; private set; }
    public SetToleranceDeviation DriftCheck { get; private set; }
    public SetToleranceDeviation AutoMeasure { get; private set; }
    public SetHighTolerance FormAndPosition { get; private set; }

    /// <summary>
    /// Builds a new high-only object from FeatureFit on every read, so changes made to the returned
    /// object are not kept.
    /// </summary>
    public SetToleranceDeviationHighOnly RMS => new SetToleranceDeviationHighOnly(FeatureFit);



    public DefaultTolerances()
    {
    }

    /// <summary>
    /// With the default base 0.005, the four deviation sets are ±0.005 and form and position gets
    /// an upper of 0.00625.
    /// </summary>
    public static DefaultTolerances CreateUsingDefaults(double baseValue = 0.005)
    {
        var defaultTolerances = new DefaultTolerances();
        defaultTolerances.SetDefaults(baseValue);
        return defaultTolerances;
    }

    private void SetDefaults(double baseValue)
    {
        Alignment =  SetToleranceDeviation.CreateSymmetric(baseValue);
        FeatureFit = SetToleranceDeviation.CreateSymmetric(baseValue);
        DriftCheck =  SetToleranceDeviation.CreateSymmetric(baseValue);
        AutoMeasure =  SetToleranceDeviation.CreateSymmetric(baseValue);
        
        // Form and position, and the general form tolerances, get an upper limit 25% wider than
        // the base, for example 1.25 × 0.004 = 0.005.
        var upper = 1.25 * baseValue;
        FormAndPosition =  new SetHighTolerance(upper);
        
        var linearDimensions = SetToleranceDeviation.CreateSymmetric(baseValue);
        // The criteria tolerance is a fixed ±1 and does not scale with baseValue.
        var linearCriteriaTolerance = SetToleranceDeviation.CreateSymmetric(1);
        GeneralTolerances =  GeneralTolerance.Data.GeneralTolerances.CreateUsingDefaults(linearDimensions, linearCriteriaTolerance, upper);
    }

    /// <summary>
    /// Copies each category into the existing objects, so other code holding references to them
    /// sees the new values. The general categories are reached through the delegating properties,
    /// so each is set on GeneralTolerances' own settings.
    /// </summary>
    public void Set(IDefaultTolerances d)
    {
        Alignment.Set(d.Alignment);
        FeatureFit.Set(d.FeatureFit);
        DriftCheck.Set(d.DriftCheck);
        AutoMeasure.Set(d.AutoMeasure);
        FormAndPosition.Set(d.FormAndPosition);
        LinearDimensions.Set (d.LinearDimensions);
        ExternalRadiusAndChamferHeights.Set( d.ExternalRadiusAndChamferHeights);
        AngularDimensions.Set( d.AngularDimensions);
        StraightnessAndFlatness.Set( d.StraightnessAndFlatness);
        Runout.Set (d.Runout);
        Symmetry.Set (d.Symmetry);
        Perpendicularity.Set (d.Perpendicularity);
    }
    
    /// <summary>
    /// Maps the legacy fields one to one. The general tolerances take the legacy criteria length as
    /// the linear setting, a fixed ±1 criteria tolerance, and FormFitTol as the form upper.
    /// </summary>
    public DefaultTolerances(LegacyTolerance l)
    {
        Alignment = l.AlignmentTolerance;
        AutoMeasure = l.AutoMeasureTolerance;
        DriftCheck = l.DriftCheckTolerance;
        FeatureFit = l.FeatureFitTolerance;
        FormAndPosition = l.FormAndPositionTolerance;
        
        var t2 = SetToleranceDeviation.CreateSymmetric(1);
        GeneralTolerances = GeneralTolerance.Data.GeneralTolerances.CreateUsingDefaults( l.CriteriaToleranceLength, t2, l.FormFitTol);
    }
    
    
    public IGeneralTolerances GeneralTolerances { get; private set; }

    
    /// <summary>
    /// Each of these getters returns GeneralTolerances' own object, not a copy, so writing to it
    /// changes the general tolerances.
    /// </summary>
    public ToleranceDeviationSettings LinearDimensions => GeneralTolerances.LinearDimensions;
    public ToleranceDeviationSettings ExternalRadiusAndChamferHeights => GeneralTolerances.ExternalRadiusAndChamferHeights;
    public ToleranceDeviationSettings AngularDimensions => GeneralTolerances.AngularDimensions;
    public FormAndPositionToleranceSettings StraightnessAndFlatness => GeneralTolerances.StraightnessAndFlatness;
    public FormAndPositionToleranceSettings Runout => GeneralTolerances.Runout;
    public FormAndPositionToleranceSettings Symmetry => GeneralTolerances.Symmetry;
    public FormAndPositionToleranceSettings Perpendicularity => GeneralTolerances.Perpendicularity;
}
