namespace UI.BusinessLogic.Displays;

/// <summary>
/// Settings children the UI keeps on a toy, cast to PrescribedChild; numbered well past the
/// engine's own values so they never collide.
/// </summary>
public enum SingleDimensionSettingsPrescribedChild
{
    MakeOffsetCopies = 10000
}
