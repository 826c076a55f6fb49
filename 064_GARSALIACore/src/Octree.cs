/*
 * Stores a point cloud with optional per-point attributes and answers spatial queries through a
 * grid of cubic cells. _points is the master list, and each attribute list is either null (absent)
 * or exactly as long as _points. AddRange is the one path that appends; it pads newly created or
 * unsupplied attributes so alignment holds. _buckets maps a cell key to the indices of the points
 * inside that cell, and each query first prunes whole cells, then tests single points.
 * RemoveIndices, deserialization and any other renumbering must finish with RebuildBuckets,
 * because bucket contents are plain indices into _points.
 */
using GARSALIA.Core.Octrees;

namespace GARSALIA.Core
{
    /// <summary>
    /// Point store with per-point attributes (directions, errors, intensities, qualities, boundary
    /// flags) and a spatial index: points are bucketed into cubic leaf cells of edge
    /// <see cref="VoxelSize"/>, and the region queries visit only the cells they can touch.
    /// Attribute lists exist once any added data carried them; points added without them are padded
    /// (invalid direction, NaN error, 0 intensity/quality) so every list stays aligned with the points.
    /// Invalid points are skipped on input.
    /// </summary>
    [Blur("Octree", 0)]
    public class Octree : IBlurSerializable
    {
        /// <summary>
        /// The flags that Metadata derives from the stored lists instead of taking from _metadata.
        /// </summary>
        private const CloudMetadata DataFlags = CloudMetadata.HasDirections | CloudMetadata.HasErrors |
            CloudMetadata.HasIntensities | CloudMetadata.HasQualities | CloudMetadata.HasBoundays;

        /// <summary>
        /// A point's position in this list is its index everywhere else: in the attribute lists,
        /// _boundaries and _buckets.
        /// </summary>
        protected List<NVector3> _points = new List<NVector3>();
        /// <summary>
        /// Null means the cloud carries no directions; the list appears on the first batch that
        /// supplies them.
        /// </summary>
        protected List<NVector3f> _directions;
        protected List<double> _errors;
        protected List<byte> _intensities;
        protected List<byte> _qualities;
        /// <summary>
        /// Indices of points flagged as boundary; the other attributes are stored per point
        /// instead.
        /// </summary>
        protected HashSet<int> _boundaries = new HashSet<int>();
        /// <summary>
        /// Key = floor(coordinate / VoxelSize) on each axis; each list holds indices in ascending
        /// order, since indices are appended in increasing order and rebuilds walk the points in
        /// order.
        /// </summary>
        protected Dictionary<(long X, long Y, long Z), List<int>> _buckets = new Dictionary<(long X, long Y, long Z), List<int>>();
        /// <summary>
        /// Raw flags from SetMetadata; the data flags in it are only reported while the store is
        /// empty.
        /// </summary>
        private CloudMetadata _metadata;

        public Octree(double voxelSize)
        {
            // A zero or negative size would break GetKey's division, so it is replaced by 1.0.
            VoxelSize = voxelSize > 0 ? voxelSize : 1.0;
        }

        /// <summary>Deep copy.</summary>
        public Octree(Octree other)
        {
            VoxelSize = other.VoxelSize;
            _metadata = other._metadata;
            _points = other._points.ToList();
            _directions = other._directions?.ToList();
            _errors = other._errors?.ToList();
            _intensities = other._intensities?.ToList();
            _qualities = other._qualities?.ToList();
            _boundaries = new HashSet<int>(other._boundaries);
            // Each bucket list is copied too, so adding points to either tree later leaves the
            // other untouched.
            _buckets = other._buckets.ToDictionary(b => b.Key, b => b.Value.ToList());
        }

