using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Displays;

/// <summary>
/// Children the UI asks a toy for, cast to PrescribedChild: each has the value of the slot it stands for.
/// </summary>
public enum SingleDimensionSettingsPrescribedChild
{
    /// <summary>A cross-section analysis's section (cut) planes, where offset copies and new cut planes go.</summary>
    MakeOffsetCopies = PrescribedChild.Planes
}
