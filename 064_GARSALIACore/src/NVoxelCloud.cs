/*
 * Reduces a stream of points to one averaged point and probing direction for each cube of edge
 * VoxelSize. Three parallel lists hold each voxel's mean point, mean direction and point count at
 * the same position, and _index maps a cube key to that position. Add is the single path that
 * creates or updates a voxel. Every operation that rebuilds or reorders the lists
 * (deserialization, cloning, removal) ends with Reindex, so lookups match the new positions.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// Legacy voxelized cloud: space is cut into cubes of edge <see cref="VoxelSize"/> and each
    /// occupied cube keeps one point and one probing direction, the running means of what fell into it.
    /// Voxels are indexed in the order they were first filled.
    /// </summary>
    [Blur("NVoxelCloud", 0)]
    public class NVoxelCloud : IBlurSerializable
    {
        private List<NVector3> _points = new List<NVector3>();
        private List<NPointFloat> _directions = new List<NPointFloat>();
        private List<int> _counts = new List<int>();
        /// <summary>
        /// Cube key to list position; it is not serialized and is always rebuilt from _points.
        /// </summary>
        private Dictionary<(long, long, long), int> _index = new Dictionary<(long, long, long), int>();

        public NVoxelCloud(double voxelSize)
        {
            VoxelSize = voxelSize;
        }

        protected NVoxelCloud(BlurSerializer s)
        {
            // Reads in the same order Serialize writes: size, points, directions (stored as double
            // vectors and narrowed to float here), counts.
            VoxelSize = s.ReadDouble();
            _points = s.ReadList<NVector3>();
            _directions = s.ReadList<NVector3>().Select(d => new NPointFloat((float)d.x, (float)d.y, (float)d.z)).ToList();
            _counts = s.ReadList<int>();
            // The key map is derived data, so it is recomputed instead of being read.
            Reindex();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(VoxelSize);
            s.Write(_points);
            s.Write(_directions.Select(d => new NVector3(d.x, d.y, d.z)).ToList());
            s.Write(_counts);
        }

        public double VoxelSize { get; }

        /// <summary>
        /// Floor rather than a cast, so negative coordinates fall into the cube below: with size
        /// 0.5, x = -0.1 gives key -1, not 0.
        /// </summary>
        private (long, long, long) Key(in NVector3 p) =>
            ((long)Math.Floor(p.x / VoxelSize), (long)Math.Floor(p.y / VoxelSize), (long)Math.Floor(p.z / VoxelSize));

        private void Reindex()
        {
            _index = new Dictionary<(long, long, long), int>();
            for (int i = 0; i < _points.Count; i++)
                _index[Key(_points[i])] = i;
        }

        /// <summary>True when the voxel holding the point is occupied.</summary>
        public bool IsOccupied(in NVector3 p) => _index.ContainsKey(Key(p));

        public NVoxelCloud MakeClone()
        {
            var clone = new NVoxelCloud(VoxelSize)
            {
                _points = _points.ToList(),
                _directions = _directions.ToList(),
                _counts = _counts.ToList()
            };
            // The new lists must be indexed before the clone can find any voxel.
            clone.Reindex();
            return clone;
        }

        public ulong GetVoxelCount() => (ulong)_points.Count;

        public void AddData(IEnumerable<NVector3> points, IEnumerable<NPointFloat> probingDirections)
        {
            // Directions are paired with points by position; when the list is null or shorter than
            // the points, the point gets NPointFloat.None.
            var dirs = probingDirections?.ToList();
            int i = 0;
            foreach (var p in points)
            {
                Add(p, dirs != null && i < dirs.Count ? dirs[i] : NPointFloat.None, 1);
                // The counter also advances for points that Add rejects as invalid, so later
                // points keep their own direction.
                i++;
            }
        }

        /// <summary>Merges the other cloud's voxels, weighted by how many points each one holds.</summary>
        public void AddPoints(NVoxelCloud source)
        {
            // Passing each source voxel's count as the weight makes the merge give the same means
            // as adding the underlying points one by one.
            for (int i = 0; i < source._points.Count; i++)
                Add(source._points[i], source._directions[i], source._counts[i]);
        }

        private void Add(NVector3 p, NPointFloat dir, int weight)
        {
            // Points with any NaN component are dropped and never create a voxel.
            if (!p.IsValid())
                return;
            var key = Key(p);
            if (!_index.TryGetValue(key, out int v))
            {
                // A new voxel takes the next position in all three lists, keeping them the same
                // length.
                _index[key] = _points.Count;
                _points.Add(p);
                _directions.Add(dir);
                _counts.Add(weight);
                return;
            }
            int n = _counts[v] + weight;
            // Incremental weighted mean: with a stored count of 3 at x = 0 and a new point at x =
            // 4 with weight 1, n is 4 and x moves by 4 × 1/4 to 1.
            float f = (float)weight / n;
            _points[v] += (p - _points[v]) * ((double)weight / n);
            var d = _directions[v];
            _directions[v] = new NPointFloat(d.x + (dir.x - d.x) * f, d.y + (dir.y - d.y) * f, d.z + (dir.z - d.z) * f);
            _counts[v] = n;
        }

        public void Clear()
        {
            _points.Clear();
            _directions.Clear();
            _counts.Clear();
            // The key map is emptied together with the lists so no stale position survives.
            _index.Clear();
        }

        public List<NVector3> GetAllPoints() => _points.ToList();
        public List<NPointFloat> GetAllProbingDirections() => _directions.ToList();
        /// <summary>
        /// Indices are list positions, which shift after any removal.
        /// </summary>
        public List<NVector3> GetPointsByIndex(IEnumerable<ulong> indices) => indices.Select(i => _points[(int)i]).ToList();
        public List<NPointFloat> GetDirectionsByIndex(IEnumerable<ulong> indices) => indices.Select(i => _directions[(int)i]).ToList();

        public List<(NVector3, NPointFloat)> GetPointsInBoundingBox(BoundingBox bounds) =>
            Enumerable.Range(0, _points.Count).Where(i => bounds.IsPointInBox(_points[i])).Select(i => (_points[i], _directions[i])).ToList();

        /// <summary>Normalized mean probing direction; invalid when there is none.</summary>
        public NVector3 GetAverageScanDirection()
        {
            var sum = NPointFloat.None;
            foreach (var d in _directions)
                sum.Add(d);
            var v = new NVector3(sum.x, sum.y, sum.z);
            // Each stored direction is accumulated into sum; when the total is zero (no voxels, or
            // directions that cancel), the result is NVector3.Invalid rather than a normalized
            // zero.
            return v.IsZero() ? NVector3.Invalid : v.Normalize();
        }

        public ulong RemovePoints(List<ulong> indicesToRemove)
        {
            // Duplicate indices fold into the set; indices that match no voxel remove nothing.
            var remove = new HashSet<int>(indicesToRemove.Select(i => (int)i));
            return RemoveWhere(i => remove.Contains(i));
        }

        /// <summary>Removes the voxels whose points fall in an occupied voxel of the mask.</summary>
        public ulong RemovePoints(NVoxelCloud deletionMask, NTransform cloudToDeletionMask = null)
        {
            // With a transform, each point is first carried into the mask's frame and then tested
            // against the mask's cubes, which may differ in size from these.
            return RemoveWhere(i => deletionMask.IsOccupied(cloudToDeletionMask == null ? _points[i] : cloudToDeletionMask * _points[i]));
        }

        private ulong RemoveWhere(Func<int, bool> remove)
        {
            // Surviving positions in ascending order, so the kept voxels keep their relative
            // order.
            var keep = Enumerable.Range(0, _points.Count).Where(i => !remove(i)).ToList();
            ulong removed = (ulong)(_points.Count - keep.Count);
            _points = keep.Select(i => _points[i]).ToList();
            _directions = keep.Select(i => _directions[i]).ToList();
            _counts = keep.Select(i => _counts[i]).ToList();
            // Positions have shifted, so the key map is rebuilt; the return value is how many
            // voxels were dropped.
            Reindex();
            return removed;
        }
    }
}
