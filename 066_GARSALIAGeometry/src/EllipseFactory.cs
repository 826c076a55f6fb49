using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Builds ellipses from intersections of geometry. Each method returns false, with a reason, when there is no ellipse.
    /// </summary>
    public static class EllipseFactory
    {
        /// <summary>Ellipse where the plane cuts the cylinder: centred at the axis crossing, major axis along the axis tilt.</summary>
        public static bool MakeEllipse(Cylinder cylinder, Plane plane, out Ellipse ellipse, out string msg)
        {
            ellipse = null;
            NVector3 axis = cylinder.GetAxis().Normalize(), normal = plane.GetAxis().Normalize();
            double cos = Math.Abs(axis.Dot(normal));
            var line = new Line(cylinder.GetOrigin(), cylinder.GetOrigin() + axis);
            NVector3 center = NVector3.Invalid;
            msg = "Plane is parallel to the cylinder";
            if (cos < 1e-9 || !PointFactory.TryToMakePoint(line, plane, out center, out msg, out _))
                return false;
            // The major axis is the cylinder axis projected into the plane; a square cut gives a circle with any clock.
            NVector3 major = (axis - normal * axis.Dot(normal));
            var frame = major.Length() < 1e-9 ? new NTransform(center, normal) : new NTransform(center, normal, major.Normalize());
            ellipse = new Ellipse { Frame = frame, MajorAxis = cylinder.Radius / cos, MinorAxis = cylinder.Radius };
            return true;
        }
    }
}