        protected Octree(BlurSerializer s)
        {
            // Fields are read in Serialize's order; each optional list is preceded by the presence
            // flag Serialize writes.
            VoxelSize = s.ReadDouble();
            _metadata = s.Read<CloudMetadata>();
            _points = s.ReadList<NVector3>();
            // Directions are stored as double vectors and converted back to float on read.
            _directions = s.ReadBool() ? s.ReadList<NVector3>().Select(d => d.ToNVector3f()).ToList() : null;
            _errors = s.ReadBool() ? s.ReadList<double>() : null;
            _intensities = s.ReadBool() ? s.ReadList<byte>() : null;
            _qualities = s.ReadBool() ? s.ReadList<byte>() : null;
            _boundaries = s.ReadHashSet<int>();
            // Buckets are not stored; they are recomputed from the points.
            RebuildBuckets();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(VoxelSize);
            s.Write(_metadata);
            s.Write(_points);
            // The presence flag lets the reader restore null, meaning an absent attribute,
            // distinctly from a present list.
            s.Write(_directions != null);
            if (_directions != null)
                s.Write(_directions.Select(d => d.ToNVector3()).ToList());
            s.Write(_errors != null);
            if (_errors != null)
                s.Write(_errors);
            s.Write(_intensities != null);
            if (_intensities != null)
                s.Write(_intensities);
            s.Write(_qualities != null);
            if (_qualities != null)
                s.Write(_qualities);
            s.Write(_boundaries);
        }

        /// <summary>Edge length of the leaf cells.</summary>
        public double VoxelSize { get; protected set; }

        public int PointCount => _points.Count;

        /// <summary>
        /// The flags set by <see cref="SetMetadata"/>; once there are points, the data flags
        /// (directions, errors, intensities, qualities, boundaries) follow the stored data.
        /// </summary>
        public CloudMetadata Metadata
        {
            get
            {
                // With no points the flags are returned as set, so a caller can announce the data
                // it will send (AddChunk checks HasDirections) before any data arrives.
                if (_points.Count == 0)
                    return _metadata;
                // Data flags are cleared and then set from the lists: if _metadata says
                // HasDirections but no directions were ever added, the flag is dropped once points
                // exist.
                var m = _metadata & ~DataFlags;
                if (_directions != null) m |= CloudMetadata.HasDirections;
                if (_errors != null) m |= CloudMetadata.HasErrors;
                if (_intensities != null) m |= CloudMetadata.HasIntensities;
                if (_qualities != null) m |= CloudMetadata.HasQualities;
                if (_boundaries.Count > 0) m |= CloudMetadata.HasBoundays;
                return m;
            }
        }

        /// <summary>
        /// Stored as given; Metadata only passes the data flags through while the store is empty.
        /// </summary>
        public void SetMetadata(CloudMetadata metadata) => _metadata = metadata;

        #region Adding and removing

        public virtual void AddData(CloudData data)
        {
            // A null point list gives a count of 0, so no points are added.
            var p = data.Points;
            var d = data.Directions;
            var e = data.Errors;
            var n = data.Intensities;
            var q = data.Qualities;
            // Each present attribute becomes an index accessor, and an absent one becomes null,
            // which is how AddRange tells them apart.
            AddRange(p?.Count ?? 0, i => p[i], d == null ? null : i => d[i], e == null ? null : i => e[i],
                n == null ? null : i => n[i], q == null ? null : i => q[i], data.Boundaries);
        }

        /// <summary>
        /// Adds count points; empty attribute memories mean "not present". Boundary indices are
        /// positions within this batch.
        /// </summary>
        public virtual void AddData(int count, Memory<NVector3> points, Memory<NVector3f> directions, Memory<double> errors,
            HashSet<int> boundaryIndices, Memory<byte> intensities, Memory<byte> qualities)
        {
            // The memories are copied to arrays the accessors can index; count, not the array
            // lengths, decides how many entries are read.
            var p = points.ToArray();
            var d = directions.IsEmpty ? null : directions.ToArray();
            var e = errors.IsEmpty ? null : errors.ToArray();
            var n = intensities.IsEmpty ? null : intensities.ToArray();
            var q = qualities.IsEmpty ? null : qualities.ToArray();
            AddRange(count, i => p[i], d == null ? null : i => d[i], e == null ? null : i => e[i],
                n == null ? null : i => n[i], q == null ? null : i => q[i], boundaryIndices);
        }

