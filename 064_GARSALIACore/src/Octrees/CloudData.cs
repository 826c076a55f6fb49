namespace GARSALIA.Core.Octrees
{
    /// <summary>
    /// A batch of cloud points with optional parallel lists of directions, errors, intensities and
    /// qualities, plus the indices (into this batch) of boundary points. Lists passed in are kept
    /// by reference; other sequences are copied.
    /// </summary>
    public class CloudData
    {
        public CloudData(IEnumerable<NVector3> allpoints, IEnumerable<NVector3f> allnormals = null, IEnumerable<double> errors = null,
            HashSet<int> boundaries = null, List<byte> intensities = null, List<byte> qualities = null)
        {
            Points = allpoints as List<NVector3> ?? allpoints?.ToList() ?? new List<NVector3>();
            Directions = allnormals as List<NVector3f> ?? allnormals?.ToList();
            Errors = errors as List<double> ?? errors?.ToList();
            Boundaries = boundaries;
            Intensities = intensities;
            Qualities = qualities;
        }

        public List<NVector3> Points { get; private set; }
        public List<NVector3f> Directions { get; private set; }
        public List<double> Errors { get; }
        public HashSet<int> Boundaries { get; }
        public List<byte> Intensities { get; }
        public List<byte> Qualities { get; }

        public int PointCount => Points.Count;

        /// <summary>
        /// Maps the points (and rotates the directions) from world into the frame's local
        /// coordinates. New lists replace the old ones, so lists shared with the caller stay as they were.
        /// </summary>
        public void MapFromWorld(NTransform frame, bool parallel)
        {
            var toLocal = frame.Inverse();
            var points = new NVector3[Points.Count];
            var directions = Directions == null ? null : new NVector3f[Directions.Count];
            void Map(int i)
            {
                points[i] = toLocal.TransformPoint(Points[i]);
                if (directions != null && i < directions.Length)
                    directions[i] = toLocal.MultiplyRot(Directions[i]);
            }
            if (parallel)
                Parallel.For(0, points.Length, Map);
            else
                for (int i = 0; i < points.Length; i++)
                    Map(i);
            Points = points.ToList();
            Directions = directions?.ToList();
        }
    }
}
