using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Plane limited by one or more boundary polygons, each held as XY points in the plane frame (Z = 0).
    /// </summary>
    [Blur("BoundedPlane")]
    public class BoundedPlane : Plane, ISimulateMeasurements
    {
        public BoundedPlane()
        {
        }

        public BoundedPlane(Plane plane) : base(plane)
        {
            if (plane is BoundedPlane bp)
                BoundingXYSetsInPlaneFrame = bp.BoundingXYSetsInPlaneFrame?.Select(set => new List<NVector3>(set)).ToList();
        }

        public BoundedPlane(BoundedPlane other) : this((Plane)other)
        {
        }

        protected BoundedPlane(BlurSerializer s) : base(s)
        {
            BoundingXYSetsInPlaneFrame = s.ReadNestedList<NVector3>();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(BoundingXYSetsInPlaneFrame);
        }

        /// <summary>Boundary polygons in the plane frame; null or empty when unbounded.</summary>
        public List<List<NVector3>> BoundingXYSetsInPlaneFrame { get; set; }

        /// <summary>Bounds the plane by a rectangle of the given half widths along frame X and Y.</summary>
        public void SetBoundingPoints(double halfX, double halfY)
        {
            BoundingXYSetsInPlaneFrame = new List<List<NVector3>>
            {
                new List<NVector3> { new NVector3(-halfX, -halfY, 0), new NVector3(halfX, -halfY, 0), new NVector3(halfX, halfY, 0), new NVector3(-halfX, halfY, 0) }
            };
        }

        /// <summary>Bounds the plane by world points (projected into the plane); their convex hull when <paramref name="convexHull"/> is set.</summary>
        public void SetBoundingPoints(IEnumerable<NVector3> worldPoints, bool convexHull = false)
        {
            List<NVector3> local = worldPoints.Select(p => ToLocal(p).ZeroZComponent()).ToList();
            BoundingXYSetsInPlaneFrame = new List<List<NVector3>> { convexHull ? ConvexHull(local) : local };
        }

        /// <summary>Adds the convex hull of points given in the plane frame as another boundary polygon.</summary>
        public void AppendBoundingPoints(IEnumerable<NVector3> pointsInPlaneFrame)
        {
            (BoundingXYSetsInPlaneFrame ??= new List<List<NVector3>>()).Add(ConvexHull(pointsInPlaneFrame.Select(p => p.ZeroZComponent()).ToList()));
        }

        /// <summary>Unit normal and plane constant in the local coordinates of <paramref name="frame"/>.</summary>
        public void GetCoefficientsInFrame(NTransform frame, ref NVector3 unitNormal, ref double d)
        {
            GetCoefficientsInFrame(frame, out unitNormal, out d);
        }

        public List<NVector3> GetBoundingPointsInWorld()
        {
            return BoundingXYSetsInPlaneFrame?.SelectMany(set => set).Select(ToWorld).ToList() ?? new List<NVector3>();
        }

        /// <summary>Moves the origin to the centre of the boundary points; the boundary stays where it is in world.</summary>
        public void CenterPlaneWithinBoundingPoints()
        {
            List<NVector3> all = BoundingXYSetsInPlaneFrame?.SelectMany(set => set).ToList();
            if (all == null || all.Count == 0)
                return;
            NVector3 c = new NVector3((all.Min(p => p.x) + all.Max(p => p.x)) / 2, (all.Min(p => p.y) + all.Max(p => p.y)) / 2, 0);
            Frame.SetTranslation(ToWorld(c));
            BoundingXYSetsInPlaneFrame = BoundingXYSetsInPlaneFrame.Select(set => set.Select(p => p - c).ToList()).ToList();
        }

        /// <summary>Projection onto the plane, or null when it falls outside every boundary polygon.</summary>
        public override PointAndNormal ProjectPointBounded(NVector3 measuredPt)
        {
            if (BoundingXYSetsInPlaneFrame == null || BoundingXYSetsInPlaneFrame.Count == 0)
                return ProjectPoint(measuredPt);
            NVector3 q = ToLocal(measuredPt);
            return BoundingXYSetsInPlaneFrame.Any(set => IsInPolygon(set, q)) ? ProjectPoint(measuredPt) : null;
        }

        /// <summary>Size of the boundary (its diagonal), or null when unbounded.</summary>
        public override double? GetSize()
        {
            List<NVector3> all = BoundingXYSetsInPlaneFrame?.SelectMany(set => set).ToList();
            if (all == null || all.Count == 0)
                return null;
            return new NVector3(all.Max(p => p.x) - all.Min(p => p.x), all.Max(p => p.y) - all.Min(p => p.y), 0).Length();
        }

        public override void ScaleLength(double s)
        {
            BoundingXYSetsInPlaneFrame = BoundingXYSetsInPlaneFrame?.Select(set => set.Select(p => p * s).ToList()).ToList();
        }

        /// <summary>Bounds the plane by the convex hull of the mesh vertices.</summary>
        public override void StretchExtentsToFitMesh(NMesh mesh)
        {
            if (mesh?.Vertices != null && mesh.Vertices.Any())
                SetBoundingPoints(mesh.Vertices, true);
        }

        /// <summary>
        /// Simulated probe points on a grid of about <paramref name="spacing"/> inside the boundary polygons, with
        /// random noise, moved off the plane by the planar offset, and their probing directions; none when unbounded.
        /// </summary>
        public (List<NVector3>, List<NVector3>) SimulateMeasurements(double spacing, double noiseMagnitude = 0, double planarOffset = 0, double radialOffset = 0)
        {
            var onPlane = new List<NVector3>();
            foreach (List<NVector3> set in BoundingXYSetsInPlaneFrame ?? new List<List<NVector3>>())
            {
                if (set.Count < 3)
                    continue;
                double x0 = set.Min(p => p.x), y0 = set.Min(p => p.y), w = set.Max(p => p.x) - x0, h = set.Max(p => p.y) - y0;
                int nx = StepsFor(w, spacing, 1), ny = StepsFor(h, spacing, 1);
                for (int i = 0; i < nx; i++)
                    for (int j = 0; j < ny; j++)
                    {
                        var q = new NVector3(x0 + (i + 0.5) * w / nx, y0 + (j + 0.5) * h / ny, 0);
                        if (IsInPolygon(set, q))
                            onPlane.Add(ToWorld(q));
                    }
            }
            return SimulateAt(onPlane, noiseMagnitude, GetSimulationOffset(planarOffset, radialOffset));
        }

        public override void SetWithRandomData()
        {
            base.SetWithRandomData();
            SetBoundingPoints(Rand(0.5, 5), Rand(0.5, 5));
        }

        private static bool IsInPolygon(List<NVector3> poly, NVector3 q)
        {
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
            {
                if ((poly[i].y > q.y) != (poly[j].y > q.y) &&
                    q.x < (poly[j].x - poly[i].x) * (q.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>Convex hull of XY points, anticlockwise (monotone chain).</summary>
        private static List<NVector3> ConvexHull(List<NVector3> pts)
        {
            var sorted = pts.OrderBy(p => p.x).ThenBy(p => p.y).ToList();
            if (sorted.Count < 3)
                return sorted;
            var hull = new List<NVector3>();
            static double Cross(NVector3 o, NVector3 a, NVector3 b) => (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                foreach (NVector3 p in sorted)
                {
                    while (hull.Count >= start + 2 && Cross(hull[^2], hull[^1], p) <= 0)
                        hull.RemoveAt(hull.Count - 1);
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
                sorted.Reverse();
            }
            return hull;
        }
    }
}
