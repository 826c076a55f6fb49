/*
 * Converts between Cartesian vectors and spherical coordinates in degrees, with theta measured
 * around Z from +X and phi measured down from +Z.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// Spherical coordinates in degrees: theta = azimuth in the XY plane from +X, phi = angle from +Z.
    /// </summary>
    public class NVectorSpheric
    {
        public double r;
        public double theta;
        public double phi;

        public NVectorSpheric() { }

        public NVectorSpheric(double r, double theta, double phi)
        {
            this.r = r;
            this.theta = theta;
            this.phi = phi;
        }

        public NVectorSpheric(NVector3 v)
        {
            r = v.Length();
            theta = System.Math.Atan2(v.y, v.x) * 180 / System.Math.PI;
            // Clamp stops rounding from pushing z / r just past ±1, where Acos would return NaN,
            // and keeps phi in 0..180; for example (0, 0, -3) gives r 3, theta 0, phi 180, and the
            // zero vector gets phi 0 with no division.
            phi = r > 0 ? System.Math.Acos(System.Math.Clamp(v.z / r, -1, 1)) * 180 / System.Math.PI : 0;
        }

        public NVector3 GetCartesian()
        {
            double t = theta * System.Math.PI / 180, p = phi * System.Math.PI / 180;
            return new NVector3(r * System.Math.Sin(p) * System.Math.Cos(t), r * System.Math.Sin(p) * System.Math.Sin(t), r * System.Math.Cos(p));
        }

        public NVector3 AsVector() => GetCartesian();

        public override string ToString() => $"r {r}, theta {theta}, phi {phi}";
    }
}
