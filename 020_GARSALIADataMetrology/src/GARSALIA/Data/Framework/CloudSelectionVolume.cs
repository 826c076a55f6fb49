using GARSALIA.Core;

namespace GARSALIA.Data.Framework;

/// <summary>
/// A volume drawn in a view used to select points that reside within the volume.
/// </summary>
[Blur("CloudSelectionVolume", 1)]
public abstract class CloudSelectionVolume : ViewBasedSelectionOperation, ICloneable
{
    protected const double MAX_FOCAL_DEPTH = 12.0;
    protected readonly NVector3f _viewNormal;
    protected readonly double _directionFilterAngle;

    protected CloudSelectionVolume(NVector3f viewNormal, double directionFilterAngle, bool isAdditive,
        bool boundariesOnlyView) : base(boundariesOnlyView)
    {
        _viewNormal = viewNormal;
        _directionFilterAngle = directionFilterAngle;

        IsAdditive = isAdditive;
    }

    protected CloudSelectionVolume(CloudSelectionVolume other) : base(other)
    {
        _viewNormal = other._viewNormal;
        _directionFilterAngle = other._directionFilterAngle;
        IsAdditive = other.IsAdditive;
        if (null != other.ChunkIndicesToTest)
        {
            // The set is copied so a clone's chunk set can change without touching the source; a
            // null set stays null.
            ChunkIndicesToTest = new HashSet<int>(other.ChunkIndicesToTest);
        }
    }

    /// <summary>
    /// Schema 0 data: the byte the base read as its view flag is stepped back over, so it is read
    /// again as the start of the view normal.
    /// </summary>
    protected CloudSelectionVolume(BlurSerializer s) : base(s)
    {
        int ver = s.GetSavedSchema(typeof(CloudSelectionVolume));
        if (ver < 1)
        {
            s.Stream.Position -= 1;
        }

        _viewNormal = s.Read<NVector3f>();
        _directionFilterAngle = s.ReadDouble();
        IsAdditive = s.ReadBool();
        // Schema 0 stored two more flags here; they are read and discarded to stay aligned.
        if (ver < 1)
        {
            s.ReadBool();
            s.ReadBool();
        }

        ChunkIndicesToTest = s.ReadHashSet<int>();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_viewNormal);
        s.Write(_directionFilterAngle);
        s.Write(IsAdditive);
        s.Write(ChunkIndicesToTest);
    }

    /// <summary>
    /// An angle of zero switches direction filtering off.
    /// </summary>
    public bool FiltersDirections => _directionFilterAngle != 0;

    /// <summary>
    /// True when filtering is off or no directions are given; otherwise idx must be a valid index
    /// into candidateDirections.
    /// </summary>
    public bool DoesDirectionPassAngleFilter(List<NVector3f> candidateDirections, int idx)
    {
        if (_directionFilterAngle == 0 || candidateDirections == null)
        {
            return true;
        }

        return candidateDirections[idx].AngleBetween(_viewNormal) <= _directionFilterAngle;
    }

    public bool IsAdditive { get; }

    public HashSet<int> ChunkIndicesToTest { get; set; }

    public abstract CloudSelectionVolume GetCopyMappedFromWorldToFrame(NTransform frame);

    public abstract bool DoesVolumeAffectScanline(List<NVector3> pts);

    public abstract List<int> GetIndicesInVolume(HashSet<int> indices, List<NVector3> candidatePts,
        List<NVector3f> candidateDirections, bool useSingleDirection);

    public abstract object Clone();
}
