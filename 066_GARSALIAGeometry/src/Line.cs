using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Line segment: starts at the frame origin and runs <see cref="Length"/> along the frame Z axis.
    /// </summary>
    [Blur("Line")]
    public class Line : GeometryBase, IDirection, IRay, ILength, INominalValueProvider, ISimulateMeasurements
    {
        private OffsetHandling _offsetHandling = OffsetHandling.Adjusted;

        public Line()
        {
        }

        public Line(NVector3 start, NVector3 end)
        {
            SetFromEndpoints(start, end);
        }

        public Line(Ray ray)
        {
            Set(ray);
        }

        public Line(Line other)
        {
            Frame = new NTransform(other.Frame);
            Length = other.Length;
            _offsetHandling = other._offsetHandling;
        }

        protected Line(BlurSerializer s) : base(s)
        {
            Length = s.ReadDouble();
            _offsetHandling = (OffsetHandling)s.ReadInt();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Length);
            s.Write((int)_offsetHandling);
        }

        public double Length { get; set; }

        public override OffsetHandling OffsetCompensationMethod => _offsetHandling;

        public void SetOffsetCompensationMethod(OffsetHandling method) => _offsetHandling = method;

        public override void ScaleLength(double s) => Length *= s;

        public override void ScaleAngle(double s)
        {
        }

        public override double? GetSize() => Length;

        /// <summary>The length, for general tolerance look-up.</summary>
        public double? GetNominalValue() => Length;

        protected override double[] GetSizeValues() => new[] { Length };

        public NVector3 GetDirection() => GetAxis();

        /// <summary>Swaps the ends.</summary>
        public void ReverseDirection()
        {
            GetEndPoints(out NVector3 a, out NVector3 b);
            SetFromEndpoints(b, a);
        }

        /// <summary>Same as <see cref="ReverseDirection"/>.</summary>
        public void Reverse() => ReverseDirection();

        public Ray GetRay() => new Ray(GetOrigin(), GetAxis(), Length);

        public void Set(Ray ray)
        {
            Frame.SetOriginAndZAxis(ray.startPoint, ray.normal.Normalize());
            if (ray.Length is double len && len > 0)
                Length = len;
        }

        public void SetFromEndpoints(NVector3 start, NVector3 end)
        {
            NVector3 d = end - start;
            Length = d.Length();
            Frame.SetOriginAndZAxis(start, Length > 0 ? d / Length : GetAxis());
        }

        public void GetEndPoints(out NVector3 ptA, out NVector3 ptB)
        {
            ptA = GetOrigin();
            ptB = ptA + GetAxis() * Length;
        }

        public NVector3 GetMidPoint() => GetOrigin() + GetAxis() * (Length / 2);

        /// <summary>Distance of the projection of <paramref name="pt"/> along the line from its start.</summary>
        public double GetParameter(NVector3 pt) => (pt - GetOrigin()).Dot(GetAxis());

        /// <summary>Nearest point on the unbounded line.</summary>
        public NVector3 ProjectPointToLine(NVector3 pt) => GetOrigin() + GetAxis() * GetParameter(pt);

        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst = null)
        {
            return ResultAt(measuredPt, GetParameter(measuredPt));
        }

        /// <summary>Nearest point on the segment, ends included.</summary>
        public NVector3 ProjectPointBoundedSnapToEnds(NVector3 pt)
        {
            return GetOrigin() + GetAxis() * Math.Clamp(GetParameter(pt), 0, Length);
        }

        /// <summary>Only points that project inside the segment.</summary>
        public override PointAndNormal ProjectPointBounded(NVector3 measuredPt)
        {
            double t = GetParameter(measuredPt);
            return t < 0 || t > Length ? null : ResultAt(measuredPt, t);
        }

        private PointAndNormal ResultAt(NVector3 pt, double t)
        {
            NVector3 p = GetOrigin() + GetAxis() * t;
            NVector3 n = pt - p;
            return MakeResult(p, n.Length() > 0 ? n.Normalize() : Frame.GetXAxis());
        }

        /// <summary>
        /// Moves the ends to the extreme projections of the points; with <paramref name="trim"/> the ends may also move inward.
        /// </summary>
        public void AdjustEndsToMatchExtrema(IEnumerable<NVector3> points, bool trim)
        {
            List<double> ts = points.Select(GetParameter).ToList();
            if (ts.Count == 0)
                return;
            double t0 = trim ? ts.Min() : Math.Min(0, ts.Min());
            double t1 = trim ? ts.Max() : Math.Max(Length, ts.Max());
            NVector3 o = GetOrigin(), z = GetAxis();
            Frame.SetTranslation(o + z * t0);
            Length = t1 - t0;
        }

        /// <summary>
        /// Splits <paramref name="other"/> by this segment (taken along it): the part before this, the part
        /// overlapping this and the part after it; a part that is empty is null.
        /// </summary>
        public void GetSegments(Line other, out Line before, out Line through, out Line after)
        {
            GetEndPoints(out NVector3 a, out NVector3 b);
            double ta = other.GetParameter(a), tb = other.GetParameter(b);
            double t0 = Math.Min(ta, tb), t1 = Math.Max(ta, tb), len = other.Length;
            Line Part(double s, double e) => e > s ? new Line(other.GetOrigin() + other.GetAxis() * s, other.GetOrigin() + other.GetAxis() * e) : null;
            before = Part(0, Math.Min(t0, len));
            through = Part(Math.Max(t0, 0), Math.Min(t1, len));
            after = Part(Math.Max(t1, 0), len);
        }

        /// <summary>Extends the segment along its axis over the mesh vertices.</summary>
        public override void StretchExtentsToFitMesh(NMesh mesh)
        {
            if (mesh?.Vertices != null && mesh.Vertices.Any())
                AdjustEndsToMatchExtrema(mesh.Vertices, true);
        }

        /// <summary>
        /// Simulated probe points about every <paramref name="spacing"/> from end to end, with random noise, moved off
        /// the line by the offset along its projection normal, and their probing directions.
        /// </summary>
        public (List<NVector3>, List<NVector3>) SimulateMeasurements(double spacing, double noiseMagnitude = 0, double planarOffset = 0, double radialOffset = 0)
        {
            int steps = StepsFor(Length, spacing, 1);
            return SimulateAt(Enumerable.Range(0, steps + 1).Select(i => GetOrigin() + GetAxis() * (i * Length / steps)), noiseMagnitude,
                GetSimulationOffset(planarOffset, radialOffset));
        }

        public override void SetWithRandomData()
        {
            base.SetWithRandomData();
            Length = Rand(0.5, 10);
        }
    }
}
