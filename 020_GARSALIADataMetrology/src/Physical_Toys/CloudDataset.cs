/*
 * Holds a point cloud as parallel per-point lists (positions, optional directions, optional planar
 * and radial offset indices) plus a set of boundary point positions. Offsets are stored once in a
 * shared table: GetOrAddIndexForOffset gives each distinct value a byte index, and the per-point
 * lists hold those bytes, which the getters turn back into doubles. Serialize and the private
 * reading constructor must keep the same field order. Subset, Move and truncation edit every
 * present list at the same positions so entry i stays tied to point i.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Physical_Toys;

/// <summary>
/// Represents a collection of 3D points with optional direction vectors and offset indices.
/// </summary>
[Blur("CloudDataset", 0)]
public class CloudDataset : IBlurSerializable
{
    #region Fields

    /// <summary>
    /// Kept as exact inverses of each other; only the index-to-offset side is serialized, and the
    /// reverse map is rebuilt from it on load.
    /// </summary>
    private readonly Dictionary<byte, double> _indexToOffsetMap;
    private readonly Dictionary<double, byte> _offsetToIndexMap;

    /// <summary>
    /// Index handed to the next new offset; indices are assigned in insertion order starting at 0.
    /// </summary>
    private byte _nextIdx;

    #endregion

    #region Construction

    public CloudDataset()
    {
        _indexToOffsetMap = [];
        _offsetToIndexMap = [];
    }

    /// <summary>
    /// Reads in exactly the order Serialize writes. The next index is the largest stored index plus
    /// one, e.g. keys {0, 1, 2} give 3, and an empty table gives 0.
    /// </summary>
    private CloudDataset(BlurSerializer s)
    {
        Points = s.ReadList<NVector3>();
        Directions = s.ReadList<NVector3f>();
        BoundaryIndices = s.ReadHashSet<int>();
        PlanarOffsetIndices = s.ReadList<byte>();
        RadialOffsetIndices = s.ReadList<byte>();
        _indexToOffsetMap = s.ReadDictionary<byte, double>();
        // Swapping keys and values requires every stored offset to be distinct, which
        // GetOrAddIndexForOffset keeps.
        _offsetToIndexMap = _indexToOffsetMap.ToDictionary(e => e.Value, e => e.Key);
        _nextIdx = _indexToOffsetMap.Count == 0 ? (byte)0 : (byte)(_indexToOffsetMap.Keys.Max() + 1);
    }

    public void Serialize(BlurSerializer s)
    {
        s.Write(Points);
        s.Write(Directions);
        s.Write(BoundaryIndices);
        s.Write(PlanarOffsetIndices);
        s.Write(RadialOffsetIndices);
        s.Write(_indexToOffsetMap);
    }

    /// <summary>
    /// Builds new list, set and map instances from the source, so adding or removing entries on the
    /// copy leaves the source unchanged; lists that are null on the source stay null.
    /// </summary>
    public CloudDataset(CloudDataset other)
    {
        Points = [.. other.Points];
        Directions = other.Directions?.ToList();
        if (other.BoundaryIndices != null)
            BoundaryIndices = [.. other.BoundaryIndices];
        PlanarOffsetIndices = other.PlanarOffsetIndices?.ToList();
        RadialOffsetIndices = other.RadialOffsetIndices?.ToList();

        _indexToOffsetMap = other._indexToOffsetMap.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        _offsetToIndexMap = other._offsetToIndexMap.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        _nextIdx = other._nextIdx;
    }

    #endregion

    #region Public Properties

    public List<NVector3> Points { get; set; }
    public List<NVector3f>? Directions { get; set; }
    public HashSet<int>? BoundaryIndices { get; set; }
    public List<byte>? PlanarOffsetIndices { get; init; }
    public List<byte>? RadialOffsetIndices { get; init; }

    #endregion

    #region Public Methods

    public Dictionary<double, byte> GetOffsetToIndexMap => _offsetToIndexMap;

    /// <summary>
    /// Lookup uses exact double equality. Example: 0.5 gets 0, then 1.2 gets 1, and a later 0.5
    /// returns 0 again without adding anything.
    /// </summary>
    public byte GetOrAddIndexForOffset(double offset)
    {
        if (!_offsetToIndexMap.TryGetValue(offset, out byte idx))
        {
            idx = _nextIdx;
            _offsetToIndexMap.Add(offset, _nextIdx++);
            _indexToOffsetMap.Add(idx, offset);
        }

        return idx;
    }

    public double[]? GetPlanarOffsets()
    {
        if (PlanarOffsetIndices == null) return null;

        double[] ret = new double[PlanarOffsetIndices.Count];
        // Each iteration writes only its own slot, so the parallel writes never overlap; an index
        // missing from the table throws.
        Parallel.For(0, PlanarOffsetIndices.Count, i =>
        {
            ret[i] = _indexToOffsetMap[PlanarOffsetIndices[i]];
        });

        return ret;
    }

    /// <summary>
    /// Spans both planar and radial offsets, since they share one table; this needs at least one
    /// registered offset.
    /// </summary>
    public double GetMaxPlanarOrRadialOffset() => _indexToOffsetMap.Values.Max();

    public double[]? GetRadialOffsets()
    {
        if (RadialOffsetIndices == null) return null;

        double[] ret = new double[RadialOffsetIndices.Count];
        Parallel.For(0, RadialOffsetIndices.Count, i =>
        {
            ret[i] = _indexToOffsetMap[RadialOffsetIndices[i]];
        });

        return ret;
    }

    public double GetOffsetForIndex(byte idx) => _indexToOffsetMap[idx];

    /// <summary>
    /// Cuts the dataset down to maxCount points. Boundary positions are remapped first because the
    /// step is computed from the full Points count: new position i comes from original position i *
    /// increment, e.g. increment 2.5 and i = 3 read position 7.
    /// </summary>
    public void GetLimitedSubset(int maxCount)
    {
        if (BoundaryIndices != null)
        {
            var newBoundaryIndices = new HashSet<int>();
            double increment = Points.ComputeIncrement(maxCount);
            for (int i = 0; i < maxCount; i++)
            {
                int realIdx = (int)(i * increment);
                if (BoundaryIndices.Contains(realIdx))
                    newBoundaryIndices.Add(i);
            }
            BoundaryIndices = newBoundaryIndices;
        }

        Points.GetLimitedSubset(maxCount);
        Directions?.GetLimitedSubset(maxCount);
        PlanarOffsetIndices?.GetLimitedSubset(maxCount);
        RadialOffsetIndices?.GetLimitedSubset(maxCount);
    }

    public void Transform(NScalingTransform transform)
    {
        Points = Points.TransformPoints(transform, false);
        Directions = Directions?.TransformDirections(transform, false);
    }

    /// <summary>
    /// Copies every per-point entry from sourceIdx over destIdx and leaves the source slot
    /// unchanged. Boundary membership moves with the point: destIdx becomes a boundary point only
    /// if sourceIdx was one.
    /// </summary>
    public void Move(int sourceIdx, int destIdx)
    {
        Points[destIdx] = Points[sourceIdx];
        if (Directions != null)
            Directions[destIdx] = Directions[sourceIdx];
        if (PlanarOffsetIndices != null)
            PlanarOffsetIndices[destIdx] = PlanarOffsetIndices[sourceIdx];
        if (RadialOffsetIndices != null)
            RadialOffsetIndices[destIdx] = RadialOffsetIndices[sourceIdx];
        if (BoundaryIndices != null)
        {
            if (BoundaryIndices.Remove(sourceIdx))
                BoundaryIndices.Add(destIdx);
            else
                BoundaryIndices.Remove(destIdx);
        }
    }

    /// <summary>
    /// Drops every point from index to the end. Boundary entries are cleared first, while
    /// Points.Count still covers the full range; an index at or past the end removes nothing.
    /// </summary>
    public void RemoveFromIndex(int index)
    {
        if (BoundaryIndices != null)
        {
            for (int i = index; i < Points.Count; i++)
                BoundaryIndices.Remove(i);
        }

        int toRemove = Points.Count - index;
        if (toRemove <= 0) return;

        Points.RemoveRange(index, toRemove);
        Directions?.RemoveRange(index, toRemove);
        PlanarOffsetIndices?.RemoveRange(index, toRemove);
        RadialOffsetIndices?.RemoveRange(index, toRemove);
    }

    #endregion
}