        /// <summary>
        /// Adds the first count points of a scan chunk. With singleDirection every point takes
        /// directions[0]. Boundary indices are positions within the chunk.
        /// </summary>
        public virtual void AddChunk(int count, IList<NVector3> points, bool singleDirection, IList<NVector3f> directions,
            IList<byte> intensities, IList<byte> qualities, ICollection<int> boundaries)
        {
            // The metadata set before the chunks says whether the cloud keeps directions; a caller
            // whose chunks carry none still hands over its unfilled direction buffer.
            if (!_metadata.HasFlag(CloudMetadata.HasDirections))
                directions = null;
            // With singleDirection the accessor ignores its index, so every point in the chunk
            // gets directions[0].
            AddRange(count, i => points[i], directions == null ? null : singleDirection ? _ => directions[0] : i => directions[i], null,
                intensities == null ? null : i => intensities[i], qualities == null ? null : i => qualities[i], boundaries);
        }

        protected void AddRange(int count, Func<int, NVector3> point, Func<int, NVector3f> direction, Func<int, double> error,
            Func<int, byte> intensity, Func<int, byte> quality, ICollection<int> boundaries)
        {
            // The current point count is both the first new index and the padding length for any
            // attribute list created below.
            int start = _points.Count;
            // ??= creates a list only if it is still absent, padded with one Invalid entry per
            // existing point: after 100 points without directions, a batch with directions first
            // gets a list of 100 Invalid entries.
            if (direction != null) _directions ??= Enumerable.Repeat(NVector3f.Invalid, start).ToList();
            if (error != null) _errors ??= Enumerable.Repeat(double.NaN, start).ToList();
            if (intensity != null) _intensities ??= Enumerable.Repeat((byte)0, start).ToList();
            if (quality != null) _qualities ??= Enumerable.Repeat((byte)0, start).ToList();
            for (int i = 0; i < count; i++)
            {
                var p = point(i);
                // Invalid points are skipped, but i keeps counting batch positions, so attributes
                // and boundary positions still match their own point while stored indices close
                // up: if batch point 1 is invalid, batch point 2 is stored at start + 1.
                if (!p.IsValid())
                    continue;
                int index = _points.Count;
                _points.Add(p);
                // Lists that already exist but that this batch does not supply get filler values,
                // so every list stays as long as _points.
                _directions?.Add(direction == null ? NVector3f.Invalid : direction(i));
                _errors?.Add(error == null ? double.NaN : error(i));
                _intensities?.Add(intensity == null ? (byte)0 : intensity(i));
                _qualities?.Add(quality == null ? (byte)0 : quality(i));
                // The boundary set holds batch positions and is tested with the batch position i;
                // the stored flag uses the new global index.
                if (boundaries != null && boundaries.Contains(i))
                    _boundaries.Add(index);
                AddToBucket(index, p);
            }
        }

        /// <summary>Removes the points and returns their data; the remaining points are renumbered.</summary>
        public virtual CloudData RemoveIndices(ICollection<int> indices)
        {
            // A mask rather than the collection itself, so duplicate and out-of-range indices are
            // ignored and the removed points come out in ascending order.
            var remove = new bool[_points.Count];
            foreach (int i in indices)
            {
                if (i >= 0 && i < remove.Length)
                    remove[i] = true;
            }
            var gone = Enumerable.Range(0, remove.Length).Where(i => remove[i]).ToList();
            // Boundary flags of removed points are renumbered to positions within the returned
            // batch, the same convention AddRange reads.
            var removedBoundaries = new HashSet<int>(Enumerable.Range(0, gone.Count).Where(k => _boundaries.Contains(gone[k])));
            var removed = new CloudData(Pick(_points, gone), Pick(_directions, gone), Pick(_errors, gone), removedBoundaries,
                Pick(_intensities, gone), Pick(_qualities, gone));

            var kept = Enumerable.Range(0, remove.Length).Where(i => !remove[i]).ToList();
            // Kept boundary indices are renumbered to their new positions: with old indices 0, 2
            // and 5 kept and 5 a boundary, the new boundary index is 2.
            _boundaries = new HashSet<int>(Enumerable.Range(0, kept.Count).Where(k => _boundaries.Contains(kept[k])));
            // Every list is rebuilt through the same kept order, so the lists stay aligned.
            _points = Pick(_points, kept);
            _directions = Pick(_directions, kept);
            _errors = Pick(_errors, kept);
            _intensities = Pick(_intensities, kept);
            _qualities = Pick(_qualities, kept);
            // Indices have shifted, so the old buckets would point at wrong or missing points.
            RebuildBuckets();
            return removed;
        }

