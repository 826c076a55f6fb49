/*
 * Two-sided tolerance settings: upper and lower limits, each with an on/off flag. The active
 * values come from a general table or from the user-defined tolerance, as chosen in
 * ToleranceSettingsBase.
 */
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;

namespace GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;

[Blur("ToleranceSettings")]
public class ToleranceDeviationSettings : ToleranceSettingsBase<IToleranceDeviation, ISetToleranceDeviation>, IToleranceDeviationSettings
{
    protected ToleranceDeviationSettings(BlurSerializer s) : base(s)
    {
    }

    public ToleranceDeviationSettings(IGeneralToleranceSettings generalToleranceSettings,
        ISetToleranceDeviation userDefinedTolerance) : base(generalToleranceSettings, userDefinedTolerance)
    {
    }

    public ToleranceDeviationSettings(ToleranceSettingsBase<IToleranceDeviation, ISetToleranceDeviation> toleranceSettings) : base(toleranceSettings)
    {
    }

    /// <summary>
    /// Copies all four values into the existing user-defined object instead of replacing it.
    /// </summary>
    public override void SetUserDefined(ISetToleranceDeviation toleranceFromUser)
    {
        UserDefinedTolerance.Upper =  toleranceFromUser.Upper;
        UserDefinedTolerance.Lower = toleranceFromUser.Lower;
        UserDefinedTolerance.UseUpper = toleranceFromUser.UseUpper;
        UserDefinedTolerance.UseLower = toleranceFromUser.UseLower;
    }


    protected override IToleranceDeviation CreateTolerance(IGeneralToleranceSettings settingsLength)
    {
        return (IToleranceDeviation)settingsLength.GetTolerance();
    }
    
    
    /// <summary>
    /// Getters read the active tolerance, while setters always write the user-defined one. So while
    /// the settings are nominally defined, a set value is stored but not seen until the
    /// user-defined tolerance becomes active.
    /// </summary>
    public bool UseUpper
    {
        get => ActiveTolerance.UseUpper;
        set => UserDefinedTolerance.UseUpper = value;
    }

    public double Lower
    {
        get => ActiveTolerance.Lower;
        set => UserDefinedTolerance.Lower = value;
    }

    public bool UseLower
    {
        get => ActiveTolerance.UseLower;
        set => UserDefinedTolerance.UseLower = value;
    }
}
