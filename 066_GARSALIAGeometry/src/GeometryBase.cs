using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Base of all geometry: a frame (origin and axes; Z is the axis or normal) plus the sizes of the derived shape.
    /// </summary>
    public abstract class GeometryBase : IBlurSerializable, IProjectionTarget
    {
        private NTransform _frame = new NTransform();

        protected GeometryBase()
        {
        }

        /// <summary>Deserialization constructor; reads what <see cref="Serialize"/> wrote.</summary>
        protected GeometryBase(BlurSerializer s)
        {
            _frame = (NTransform)s.ReadObject() ?? new NTransform();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(_frame);
        }

        /// <summary>Placement of the geometry: origin and axes in world.</summary>
        public NTransform Frame
        {
            get { return _frame; }
            set { _frame = value ?? new NTransform(); }
        }

        /// <summary>Same as <see cref="Frame"/>.</summary>
        public NTransform Transform
        {
            get { return Frame; }
            set { Frame = value; }
        }

        public NVector3 GetOrigin() => Frame.GetTranslation();

        public NVector3 GetAxis() => Frame.GetZAxis();

        public void FlipZAxisWhilePreservingXAxis() => Frame.FlipZAxisWhilePreservingXAxis();

        /// <summary>Scales the intrinsic lengths (radius, length ...), not the position.</summary>
        public abstract void ScaleLength(double s);

        /// <summary>Scales the intrinsic angles.</summary>
        public abstract void ScaleAngle(double s);

        /// <summary>Scales position and lengths, e.g. for a change of length units.</summary>
        public void Scale(double s)
        {
            Frame.SetTranslation(GetOrigin() * s);
            ScaleLength(s);
        }

        /// <summary>Scales position and lengths by the length factor and the angles by the angle factor.</summary>
        public void Scale(double sLength, double sAngle)
        {
            Scale(sLength);
            ScaleAngle(sAngle);
        }

        public abstract OffsetHandling OffsetCompensationMethod { get; }

        /// <summary>Projects onto the (unbounded) geometry; null when there is no projection.</summary>
        public virtual PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst = null)
        {
            return null;
        }

        public virtual IList<PointAndNormal> ProjectPoints(List<NVector3> measuredPts, List<NVector3f> measuredDirsPartToInst = null, CancellationToken cancelToken = default)
        {
            var res = new PointAndNormal[measuredPts.Count];
            Parallel.For(0, measuredPts.Count, new ParallelOptions { CancellationToken = cancelToken },
                i => res[i] = ProjectPoint(measuredPts[i], measuredDirsPartToInst != null && i < measuredDirsPartToInst.Count ? measuredDirsPartToInst[i] : null));
            return res;
        }

        /// <summary>Closest projection within the bounds of the geometry; plain projection for unbounded geometry.</summary>
        public virtual PointAndNormal ProjectPointBounded(NVector3 measuredPt)
        {
            return ProjectPoint(measuredPt);
        }

        /// <summary>
        /// Projects the point and gives its distance along the surface normal, less the offset.
        /// </summary>
        public bool ProjectPointToPrimitiveAndGetSignedDistance(NVector3 pt, double offset, out double signedDistance, bool useBounds = false)
        {
            signedDistance = 0;
            PointAndNormal pn = useBounds ? ProjectPointBounded(pt) : ProjectPoint(pt);
            if (pn == null || !pn.point.IsValid())
                return false;
            NVector3 d = pt - pn.point;
            signedDistance = (pn.normal.IsValid() ? d.Dot(pn.normal.Normalize()) : d.Length()) - offset;
            return true;
        }

        /// <summary>Characteristic size (length or diameter), or null when it has none.</summary>
        public virtual double? GetSize() => null;

        /// <summary>Intrinsic size values (radius, length ...) compared by equality and scoring.</summary>
        protected virtual double[] GetSizeValues() => Array.Empty<double>();

        /// <summary>Points on the geometry to seed extraction.</summary>
        public virtual List<NVector3> GetRepresentativePoints() => new List<NVector3> { GetOrigin() };

        /// <summary>Extends a bounded geometry to the extent of the mesh; unbounded or closed geometry is left as is.</summary>
        public virtual void StretchExtentsToFitMesh(NMesh mesh)
        {
        }

        public virtual bool IsEqualWithinTolerance(GeometryBase geom, double linearTolerance = 1e-14, double angleToleranceDeg = 1e-14, bool treatOppositeDirectionAsEqual = false)
        {
            if (ReferenceEquals(this, geom))
                return true;
            if (geom == null || geom.GetType() != GetType())
                return false;
            if (GetOrigin().Distance(geom.GetOrigin()) > linearTolerance)
                return false;
            double dot = Math.Clamp(GetAxis().Normalize().Dot(geom.GetAxis().Normalize()), -1, 1);
            if (treatOppositeDirectionAsEqual)
                dot = Math.Abs(dot);
            if (Math.Acos(dot) * 180 / Math.PI > angleToleranceDeg)
                return false;
            double[] a = GetSizeValues(), b = geom.GetSizeValues();
            return a.Length == b.Length && !a.Where((v, i) => Math.Abs(v - b[i]) > linearTolerance).Any();
        }

        /// <summary>Merges with an equal geometry; true when the two are equal.</summary>
        public virtual bool Merge(GeometryBase other, double linearEqualityTolerance, double angleEqualityTolerance)
        {
            return IsEqualWithinTolerance(other, linearEqualityTolerance, angleEqualityTolerance);
        }

        /// <summary>True when both are the same kind of feature at the same place, within the length tolerance.</summary>
        public bool IsSameCADFeature(GeometryBase other, double lengthTolerance, ref string reason)
        {
            if (other == null || other.GetType() != GetType())
            {
                reason = "type differs";
                return false;
            }
            if (!IsEqualWithinTolerance(other, lengthTolerance, 0.1, true))
            {
                reason = "position, direction or size differs";
                return false;
            }
            reason = "same type, position, direction and size";
            return true;
        }

        /// <summary>How far this is from the other geometry: origin distance, axis deviation and size differences; MaxValue for another type.</summary>
        public double GetDifferenceScore(GeometryBase other)
        {
            if (other == null || other.GetType() != GetType())
                return double.MaxValue;
            double[] a = GetSizeValues(), b = other.GetSizeValues();
            double score = GetOrigin().Distance(other.GetOrigin()) + Math.Max(0, 1 - Math.Abs(GetAxis().Normalize().Dot(other.GetAxis().Normalize())));
            for (int i = 0; i < Math.Min(a.Length, b.Length); i++)
                score += Math.Abs(a[i] - b[i]);
            return score;
        }

        public override string ToString()
        {
            return $"{GetType().Name} origin ({GetOrigin()}) axis ({GetAxis()})";
        }

        /// <summary>Maps a world point into the frame.</summary>
        protected NVector3 ToLocal(NVector3 p) => !Frame * p;

        /// <summary>Maps a local point to world.</summary>
        protected NVector3 ToWorld(NVector3 p) => Frame * p;

        /// <summary>Maps a local direction to world.</summary>
        protected NVector3 DirToWorld(NVector3 v) => Frame.MultiplyRot(v);

        protected static PointAndNormal MakeResult(NVector3 point, NVector3 normal) => new PointAndNormal(point, normal);

        /// <summary>Number of steps of about <paramref name="spacing"/> over <paramref name="extent"/>, at least <paramref name="min"/>.</summary>
        protected static int StepsFor(double extent, double spacing, int min) =>
            spacing > 0 && extent / spacing < int.MaxValue ? Math.Max(min, (int)Math.Ceiling(extent / spacing)) : min;

        /// <summary>
        /// The offset the projection takes back off a simulated point: the radial one where the feature compensates
        /// radially and no planar one is given, none where it does not compensate, else the planar one.
        /// </summary>
        protected double GetSimulationOffset(double planarOffset, double radialOffset) => OffsetCompensationMethod switch
        {
            OffsetHandling.Radial when planarOffset == 0 => radialOffset,
            OffsetHandling.None or OffsetHandling.NotApplicable or OffsetHandling.Ignore or OffsetHandling.IgnoreCompensation
                or OffsetHandling.ProjectOnly => 0,
            _ => planarOffset
        };

        /// <summary>
        /// Simulated probe points on the feature at the given points: each is moved off the feature along its
        /// projection normal by <paramref name="offset"/> and random noise (up to <paramref name="noiseMagnitude"/>
        /// either way), then by <paramref name="shift"/>; the probing directions point into the feature.
        /// </summary>
        protected (List<NVector3>, List<NVector3>) SimulateAt(IEnumerable<NVector3> pointsOnFeature, double noiseMagnitude, double offset, NVector3 shift = default)
        {
            var pts = new List<NVector3>();
            var dirs = new List<NVector3>();
            foreach (NVector3 p in pointsOnFeature)
            {
                PointAndNormal pn = ProjectPoint(p);
                if (pn == null)
                    continue;
                NVector3 outward = pn.normal.Normalize();
                double noise = noiseMagnitude * (2 * Random.Shared.NextDouble() - 1);
                pts.Add(pn.point + outward * (offset + noise) + shift);
                dirs.Add(outward.Negate());
            }
            return (pts, dirs);
        }

        /// <summary>Random value in [min, max) for test data.</summary>
        protected static double Rand(double min, double max) => min + Random.Shared.NextDouble() * (max - min);

        /// <summary>Fills the geometry with random test data; derived types add random sizes.</summary>
        public virtual void SetWithRandomData()
        {
            Frame = new NTransform(new NVector3(Rand(-10, 10), Rand(-10, 10), Rand(-10, 10)),
                new NVector3(Rand(-1, 1), Rand(-1, 1), Rand(-1, 1) + 2).Normalize());
        }
    }
}
