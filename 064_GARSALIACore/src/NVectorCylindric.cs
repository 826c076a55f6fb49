/*
 * Converts between Cartesian vectors and cylindrical coordinates about the Z axis, with theta kept
 * in degrees in both directions.
 */
namespace GARSALIA.Core
{
    /// <summary>Cylindrical coordinates about Z: radius r, theta in degrees from +X in the XY plane, height z.</summary>
    public class NVectorCylindric
    {
        public double r;
        public double theta;
        public double z;

        public NVectorCylindric() { }

        public NVectorCylindric(double r, double theta, double z)
        {
            this.r = r;
            this.theta = theta;
            this.z = z;
        }

        public NVectorCylindric(NVectorCylindric other) : this(other.r, other.theta, other.z) { }

        public NVectorCylindric(NVector3 v)
        {
            SetCartesian(v);
        }

        public void SetCartesian(NVector3 v)
        {
            r = System.Math.Sqrt(v.x * v.x + v.y * v.y);
            // Atan2 covers every quadrant and gives theta in -180..180, so (0, 2, 5) becomes r 2,
            // theta 90, z 5; a point with x and y both zero gets r 0 and theta 0.
            theta = System.Math.Atan2(v.y, v.x) * 180 / System.Math.PI;
            z = v.z;
        }

        public NVector3 GetCartesian()
        {
            // Degrees are turned back into radians before Cos and Sin, so SetCartesian followed by
            // GetCartesian returns the input up to rounding.
            double t = theta * System.Math.PI / 180;
            return new NVector3(r * System.Math.Cos(t), r * System.Math.Sin(t), z);
        }

        public override string ToString() => $"r {r}, theta {theta}, z {z}";
    }
}
