using GARSALIA.Core;

namespace GARSALIA.Instruments;

/// <summary>
/// The region of a patch scan (or scan mask): small patches around selected points, scanned as
/// areas.
/// </summary>
[Blur("PatchRegionActionParam", 0)]
public class PatchRegionActionParam : RegionActionParam
{
    public PatchRegionActionParam(string name) : base(name)
    {
    }

    public PatchRegionActionParam(PatchRegionActionParam source) : base(source)
    {
    }

    protected PatchRegionActionParam(BlurSerializer s) : base(s)
    {
    }
}