        /// <summary>Clears the boundary flag of the given points; the points stay.</summary>
        public void RemoveBoundaries(IEnumerable<int> indices) => _boundaries.ExceptWith(indices);

        public virtual void Clear()
        {
            _points = new List<NVector3>();
            // Attribute lists go back to null, so the next batch again decides which attributes
            // exist; _metadata and VoxelSize are kept.
            _directions = null;
            _errors = null;
            _intensities = null;
            _qualities = null;
            _boundaries = new HashSet<int>();
            _buckets.Clear();
        }

        /// <summary>Releases the spare capacity left after receiving data.</summary>
        public virtual void ClearBuffers()
        {
            // Only capacity is released; contents and buckets are unchanged.
            _points.TrimExcess();
            _directions?.TrimExcess();
            _errors?.TrimExcess();
            _intensities?.TrimExcess();
            _qualities?.TrimExcess();
        }

        #endregion

        #region Spatial index

        /// <summary>
        /// Floor rather than a cast, so negative coordinates go to the cell below: with size 1, x =
        /// -0.2 gives -1; a cast would give 0 and merge two cells.
        /// </summary>
        protected (long X, long Y, long Z) GetKey(in NVector3 p) =>
            ((long)Math.Floor(p.x / VoxelSize), (long)Math.Floor(p.y / VoxelSize), (long)Math.Floor(p.z / VoxelSize));

        protected void AddToBucket(int index, in NVector3 p)
        {
            var key = GetKey(p);
            if (!_buckets.TryGetValue(key, out var bucket))
                _buckets[key] = bucket = new List<int>();
            // A new point is appended to the end of its cell's list.
            bucket.Add(index);
        }

        protected void RebuildBuckets()
        {
            // A fresh dictionary, so no bucket can keep indices from before a renumbering.
            _buckets = new Dictionary<(long X, long Y, long Z), List<int>>();
            for (int i = 0; i < _points.Count; i++)
                AddToBucket(i, _points[i]);
        }

        /// <summary>The occupied leaf cells and the indices of the points in each.</summary>
        public Dictionary<(long X, long Y, long Z), List<int>> GetBuckets() => _buckets;

        /// <summary>
        /// Key (-1, 0, 2) with size 2 gives centre (-1, 1, 5).
        /// </summary>
        public NVector3 GetCenterOfBucket((long X, long Y, long Z) key) =>
            new NVector3((key.X + 0.5) * VoxelSize, (key.Y + 0.5) * VoxelSize, (key.Z + 0.5) * VoxelSize);

        /// <summary>
        /// Visits the cells overlapping the box [min, max]: by key when the box spans fewer cells
        /// than are occupied, otherwise by scanning the occupied cells.
        /// </summary>
        protected IEnumerable<List<int>> GetBucketsInRange(NVector3 min, NVector3 max)
        {
            var lo = GetKey(min);
            var hi = GetKey(max);
            // The cell count is computed as a double so a huge box cannot overflow a long product.
            double span = (double)(hi.X - lo.X + 1) * (hi.Y - lo.Y + 1) * (hi.Z - lo.Z + 1);
            // Picks the cheaper walk: a 3×3×3 box with 100 occupied cells probes 27 keys, while a
            // box spanning a million cells scans the 100 occupied ones.
            if (span <= _buckets.Count)
            {
                for (long x = lo.X; x <= hi.X; x++)
                    for (long y = lo.Y; y <= hi.Y; y++)
                        for (long z = lo.Z; z <= hi.Z; z++)
                            if (_buckets.TryGetValue((x, y, z), out var bucket))
                                yield return bucket;
                yield break;
            }
            foreach (var b in _buckets)
            {
                // The keys of a cell's corners give an inclusive cell range on each axis, so every
                // cell touching the box is visited.
                if (b.Key.X >= lo.X && b.Key.X <= hi.X && b.Key.Y >= lo.Y && b.Key.Y <= hi.Y && b.Key.Z >= lo.Z && b.Key.Z <= hi.Z)
                    yield return b.Value;
            }
        }

