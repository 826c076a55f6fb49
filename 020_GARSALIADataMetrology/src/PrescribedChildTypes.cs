using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// Role names for prescribed children of metrology toys, mapped to the framework's slots.
/// </summary>
public static class PrescribedChildTypes
{
    /// <summary>The coloured output of a perimeter feature: its Actual slot.</summary>
    public const PrescribedChild PFChild_Color = PrescribedChild.Actual;

    /// <summary>The geometry a feature extraction construction filters its inputs out with.</summary>
    public const PrescribedChild FEC_FilterOut = PrescribedChild.FilterGeometry;
}
