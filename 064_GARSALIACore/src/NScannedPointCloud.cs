/*
 * Holds a point cloud as a list of scan lines and exposes their points, probing directions and
 * values as flat lists joined in line order, so one flat index addresses the same point in each
 * list. Per-point values are controlled by a flag that makes lines without values carry a NaN list
 * sized to their points. Removal filters each line's lists with one shared set of kept indices and
 * then drops lines left empty.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// Legacy cloud made of scan lines. Point indices run over all lines in order.
    /// </summary>
    [Blur("NScannedPointCloud", 0)]
    public class NScannedPointCloud : IBlurSerializable
    {
        private bool _regionalValues;

        public NScannedPointCloud()
        {
        }

        /// <summary>
        /// Reads in the order Serialize writes: the flag, then the lines.
        /// </summary>
        protected NScannedPointCloud(BlurSerializer s)
        {
            _regionalValues = s.ReadBool();
            Lines = s.ReadObjectList<NScanLine>();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(_regionalValues);
            s.WriteObjects(Lines);
        }

        public List<NScanLine> Lines { get; private set; } = new List<NScanLine>();

        public NScannedPointCloud MakeClone() => new NScannedPointCloud
        {
            _regionalValues = _regionalValues,
            Lines = Lines.Select(l => l.MakeClone()).ToList()
        };

        public void AddScanLine(NScanLine line)
        {
            if (_regionalValues)
                line.values ??= Enumerable.Repeat(double.NaN, line.points.Count).ToList();
            Lines.Add(line);
        }

        /// <summary>Adds loose points as a line without scanner frame.</summary>
        public void AddPoints(IEnumerable<NVector3> points, IEnumerable<NPointFloat> probingDirections, IEnumerable<double> values)
        {
            // Null directions or values stay null; with the flag set, AddScanLine then fills the
            // line with NaN values.
            AddScanLine(new NScanLine { points = points.ToList(), directions = probingDirections?.ToList(), values = values?.ToList() });
        }

        public void Clear() => Lines.Clear();

        public ulong ComputePointCount() => (ulong)Lines.Sum(l => (long)l.points.Count);

        public bool HasData() => Lines.Any(l => l.points.Count > 0);

        public List<NVector3> GetAllPoints() => Lines.SelectMany(l => l.points).ToList();

        public List<NVector3> GetPointsByIndex(IEnumerable<ulong> indices)
        {
            var all = GetAllPoints();
            return indices.Select(i => all[(int)i]).ToList();
        }

        /// <summary>Per-point probing directions, or null when a line has none.</summary>
        public List<NPointFloat> GetAllDirections()
        {
            var perLine = Lines.Select(l => l.GetDirections()).ToList();
            // One line without directions makes the whole result null, because a partial list
            // would no longer line up with GetAllPoints.
            return perLine.Any(d => d == null) ? null : perLine.SelectMany(d => d).ToList();
        }

        public List<NPointFloat> GetDirectionsByIndex(IEnumerable<ulong> indices)
        {
            var all = GetAllDirections();
            return all == null ? null : indices.Select(i => all[(int)i]).ToList();
        }

        /// <summary>Normalized mean of the scanner Z axes; invalid without scanner frames.</summary>
        public NVector3 GetAverageScanFrameDirection()
        {
            // Sums the unnormalized Z axes of the lines that have a frame. A zero sum, from no
            // frames or from axes that cancel such as (0,0,1) and (0,0,-1), gives Invalid.
            var sum = Lines.Where(l => l.scannerFrame != null).Aggregate(NVector3.Zero, (acc, l) => acc + l.scannerFrame.GetZAxis());
            return sum.IsZero() ? NVector3.Invalid : sum.Normalize();
        }

        #region Regional values

        public void EnableRegionalValues()
        {
            _regionalValues = true;
            foreach (var line in Lines)
                line.values ??= Enumerable.Repeat(double.NaN, line.points.Count).ToList();
        }

        public bool CanHaveRegionalValues() => _regionalValues || Lines.Any(l => l.values != null);

        /// <summary>
        /// Lines without values add one NaN per point, which keeps the list aligned with
        /// GetAllPoints.
        /// </summary>
        public List<double> GetAllValues() =>
            CanHaveRegionalValues() ? Lines.SelectMany(l => l.values ?? Enumerable.Repeat(double.NaN, l.points.Count).ToList()).ToList() : null;

        /// <summary>Values of the points within radius of center (NaN values skipped); null without values.</summary>
        public List<double> GetRegionalValues(NVector3 center, double radius)
        {
            if (!CanHaveRegionalValues())
                return null;
            var values = GetAllValues();
            // Compares squared distance with radius squared, so a point exactly at the radius is
            // included and no square root is taken.
            return GetAllPoints().Select((p, i) => (p, i))
                .Where(t => !double.IsNaN(values[t.i]) && t.p.SquaredDistance(center) <= radius * radius)
                .Select(t => values[t.i]).ToList();
        }

        public StatisticsDouble ComputeRegionalValueStatistics() => CanHaveRegionalValues() ? new StatisticsDouble(GetAllValues()) : null;

        #endregion

        #region Removal

        public ulong RemovePoints(List<ulong> indicesToRemove)
        {
            var remove = new HashSet<ulong>(indicesToRemove);
            ulong index = 0;
            // The counter tracks the flat index because RemoveWhere calls the predicate once per
            // point, in order. With lines of 3 and 2 points and indices {1, 3}, one point goes
            // from each line and 2 is returned. Duplicate indices count once.
            return RemoveWhere(_ => remove.Contains(index++));
        }

        /// <summary>Removes the points falling in an occupied voxel of the mask.</summary>
        public ulong RemovePoints(NVoxelCloud deletionMask, NTransform cloudToDeletionMask = null)
        {
            // A null transform means the cloud is already in the mask's frame.
            return RemoveWhere(p => deletionMask.IsOccupied(cloudToDeletionMask == null ? p : cloudToDeletionMask * p));
        }

        /// <summary>Visits the points in index order; lines left empty are dropped.</summary>
        private ulong RemoveWhere(Func<NVector3, bool> remove)
        {
            ulong removed = 0;
            foreach (var line in Lines)
            {
                // ToList runs the predicate exactly once per point, which the counter in
                // RemovePoints depends on.
                var keep = Enumerable.Range(0, line.points.Count).Where(i => !remove(line.points[i])).ToList();
                removed += (ulong)(line.points.Count - keep.Count);
                // Directions and values use the same kept indices as the points, so the lists stay
                // aligned; absent lists stay null.
                line.values = line.values == null ? null : keep.Select(i => line.values[i]).ToList();
                line.directions = line.directions == null ? null : keep.Select(i => line.directions[i]).ToList();
                line.points = keep.Select(i => line.points[i]).ToList();
            }
            Lines.RemoveAll(l => l.points.Count == 0);
            return removed;
        }

        #endregion
    }
}