        /// <summary>
        /// Range of n·p + w over a cell: the value at its centre plus/minus the half-extent.
        /// </summary>
        private (double Center, double Extent) PlaneRangeOverCell((long X, long Y, long Z) key, NVector4 plane)
        {
            var n = plane.GetVec3Component;
            double center = n.Dot(GetCenterOfBucket(key)) + plane.w;
            // Over a cube of half-size h, n·(p − centre) reaches at most h(|nx| + |ny| + |nz|):
            // normal (1, 0, 0), size 2, centre x = 1 and w = -0.5 give the range 0.5 ± 1, so the
            // cell straddles the plane.
            return (center, 0.5 * VoxelSize * (Math.Abs(n.x) + Math.Abs(n.y) + Math.Abs(n.z)));
        }

        /// <summary>Indices whose points are within radius of center, ascending.</summary>
        public List<int> GetIndicesInRadius(NVector3 center, double radius)
        {
            // The cell walk uses the cube that encloses the sphere; the squared-distance test then
            // trims the corners without a square root.
            var r = new NVector3(radius);
            double r2 = radius * radius;
            var result = GetBucketsInRange(center - r, center + r).SelectMany(b => b)
                .Where(i => _points[i].SquaredDistance(center) <= r2).ToList();
            // Bucket visiting order is not index order, so the result is sorted here.
            result.Sort();
            return result;
        }

        /// <summary>Indices whose points lie in the box, ascending.</summary>
        public List<int> GetIndicesInBoundingBox(BoundingBox box)
        {
            // Cells on the box edge overhang it, so each point is still tested.
            var result = GetBucketsInRange(box.min, box.max).SelectMany(b => b).Where(i => box.IsPointInBox(_points[i])).ToList();
            result.Sort();
            return result;
        }

        /// <summary>Indices of points strictly above every plane (n·p + w &gt; 0).</summary>
        public T GetIndicesAbovePlanes<T>(IList<NVector4> planes) where T : ICollection<int>, new()
        {
            var result = new T();
            foreach (var bucket in _buckets)
            {
                // all stays true only if every plane keeps the whole cell strictly positive; none
                // turns true if any plane has the whole cell at or below zero. With an empty plane
                // list every point is returned.
                bool all = true, none = false;
                foreach (var plane in planes)
                {
                    var (c, e) = PlaneRangeOverCell(bucket.Key, plane);
                    all &= c - e > 0;
                    none |= c + e <= 0;
                }
                // One plane already rejects the entire cell, so its points are not tested.
                if (none)
                    continue;
                foreach (int i in bucket.Value)
                {
                    // Cells fully above every plane take all their points without per-point tests;
                    // only straddling cells test each point. The order follows the dictionary and
                    // is not sorted.
                    if (all || planes.All(pl => pl.GetVec3Component.Dot(_points[i]) + pl.w > 0))
                        result.Add(i);
                }
            }
            return result;
        }

        /// <summary>Indices of points on or below at least one plane: the complement of <see cref="GetIndicesAbovePlanes{T}"/>.</summary>
        public HashSet<int> GetIndicesBelowPlanes(IList<NVector4> planes)
        {
            var above = GetIndicesAbovePlanes<HashSet<int>>(planes);
            // Every index not in the above set, so the two results together cover every point
            // exactly once.
            return new HashSet<int>(Enumerable.Range(0, _points.Count).Where(i => !above.Contains(i)));
        }

        /// <summary>Indices of points within distance of the plane (unit normal, w), ascending.</summary>
        public List<int> GetIndicesWithinDistanceOfPlane(NVector4 plane, double distance)
        {
            var result = new List<int>();
            var n = plane.GetVec3Component;
            foreach (var bucket in _buckets)
            {
                var (c, e) = PlaneRangeOverCell(bucket.Key, plane);
                // The smallest |n·p + w| in the cell is |c| − e; for example, with centre value 3,
                // extent 0.5 and distance 2 the cell cannot hold a match and is skipped.
                if (Math.Abs(c) - e > distance)
                    continue;
                result.AddRange(bucket.Value.Where(i => Math.Abs(n.Dot(_points[i]) + plane.w) <= distance));
            }
            result.Sort();
            return result;
        }

