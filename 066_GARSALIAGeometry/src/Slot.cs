using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Closed slot centred on the frame origin in the frame XY plane: <see cref="Length"/> along X, <see cref="Width"/> along Y,
    /// round ends or square corners.
    /// </summary>
    [Blur("Slot")]
    public class Slot : GeometryBase, IDirection, IPointReducible, IPlanar, ILength, IInwardNormal, ISimulateMeasurements
    {
        /// <summary>Shape of the slot ends.</summary>
        public enum TypeOfSlot
        {
            Round,
            Square,
            Gap,
            Step,
            Invalid
        }

        public Slot()
        {
        }

        public Slot(Slot other)
        {
            Set(other);
        }

        protected Slot(BlurSerializer s) : base(s)
        {
            Length = s.ReadDouble();
            Width = s.ReadDouble();
            SlotType = (TypeOfSlot)s.ReadInt();
            InwardPositiveNormals = s.ReadBool();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Length);
            s.Write(Width);
            s.Write((int)SlotType);
            s.Write(InwardPositiveNormals);
        }

        /// <summary>Overall length, end to end.</summary>
        public double Length { get; set; }

        /// <summary>Overall width.</summary>
        public double Width { get; set; }

        public TypeOfSlot SlotType { get; set; }

        /// <summary>Projection normals point into the slot instead of out of it.</summary>
        public bool InwardPositiveNormals { get; set; }

        private bool IsRound => SlotType == TypeOfSlot.Round;

        /// <summary>Half length of the straight part (between the centres of round ends).</summary>
        private double HalfSpine => IsRound ? Math.Max(0, (Length - Width) / 2) : Length / 2;

        public override OffsetHandling OffsetCompensationMethod => OffsetHandling.Radial;

        public void Set(Slot other)
        {
            Frame = new NTransform(other.Frame);
            Length = other.Length;
            Width = other.Width;
            SlotType = other.SlotType;
            InwardPositiveNormals = other.InwardPositiveNormals;
        }

        public bool ValidateGeometry() => Width > 0 && Length > 0 && (!IsRound || Length >= Width) && GetOrigin().IsValid() && GetAxis().IsValid();

        public NVector3 GetReduciblePoint() => GetOrigin();

        public NVector3 GetDirection() => GetAxis();

        public void ReverseDirection() => FlipZAxisWhilePreservingXAxis();

        public Plane GetPlane() => new Plane(Frame);

        public void ReverseNormalDirection() => FlipZAxisWhilePreservingXAxis();

        public NVector3 GetMidPoint() => GetOrigin();

        /// <summary>Ends of the straight part (the centres of round ends).</summary>
        public void GetEndPoints(out NVector3 ptA, out NVector3 ptB)
        {
            ptA = ToWorld(new NVector3(-HalfSpine, 0, 0));
            ptB = ToWorld(new NVector3(HalfSpine, 0, 0));
        }

        /// <summary>The two extreme points of the slot along its length.</summary>
        public void GetCardinalPoints(ref NVector3 ptA, ref NVector3 ptB)
        {
            ptA = ToWorld(new NVector3(-Length / 2, 0, 0));
            ptB = ToWorld(new NVector3(Length / 2, 0, 0));
        }

        /// <summary>Outline of the slot, with <paramref name="pointsPerSegment"/> points inside each side or end.</summary>
        public List<NVector3> GetBoundaryPoints(int pointsPerSegment)
        {
            int n = Math.Max(0, pointsPerSegment) + 1;
            double a = HalfSpine, h = Width / 2;
            var local = new List<NVector3>();
            for (int side = 0; side < 2; side++)
            {
                double sgn = side == 0 ? 1 : -1;
                for (int i = 0; i < n; i++)
                    local.Add(new NVector3(sgn * (-a + 2 * a * i / n), -sgn * h, 0));
                if (IsRound)
                {
                    for (int i = 0; i < n; i++)
                    {
                        double ang = -Math.PI / 2 + Math.PI * i / n;
                        local.Add(new NVector3(sgn * (a + h * Math.Cos(ang)), sgn * h * Math.Sin(ang), 0));
                    }
                }
                else
                {
                    for (int i = 0; i < n; i++)
                        local.Add(new NVector3(sgn * a, sgn * (-h + 2 * h * i / n), 0));
                }
            }
            return local.Select(ToWorld).ToList();
        }

        /// <summary>Nearest point on the slot outline, in the slot plane, with the outline normal.</summary>
        /// <summary>
        /// Simulated probe points about every <paramref name="spacing"/> along the outline, with random noise, moved
        /// off it by the radial offset (and the planar offset along the normal), and their probing directions.
        /// </summary>
        public (List<NVector3>, List<NVector3>) SimulateMeasurements(double spacing, double noiseMagnitude = 0, double planarOffset = 0, double radialOffset = 0)
        {
            return SimulateAt(GetBoundaryPoints(StepsFor(Math.Max(Length, Width), spacing, 1) - 1), noiseMagnitude, radialOffset, GetAxis() * planarOffset);
        }

        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst = null)
        {
            NVector3 q = ToLocal(measuredPt).ZeroZComponent();
            double a = HalfSpine, h = Width / 2;
            NVector3 p, n;
            if (IsRound)
            {
                NVector3 c = new NVector3(Math.Clamp(q.x, -a, a), 0, 0);
                NVector3 d = q - c;
                n = d.Length() > 0 ? d.Normalize() : new NVector3(0, q.y < 0 ? -1 : 1, 0);
                p = c + n * h;
            }
            else
            {
                bool inside = Math.Abs(q.x) <= a && Math.Abs(q.y) <= h;
                if (!inside)
                {
                    p = new NVector3(Math.Clamp(q.x, -a, a), Math.Clamp(q.y, -h, h), 0);
                    n = (q - p).Normalize();
                }
                else if (a - Math.Abs(q.x) < h - Math.Abs(q.y))
                {
                    p = new NVector3(q.x < 0 ? -a : a, q.y, 0);
                    n = new NVector3(q.x < 0 ? -1 : 1, 0, 0);
                }
                else
                {
                    p = new NVector3(q.x, q.y < 0 ? -h : h, 0);
                    n = new NVector3(0, q.y < 0 ? -1 : 1, 0);
                }
            }
            NVector3 nw = DirToWorld(n);
            return MakeResult(ToWorld(p), InwardPositiveNormals ? nw.Negate() : nw);
        }

        public override void ScaleLength(double s)
        {
            Length *= s;
            Width *= s;
        }

        public override void ScaleAngle(double s)
        {
        }

        public override double? GetSize() => Length;

        protected override double[] GetSizeValues() => new[] { Length, Width };

        public override void SetWithRandomData()
        {
            base.SetWithRandomData();
            Width = Rand(0.5, 3);
            Length = Width + Rand(0.5, 10);
        }
    }
}
