using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Configuration;

/// <summary>
/// Clipping planes that old files kept for each cloud (one plane as a, b, c, d); read when such a
/// file loads.
/// </summary>
public class ClippingPlaneSet
{
    public List<NVector4> Planes = new();
}