        /// <summary>Indices of points within radius of the ray's infinite line.</summary>
        public T GetIndicesWithinCylinder<T>(Ray ray, double radius) where T : ICollection<int>, new()
        {
            var result = new T();
            var start = ray.startPoint;
            var dir = ray.normal.Normalize();
            // Any point in a cell lies within half the cell diagonal (√3/2 × size) of its centre,
            // so cells whose centre is farther from the line than radius plus that can hold no
            // match.
            double cellReach = radius + VoxelSize * Math.Sqrt(3) / 2;
            double DistanceSquared(NVector3 p)
            {
                var d = p - start;
                double t = d.Dot(dir);
                // Squared distance to the line by Pythagoras, |d|² − (d·dir)², which needs dir to
                // be unit length, so the direction is normalized above; points behind the start
                // also count.
                return d.LengthSquared() - t * t;
            }
            // Cells are taken in key order and points in ascending index within each cell, so the
            // result is grouped by cell rather than sorted overall.
            foreach (var bucket in _buckets.Where(b => DistanceSquared(GetCenterOfBucket(b.Key)) <= cellReach * cellReach).OrderBy(b => b.Key))
            {
                foreach (int i in bucket.Value.Where(i => DistanceSquared(_points[i]) <= radius * radius))
                    result.Add(i);
            }
            return result;
        }

        /// <summary>Of the given indices, the one whose point comes first along the ray; -1 for none.</summary>
        public int GetClosestIndexToStartOfRay(Ray ray, IReadOnlyCollection<int> indices)
        {
            var dir = ray.normal.Normalize();
            int best = -1;
            double bestT = double.MaxValue;
            foreach (int i in indices)
            {
                // t is the signed position along the ray and is negative behind the start; the
                // smallest t wins, so a point behind the start beats every point ahead of it. No
                // indices give -1.
                double t = (_points[i] - ray.startPoint).Dot(dir);
                if (t < bestT)
                {
                    bestT = t;
                    best = i;
                }
            }
            return best;
        }

        /// <summary>Indices of the stored points equal to the given ones; points not found are skipped.</summary>
        public List<int> GetIndicesFromPoints(IList<NVector3> points)
        {
            var result = new List<int>();
            foreach (var p in points)
            {
                // Only the cell the query point maps to is searched, so a stored point is found
                // only when it is equal under NVector3's == operator.
                if (p.IsValid() && _buckets.TryGetValue(GetKey(p), out var bucket))
                {
                    // Bucket lists are ascending, so among duplicate points the lowest index is
                    // returned; -1 is the default when nothing matches.
                    int found = bucket.FirstOrDefault(i => _points[i] == p, -1);
                    if (found >= 0)
                        result.Add(found);
                }
            }
            return result;
        }

