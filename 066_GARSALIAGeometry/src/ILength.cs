using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Something with a length between two end points.
    /// </summary>
    public interface ILength
    {
        double Length { get; }

        NVector3 GetMidPoint();

        void GetEndPoints(out NVector3 ptA, out NVector3 ptB);
    }
}
