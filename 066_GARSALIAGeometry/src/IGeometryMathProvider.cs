using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Projections onto geometry types that need a math library. Outputs are Invalid when false is returned.
    /// </summary>
    public interface IGeometryMathProvider
    {
        bool ProjectPointToEllipse(Ellipse ellipse, NVector3 ptIn, UnitsProfile unitsProfile, out NVector3 projPt, out NVector3 projNormal);

        bool ProjectPointToSlot(Slot slot, NVector3 ptIn, UnitsProfile unitsProfile, out NVector3 projPt, out NVector3 projNormal);

        bool ProjectPointToCone(Cone cone, NVector3 ptIn, UnitsProfile unitsProfile, out NVector3 projPt, out NVector3 projNormal);

        bool ProjectPointToTorus(Torus torus, NVector3 ptIn, UnitsProfile unitsProfile, out NVector3 projPt, out NVector3 projNormal);
    }
}