        public BoundingBox GetBoundingBox()
        {
            var min = new NVector3(double.MaxValue);
            var max = new NVector3(double.MinValue);
            // With no points the loop never runs, and the box keeps its starting values.
            foreach (var p in _points)
            {
                min = new NVector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new NVector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return new BoundingBox(min, max);
        }

        #endregion

        #region Access

        /// <summary>
        /// Follows the order of indices and keeps duplicates; an absent attribute gives null.
        /// </summary>
        private static List<T> Pick<T>(List<T> source, IEnumerable<int> indices) => source == null ? null : indices.Select(i => source[i]).ToList();

        /// <summary>
        /// A copy from index to the end; an absent attribute gives null.
        /// </summary>
        private static List<T> From<T>(List<T> source, int index) => source?.GetRange(index, Math.Max(0, source.Count - index));

        /// <summary>
        /// A copy of [index, end) wrapped as Memory; an absent attribute gives Memory.Empty.
        /// Callers pass the point count as end.
        /// </summary>
        private static Memory<T> Slice<T>(List<T> source, int index, int end) =>
            source == null ? Memory<T>.Empty : source.GetRange(index, Math.Max(0, end - index)).ToArray();

        /// <summary>
        /// The live list: changes made through it do not update the buckets.
        /// </summary>
        public List<NVector3> GetAllPointsAsReference() => _points;
        public List<NVector3> GetAllPointsAsCopy() => _points.ToList();
        public List<NVector3> GetPointsForIndices(IEnumerable<int> indices) => Pick(_points, indices);
        public List<NVector3> GetPointsStartingFromIndex(int index) => From(_points, index);
        public Memory<NVector3> GetPointSliceStartingFromIndex(int index) => Slice(_points, index, _points.Count);
        public NVector3 GetPointAtIndex(int index) => _points[index];

        public List<NVector3f> GetAllDirectionsAsReference() => _directions;
        public List<NVector3f> GetAllDirectionsAsCopy() => _directions?.ToList();
        public List<NVector3f> GetDirectionsForIndices(IEnumerable<int> indices) => Pick(_directions, indices);
        public List<NVector3f> GetDirectionsStartingFromIndex(int index) => From(_directions, index);
        public Memory<NVector3f> GetDirectionSliceStartingFromIndex(int index) => Slice(_directions, index, _points.Count);
        /// <summary>
        /// Invalid when the cloud has no directions, so callers need no null check.
        /// </summary>
        public NVector3f GetDirectionAtIndex(int index) => _directions == null ? NVector3f.Invalid : _directions[index];

        /// <summary>Normalized mean of the valid directions; invalid when there are none.</summary>
        public NVector3f GetAverageDirection()
        {
            // Invalid directions, such as the filler AddRange writes, are left out of the mean.
            var valid = _directions?.Where(d => d.IsValid()).ToList();
            if (valid == null || valid.Count == 0)
                return NVector3f.Invalid;
            var sum = valid.Aggregate(NVector3.Zero, (acc, d) => acc + d.ToNVector3());
            // Directions that cancel to zero give Invalid rather than a normalized zero vector.
            return sum.IsZero() ? NVector3f.Invalid : sum.Normalize().ToNVector3f();
        }

        public List<double> GetAllErrorsAsReference() => _errors;
        public List<double> GetAllErrorsAsCopy() => _errors?.ToList();
        public List<double> GetErrorsForIndices(IEnumerable<int> indices) => Pick(_errors, indices);
        public List<double> GetErrorsStartingFromIndex(int index) => From(_errors, index);
        public Memory<double> GetErrorSliceStartingFromIndex(int index) => Slice(_errors, index, _points.Count);
        public Memory<double> GetErrorSliceInRange(int startIndex, int endIndex) => Slice(_errors, startIndex, endIndex);
        /// <summary>
        /// NaN when the cloud has no errors, the same filler AddRange writes for missing ones.
        /// </summary>
        public double GetErrorAtIndex(int index) => _errors == null ? double.NaN : _errors[index];

        public List<byte> GetAllIntensitiesAsReference() => _intensities;
        public List<byte> GetAllIntensitiesAsCopy() => _intensities?.ToList();
        public List<byte> GetIntensitiesForIndices(IEnumerable<int> indices) => Pick(_intensities, indices);
        public List<byte> GetIntensitiesStartingFromIndex(int index) => From(_intensities, index);
        public Memory<byte> GetIntensitySliceStartingFromIndex(int index) => Slice(_intensities, index, _points.Count);

        public List<byte> GetAllQualitiesAsReference() => _qualities;
        public List<byte> GetAllQualitiesAsCopy() => _qualities?.ToList();
        public List<byte> GetQualitiesForIndices(IEnumerable<int> indices) => Pick(_qualities, indices);
        public List<byte> GetQualitiesStartingFromIndex(int index) => From(_qualities, index);
        public Memory<byte> GetQualitySliceStartingFromIndex(int index) => Slice(_qualities, index, _points.Count);

        public HashSet<int> GetAllBoundaryIndicesAsReference() => _boundaries;
        public HashSet<int> GetAllBoundaryIndicesAsCopy() => new HashSet<int>(_boundaries);
        /// <summary>
        /// Boundary points come out in ascending index order, while the set itself has no order.
        /// </summary>
        public List<NVector3> GetAllBoundaryPointsAsCopy() => Pick(_points, _boundaries.OrderBy(i => i));

        #endregion
    }
}
