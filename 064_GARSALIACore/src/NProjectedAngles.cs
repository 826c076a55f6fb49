namespace GARSALIA.Core
{
    /// <summary>
    /// The angles of a direction projected onto the three coordinate planes: rX in the YZ plane from +Y,
    /// rY in the ZX plane from +Z, rZ in the XY plane from +X.
    /// </summary>
    public class NProjectedAngles : NAngleVector
    {
        public NProjectedAngles() { }

        public NProjectedAngles(NVector3 direction, bool inRadians)
        {
            double f = inRadians ? 1 : 180 / System.Math.PI;
            rX = System.Math.Atan2(direction.z, direction.y) * f;
            rY = System.Math.Atan2(direction.x, direction.z) * f;
            rZ = System.Math.Atan2(direction.y, direction.x) * f;
        }
    }
}
