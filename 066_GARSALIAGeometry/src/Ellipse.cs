using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Ellipse centred on the frame origin in the frame XY plane; <see cref="MajorAxis"/> (along X) and
    /// <see cref="MinorAxis"/> (along Y) are semi-axes.
    /// </summary>
    [Blur("Ellipse")]
    public class Ellipse : GeometryBase, IDirection, IPlanar, IPointReducible, IInwardNormal, ISimulateMeasurements
    {
        public Ellipse()
        {
        }

        public Ellipse(Ellipse other)
        {
            Set(other);
        }

        protected Ellipse(BlurSerializer s) : base(s)
        {
            MajorAxis = s.ReadDouble();
            MinorAxis = s.ReadDouble();
            InwardPositiveNormals = s.ReadBool();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(MajorAxis);
            s.Write(MinorAxis);
            s.Write(InwardPositiveNormals);
        }

        /// <summary>Semi-major axis, along frame X.</summary>
        public double MajorAxis { get; set; }

        /// <summary>Semi-minor axis, along frame Y.</summary>
        public double MinorAxis { get; set; }

        /// <summary>Projection normals point to the centre instead of away from it.</summary>
        public bool InwardPositiveNormals { get; set; }

        public override OffsetHandling OffsetCompensationMethod => OffsetHandling.Radial;

        public void Set(Ellipse other)
        {
            Frame = new NTransform(other.Frame);
            MajorAxis = other.MajorAxis;
            MinorAxis = other.MinorAxis;
            InwardPositiveNormals = other.InwardPositiveNormals;
        }

        public bool ValidateGeometry() => MajorAxis > 0 && MinorAxis > 0 && MinorAxis <= MajorAxis && GetOrigin().IsValid() && GetAxis().IsValid();

        public NVector3 GetReduciblePoint() => GetOrigin();

        public NVector3 GetDirection() => GetAxis();

        public void ReverseDirection() => FlipZAxisWhilePreservingXAxis();

        public Plane GetPlane() => new Plane(Frame);

        public void ReverseNormalDirection() => FlipZAxisWhilePreservingXAxis();

        /// <summary>Nearest point on the ellipse (in its plane) and the outline normal.</summary>
        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst = null)
        {
            NVector3 q = ToLocal(measuredPt);
            double a = MajorAxis, b = MinorAxis, px = Math.Abs(q.x), py = Math.Abs(q.y);
            double tx = Math.Sqrt(0.5), ty = tx;
            // Iterates the evolute construction, which converges in a few steps for any point.
            for (int i = 0; i < 4; i++)
            {
                double x = a * tx, y = b * ty;
                double ex = (a * a - b * b) * tx * tx * tx / a, ey = (b * b - a * a) * ty * ty * ty / b;
                double rx = x - ex, ry = y - ey, qx = px - ex, qy = py - ey;
                double r = Math.Sqrt(rx * rx + ry * ry), qq = Math.Sqrt(qx * qx + qy * qy);
                if (qq == 0)
                    break;
                tx = Math.Clamp((qx * r / qq + ex) / a, 0, 1);
                ty = Math.Clamp((qy * r / qq + ey) / b, 0, 1);
                double t = Math.Sqrt(tx * tx + ty * ty);
                tx /= t;
                ty /= t;
            }
            var p = new NVector3(Math.CopySign(a * tx, q.x), Math.CopySign(b * ty, q.y), 0);
            NVector3 n = DirToWorld(new NVector3(p.x / (a * a), p.y / (b * b), 0).Normalize());
            return MakeResult(ToWorld(p), InwardPositiveNormals ? n.Negate() : n);
        }

        public override void ScaleLength(double s)
        {
            MajorAxis *= s;
            MinorAxis *= s;
        }

        public override void ScaleAngle(double s)
        {
        }

        public override double? GetSize() => 2 * MajorAxis;

        protected override double[] GetSizeValues() => new[] { MajorAxis, MinorAxis };

        /// <summary>
        /// Simulated probe points about every <paramref name="spacing"/> along the ellipse, with random noise, moved
        /// off the outline by the radial offset (and the planar offset along the normal), and their probing directions.
        /// </summary>
        public (List<NVector3>, List<NVector3>) SimulateMeasurements(double spacing, double noiseMagnitude = 0, double planarOffset = 0, double radialOffset = 0)
        {
            double a = MajorAxis, b = MinorAxis;
            int count = StepsFor(Math.PI * (3 * (a + b) - Math.Sqrt((3 * a + b) * (a + 3 * b))), spacing, 3);
            var onEllipse = Enumerable.Range(0, count).Select(i => ToWorld(new NVector3(a * Math.Cos(2 * Math.PI * i / count), b * Math.Sin(2 * Math.PI * i / count), 0)));
            return SimulateAt(onEllipse, noiseMagnitude, radialOffset, GetAxis() * planarOffset);
        }

        public override void SetWithRandomData()
        {
            base.SetWithRandomData();
            MinorAxis = Rand(0.5, 3);
            MajorAxis = MinorAxis + Rand(0.1, 3);
        }
    }
}
