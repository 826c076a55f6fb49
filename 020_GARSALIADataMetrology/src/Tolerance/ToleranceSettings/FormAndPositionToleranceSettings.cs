/*
 * Form and position settings that hold only an upper limit. The limit comes either from a general
 * tolerance table or from a user-defined value, as chosen in ToleranceSettingsBase.
 */
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;

namespace GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;


[Blur("FormAndPositionToleranceSettings")]
public class FormAndPositionToleranceSettings : ToleranceSettingsBase<IHighTolerance, ISetHighTolerance>, IFormAndPositionToleranceSettings
{
    protected FormAndPositionToleranceSettings(BlurSerializer s) : base(s)
    {
    }

    public FormAndPositionToleranceSettings(IGeneralToleranceSettings generalToleranceSettings,
        ISetHighTolerance userDefinedTolerance) : base(generalToleranceSettings, userDefinedTolerance)
    {
    }

    public FormAndPositionToleranceSettings(ToleranceSettingsBase<IHighTolerance, ISetHighTolerance> toleranceSettings) : base(toleranceSettings)
    {
    }
    
    /// <summary>
    /// Copies only Upper, because a high tolerance has no lower side. The user-defined object is
    /// kept, so references to it stay valid.
    /// </summary>
    public override void SetUserDefined(ISetHighTolerance toleranceFromUser)
    {
        UserDefinedTolerance.Upper =  toleranceFromUser.Upper;
    }
    

    /// <summary>
    /// Used when the settings are nominally defined: the limit is looked up from the general
    /// settings at each read.
    /// </summary>
    protected override IHighTolerance CreateTolerance(IGeneralToleranceSettings settingsLength)
    {
        return settingsLength.GetTolerance();
    }
}
