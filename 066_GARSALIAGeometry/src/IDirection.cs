using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Something with a direction (axis or normal).
    /// </summary>
    public interface IDirection
    {
        NVector3 GetDirection();

        void ReverseDirection();
    }
}
