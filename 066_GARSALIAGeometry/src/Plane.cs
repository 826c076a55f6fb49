using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Unbounded plane through the frame origin with the frame Z axis as normal.
    /// Coefficients are (n, d) with n·p + d = 0 for points p on the plane (d = -n·origin), as in <see cref="NVector4"/>.
    /// </summary>
    [Blur("Plane")]
    public class Plane : GeometryBase, IPlanar, IDirection, ISurfaceGeometry
    {
        public Plane()
        {
        }

        public Plane(NTransform frame)
        {
            Frame = new NTransform(frame);
        }

        public Plane(Plane other)
        {
            Frame = new NTransform(other.Frame);
        }

        protected Plane(BlurSerializer s) : base(s)
        {
        }

        /// <summary>Unit normal (frame Z).</summary>
        public NVector3 normal => GetAxis();

        public override OffsetHandling OffsetCompensationMethod => OffsetHandling.Planar;

        public override void ScaleLength(double s)
        {
        }

        public override void ScaleAngle(double s)
        {
        }

        public NVector3 GetDirection() => GetAxis();

        public void ReverseDirection() => FlipZAxisWhilePreservingXAxis();

        public Plane GetPlane() => this;

        public void ReverseNormalDirection() => FlipZAxisWhilePreservingXAxis();

        public NVector3 ProjectPointToPlane(NVector3 pt)
        {
            NVector3 n = GetAxis();
            return pt - n * (pt - GetOrigin()).Dot(n);
        }

        /// <summary>Signed distance of the point from the plane along its normal.</summary>
        public double EvaluatePoint(NVector3 pt) => (pt - GetOrigin()).Dot(GetAxis().Normalize());

        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst = null)
        {
            return MakeResult(ProjectPointToPlane(measuredPt), GetAxis());
        }

        /// <summary>Unit normal and plane constant in world.</summary>
        public void GetCoefficients(out NVector3 unitNormal, out double d)
        {
            unitNormal = GetAxis().Normalize();
            d = -unitNormal.Dot(GetOrigin());
        }

        /// <summary>Unit normal and plane constant, in <paramref name="frame"/> when one is given, else in world.</summary>
        public void GetCoefficients(ref NVector3 unitNormal, ref double d, NTransform frame = null)
        {
            if (frame == null)
                GetCoefficients(out unitNormal, out d);
            else
                GetCoefficientsInFrame(frame, out unitNormal, out d);
        }

        /// <summary>Unit normal and plane constant in the local coordinates of <paramref name="frame"/>.</summary>
        public void GetCoefficientsInFrame(NTransform frame, out NVector3 unitNormal, out double d)
        {
            GetCoefficients(out NVector3 n, out double dw);
            MapCoefficients(n, dw, frame, out unitNormal, out d);
        }

        /// <summary>Sets the plane from a normal and constant (n·p + d = 0); the origin becomes the point nearest the world origin.</summary>
        public void SetFromCoefficients(NVector3 normalIn, double d = 0)
        {
            NVector3 n = normalIn.Normalize();
            Frame.SetOriginAndZAxis(n * -d, n);
        }

        /// <summary>True when the point is on the negative side of the plane (n·p + w &lt; 0).</summary>
        public static bool IsPointBelow(NVector3 pt, NVector4 coefficients)
        {
            return coefficients.x * pt.x + coefficients.y * pt.y + coefficients.z * pt.z + coefficients.w < 0;
        }

        /// <summary>Maps world plane coefficients into the local coordinates of <paramref name="frame"/>; null stays null.</summary>
        public static List<NVector4> MapCoefficientsToFrame(List<NVector4> coefficients, NTransform frame)
        {
            return coefficients?.Select(c =>
            {
                MapCoefficients(new NVector3(c.x, c.y, c.z), c.w, frame, out NVector3 n, out double d);
                return new NVector4(n, d);
            }).ToList();
        }

        private static void MapCoefficients(NVector3 n, double d, NTransform frame, out NVector3 nLocal, out double dLocal)
        {
            // p = R q + t, so n·(R q + t) + d = 0 gives (R^T n)·q + (d + n·t) = 0.
            NTransform inv = !frame;
            nLocal = inv.MultiplyRot(n).Normalize();
            dLocal = d + n.Dot(frame.GetTranslation());
        }

        public override bool IsEqualWithinTolerance(GeometryBase geom, double linearTolerance = 1e-14, double angleToleranceDeg = 1e-14, bool treatOppositeDirectionAsEqual = false)
        {
            if (geom is not Plane p || geom.GetType() != GetType())
                return false;
            double dot = Math.Clamp(GetAxis().Normalize().Dot(p.GetAxis().Normalize()), -1, 1);
            if (treatOppositeDirectionAsEqual)
                dot = Math.Abs(dot);
            return Math.Acos(dot) * 180 / Math.PI <= angleToleranceDeg && p.ProjectPointToPlane(GetOrigin()).Distance(GetOrigin()) <= linearTolerance;
        }
    }
}
