using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Something that can be reduced to a single representative point.
    /// </summary>
    public interface IPointReducible
    {
        NVector3 GetReduciblePoint();
    }
}
