using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Builds spheres from points. Each method returns false, with a reason, when there is no sphere.
    /// </summary>
    public static class SphereFactory
    {
        private const double Tolerance = 1e-12;

        /// <summary>Sphere through four points; fails when they lie in one plane.</summary>
        public static bool MakeSphere(NVector3 p1, NVector3 p2, NVector3 p3, NVector3 p4, ref Sphere sphere, ref string msg)
        {
            NVector3 a = p2 - p1, b = p3 - p1, c = p4 - p1;
            double det = a.Dot(b.Cross(c));
            if (!(Math.Abs(det) > Tolerance * a.Length() * b.Length() * c.Length()))
            {
                msg = "Points lie in one plane";
                return false;
            }
            NVector3 offset = (b.Cross(c) * a.LengthSquared() + c.Cross(a) * b.LengthSquared() + a.Cross(b) * c.LengthSquared()) / (2 * det);
            sphere = new Sphere(p1 + offset, offset.Length());
            return true;
        }
    }
}
