using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Interfaces;
using GARSALIA.Core.Octrees;
using GARSALIA.CloudOperations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Geometry;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Data.Metrology.Projection;

namespace GARSALIA.Data.Metrology.Physical_Toys;

[Blur("Cloud", 10)]
public class Cloud : PhysicalToy, IRegionalValues, IExportablePoints, IToyWithToleranceDeviation, IHaveColorizableData, IDisposable
{

  #region constructors

  protected const double NonVoxelizedOctreeSize = 0.004;

  public Cloud(string name, CloudType cloudType) : this(name)
  {
    CloudType = cloudType;
    // Clouds made from a type start non-voxelized, using NonVoxelizedOctreeSize.
    _octree = new Octree(NonVoxelizedOctreeSize);
  }

  protected Cloud(string name)
  {
    Name = name;
    // Recursion is supported because many public methods take the read lock and then call other
    // methods that take it again. For example, GetClosestPointInCloudToStartOfWorldRay calls
    // GetClosestIndexToStartOfWorldRay. Write-locked paths also reenter: MapDataToNewTransform
    // calls Reset and AddDataInCloud.
    _cloudLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
    _transform = new NScalingTransform();
    PlanarOffset = RadialOffset = 0;
    Valid = true;
  }

  /// <summary>
  /// Ctor to create an object specifically for a copy.
  /// </summary>
  /// <param name="other">Cloud to copy.</param>
  public Cloud(Cloud other) : this(other, true)
  {
  }

  /// <summary>
  /// Ctor to create an object specifically for a copy.
  /// </summary>
  /// <param name="other">Cloud to copy.</param>
  private Cloud(Cloud other, bool copyCloudData) : base(other)
  {
    // The copy gets its own lock. The source stays read-locked while it is copied, so its octree
    // and transform cannot change partway through.
    _cloudLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
    using ScopedReadLock readLock = new ScopedReadLock(other._cloudLock);
    CloudType = other.CloudType;
    PlanarOffset = other.PlanarOffset;
    RadialOffset = other.RadialOffset;
    // Without copyCloudData the transform and octree are left null. CreateCopyByMovingData fills
    // them straight away through MoveDataToCloud.
    if (!copyCloudData)
      return;
    _transform = new NScalingTransform(other._transform);
    // The octree is copied as its concrete type, so a voxelized source stays voxelized in the
    // copy.
    _octree = other._octree is VoxelOctree ? new VoxelOctree((VoxelOctree)other._octree) : new Octree(other._octree);
  }

  /// <summary>
  /// Builds a cloud that takes over this cloud's data without copying it. After the call this cloud
  /// is empty and marked invalid.
  /// </summary>
  public Cloud CreateCopyByMovingData()
  {
    Cloud newCloud = new(this, copyCloudData: false);
    MoveDataToCloud(newCloud);
    return newCloud;
  }

  /// <summary>
  /// Hands the transform and octree to the receiver and leaves this cloud with a null transform and
  /// an empty octree of the same voxel size. Both write locks are held during the handover so that
  /// no reader sees only half of it. Two threads calling this on the same pair of clouds in
  /// opposite directions take the locks in opposite order.
  /// </summary>
  public void MoveDataToCloud(Cloud receiver)
  {
    using ScopedWriteLock writeLock = new(_cloudLock);
    using ScopedWriteLock writeLock2 = new(receiver._cloudLock);
    receiver._transform = _transform;
    _transform = null;
    receiver._octree = _octree;
    // Keeping the voxel size means that points added later are stored at the same resolution as
    // before.
    _octree = new Octree(_octree.VoxelSize);
    // The transform is now null, so this cloud is flagged invalid rather than left looking usable.
    Valid = false;
  }

  /// <summary>
  /// The write order must stay the same as the read order in the Cloud(BlurSerializer) constructor.
  /// </summary>
  public override void Serialize(BlurSerializer s)
  {
    base.Serialize(s);
    s.Write(_octree);
    s.Write(PlanarOffset);
    s.Write(RadialOffset);
    s.Write<CloudType>(CloudType);
    s.Write(_transform);
    s.Write(ModifiedPointRevision);
    s.Write(ModifiedDirectionRevision);
    s.Write(ModifiedBoundaryRevision);
    s.Write(ModifiedPointMinIndex);
  }

  protected Cloud(BlurSerializer s) : base(s)
  {
    // Fields read before this check are shared by every schema. Older schemas branch into
    // ReadCloudLegacy, which reads the rest of the stream in its own layout.
    int schema = s.GetSavedSchema(typeof(Cloud));
    _cloudLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
    _octree = (Octree)s.ReadObject();
    PlanarOffset = s.ReadDouble();
    RadialOffset = s.ReadDouble();
    this.CloudType = s.Read<CloudType>();
    // Below schema 10 the stream has no revision counters, so they keep their default values.
    if (schema < 10)
    {
      ReadCloudLegacy(s, schema);
      return;
    }

    _transform = (NTransform)s.ReadObject();
    ModifiedPointRevision = s.ReadInt();
    ModifiedDirectionRevision = s.ReadInt();
    ModifiedBoundaryRevision = s.ReadInt();
    ModifiedPointMinIndex = s.ReadInt();
  }

  /// <summary>
  /// Reads a stream saved under schemas 0 to 9 and rewrites its points and boundary data into a
  /// temp file under the pass folder. Read order must match the old write order exactly, because
  /// each schema check consumes or skips a field.
  /// </summary>
  protected void ReadCloudLegacy(BlurSerializer s, int schema)
  {
    // We're going to use a file for loading points. First, compute the file path,
    // and make sure the directory exists.
    string path = null;
    path = Path.Combine(ScanPassToy.PassFolder, $"{SerialNumber}.temp");
    string dirPath = Path.GetDirectoryName(path);
    if (!Directory.Exists(dirPath))
      Directory.CreateDirectory(dirPath);

    // Original field
    DateTime lastModifiedTime = s.Read<DateTime>();

    // Schemas 0 to 2 store an extra flag here, which is read and dropped.
    if (schema < 3)
      s.ReadBool();

    // Schemas up to 6 store the invalid reason as a string.
    if (schema <= 6)
      InvalidComputationReason = s.ReadString();

    // added by SCHEMA 2. Removed by SCHEMA 6.
    if (schema > 1 && schema < 6)
    {
      s.ReadObject();
    }

    // Old files store two transforms. The first becomes the cloud frame and the second is written
    // to the temp file.
    _transform = (NScalingTransform)s.ReadObject();
    NScalingTransform pointTransform = (NScalingTransform)s.ReadObject();

    if (s.ReadByte() == 1) // If this is true, we have points.
    {
      List<ScanChunk> chunkData = [];
      // Only a MeasuredCloud has point data. For other types the block is still read so that the
      // stream position stays aligned.
      if (CloudType != CloudType.MeasuredCloud)
      {
        s.ReadToStream(null);  // only a MeasuredCloud should have data to read
      }
      else
      {
        long amtRead = 0;
        long dataSize = s.ReadLong();

        var ptFormatVersion = s.ReadInt();

        var OctreeChanged = s.ReadByte() == 1;

        // Only the five known flags are carried over from the stored byte, so any other bits in it
        // are cleared.
        var oldMetadata = (CloudMetadata)s.ReadByte();
        var newMetadata = CloudMetadata.None;

        if (oldMetadata.HasFlag(CloudMetadata.HasDirections))
          newMetadata |= CloudMetadata.HasDirections;

        if (oldMetadata.HasFlag(CloudMetadata.HasIntensities))
          newMetadata |= CloudMetadata.HasIntensities;

        if (oldMetadata.HasFlag(CloudMetadata.HasErrors))
          newMetadata |= CloudMetadata.HasErrors;

        if (oldMetadata.HasFlag(CloudMetadata.HasQualities))
          newMetadata |= CloudMetadata.HasQualities;

        if (oldMetadata.HasFlag(CloudMetadata.HasBoundays))
          newMetadata |= CloudMetadata.HasBoundays;

        oldMetadata = newMetadata;

        // this is a goofy way to query the last section of the object.
        amtRead += 4 + 2 * 1;
        // Each chunk is measured against dataSize by adding the byte width of every field it
        // reads, so every new read inside this loop needs its own amtRead increment or the loop
        // reads past the section.
        while (amtRead < dataSize)
        {
          // write out the count, so if reading back as binary we know how much to read.
          int count = s.ReadInt();
          amtRead += 4;
          // We don't always write out a transform (since we don't always need one).
          // If so, the next double will be NaN.
          double firstTransElement = s.ReadDouble();
          amtRead += sizeof(double);
          NTransform transform;
          // A NaN in the first slot is the marker for a chunk with no transform, which takes 8
          // bytes in total. Otherwise 16 doubles follow in row-major order, which is 128 bytes.
          if (double.IsNaN(firstTransElement))
            transform = null;
          else
          {
            var nums = new double[16];
            nums[0] = firstTransElement;
            for (int i = 1; i < 16; ++i)
              nums[i] = s.ReadDouble();
            transform = NTransform.FromRowMajorArray(nums);
            amtRead += 15 * sizeof(double);
          }

          var pts = new List<NVector3>(count);
          for (int i = 0; i < count; ++i)
            pts.Add(new NVector3(s.ReadDouble(), s.ReadDouble(), s.ReadDouble()));
          // Example: 1000 points take 1000 * 3 * 8 = 24000 bytes.
          amtRead += count * 3 * sizeof(double);
          List<NVector3f> dirs = null;
          // Point format 1 has no direction flag byte. From format 2 on, one flag byte always
          // follows the points and counts toward amtRead even when no directions follow it.
          if (ptFormatVersion > 1)
          {
            var hasDirections = s.ReadByte();
            if (hasDirections == 1)
            {
              dirs = new List<NVector3f>(count);
              for (int i = 0; i < count; ++i)
                dirs.Add(new NVector3f(s.ReadFloat(), s.ReadFloat(), s.ReadFloat()));
              amtRead += count * 3 * sizeof(float);
            }
            // else there are no directions for this chunk of points
            amtRead++;
          }

          List<byte> intensities = null;
          if (oldMetadata.HasFlag(CloudMetadata.HasIntensities))
          {
            intensities = new List<byte>(count);
            for (int i = 0; i < count; ++i)
              intensities.Add(s.ReadByte());
            amtRead += count * sizeof(byte);
          }

          List<byte> qualities = null;
          if (oldMetadata.HasFlag(CloudMetadata.HasQualities))
          {
            qualities = new List<byte>(count);
            for (int i = 0; i < count; ++i)
              qualities.Add(s.ReadByte());
            amtRead += count * sizeof(byte);
          }

          // A chunk with a transform is built without directions. A chunk without a transform
          // keeps its directions but drops the boundary flag.
          if (transform != null)
            chunkData.Add(new ScanChunk(oldMetadata.HasFlag(CloudMetadata.HasBoundays), transform, pts, intensities, qualities));
          else
            chunkData.Add(new ScanChunk(pts, dirs, intensities, qualities));
        }
        // The decompressed chunks are recompressed into a per-serial-number .pass file under
        // LocalApplicationData. FileMode.Create overwrites any earlier file with that name.
        using var fs = new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Inspire", "RawCloudData", $"{SerialNumber}.pass"), FileMode.Create);
        ScanChunk.CompressRawDataToStream(fs, chunkData);
      }
    }

    // Added by SCHEMA 1, removed by SCHEMA 6
    if (schema > 0 && schema <= 6)
      s.ReadDouble(); // _actualCloudBoundingRadius

    // Added by SCHEMA 4, removed by SCHEMA 6
    if (schema >= 4 && schema <= 6)
      IsFrozen = s.ReadBool();

    List<List<int>> boundaryPointIndices = null;
    // Boundary indices exist only from schema 5 on. Below that they stay null, and a 0 flag byte
    // is written for them in the temp file.
    if (schema >= 5)
      boundaryPointIndices = s.ReadNestedList<int>();

    // moved to Toy
    if (schema == 8)
    {
      PhysToyMetadata physToyMetadata = s.Read<PhysToyMetadata>();
      if ((physToyMetadata & PhysToyMetadata.IsDirectlyMeasured) != 0)
        DirectlyMeasured = true;
      if ((physToyMetadata & PhysToyMetadata.Simulated) != 0)
        Simulated = true;
    }

    // The old files save point clouds in world coordinates, and points
    // in measured clouds were not transformed when those measured
    // clouds were transformed. Our solution is to have these clouds set their own
    // transform to a scaling transform, then rewrite them in the format the new
    // files expect.
    using var writingStream = new FileStream(path, FileMode.Create);
    using var writer = new BinaryWriter(writingStream);
    // Temp file layout: the modified time as a binary long; then either a single double.MaxValue
    // for a null or identity transform, or 16 row-major doubles; then a flag byte; then, if the
    // flag is 1, a count followed by that many indices for each boundary list, ending with
    // int.MinValue.
    long lastModifiedTimeBin = lastModifiedTime.ToBinary();
    writer.Write(lastModifiedTimeBin);
    if (pointTransform == null || pointTransform.IsIdentity())
    {
      // A single double.MaxValue stands for "no transform", so a reader must check the first
      // double before it expects the other 15.
      writer.Write(double.MaxValue);
    }
    else
    {
      foreach (double num in pointTransform.GetAsRowMajorArray())
        writer.Write(num);
    }
    if (boundaryPointIndices == null)
    {
      writer.Write((byte)0);
    }
    else
    {
      writer.Write((byte)1);
      foreach (List<int> boundaryPointIndex in boundaryPointIndices)
      {
        writer.Write(boundaryPointIndex.Count);
        foreach (int index in boundaryPointIndex)
          writer.Write(index);
      }
      // int.MinValue closes the boundary lists. A count can never be negative, so it cannot be
      // mistaken for a count.
      writer.Write(int.MinValue);
    }
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Only the lock holds a managed resource. A second Dispose call returns early because of
  /// _disposed.
  /// </summary>
  protected virtual void Dispose(bool disposing)
  {
    if (_disposed)
      return;
    _disposed = true;
    if (!disposing)
      return;
    _cloudLock.Dispose();
  }

  #endregion constructors

  #region properties

  public override string DescriptiveName => Strings.Cloud;

  /// <summary>
  /// A cloud that carries error values cannot be duplicated by the user.
  /// </summary>
  public override bool CanBeDuplicatedByUser =>
    !Metadata.HasFlag(CloudMetadata.HasErrors);

  public override bool CanBeDuplicatedAsChild => true;

  public CloudType CloudType { get; set; }

  public CloudMetadata Metadata => _octree.Metadata;

  /// <summary>
  /// Every value that is set is wrapped in a new NScalingTransform under the write lock, so the
  /// stored transform is never the caller's instance.
  /// </summary>
  public override NTransform Transform
  {
    get => _transform;
    set
    {
      using ScopedWriteLock writeLock = new(_cloudLock);
      _transform = new NScalingTransform(value);
    }
  }

  public double PlanarOffset { get; set; }

  public double RadialOffset { get; set; }

  public int PointCount => _octree.PointCount;

  #endregion properties

  #region dataMembers

  private bool _disposed;
  protected NTransform _transform;
  protected readonly ReaderWriterLockSlim _cloudLock;
  protected Octree _octree;
  /// <summary>
  /// Revision counters that cached consumers compare against. ModifiedPointMinIndex is the lowest
  /// index that changed, so data below it is still valid.
  /// </summary>
  public int ModifiedPointRevision;
  public int ModifiedPointMinIndex;
  public int ModifiedBoundaryRevision;
  public int ModifiedDirectionRevision;

  /// <summary>
  /// The lock helpers below pair Enter and Exit calls on the shared lock. Every Acquire or Upgrade
  /// must be matched by its Release or Downgrade on the same thread.
  /// </summary>
  public ReaderWriterLockSlim GetLockObject()
  {
    return _cloudLock;
  }

  public void AcquireUpgradeableReadLock()
  {
    _cloudLock.EnterUpgradeableReadLock();
  }

  /// <summary>
  /// Entering the write lock while holding the upgradeable read lock is the upgrade step.
  /// DowngradeLock exits only the write part.
  /// </summary>
  public void UpgradeLock()
  {
    _cloudLock.EnterWriteLock();
  }

  public void DowngradeLock()
  {
    _cloudLock.ExitWriteLock();
  }

  public void ReleaseUpgradeableReadLock()
  {
    _cloudLock.ExitUpgradeableReadLock();
  }

  public void AcquireReadLock()
  {
    _cloudLock.EnterReadLock();
  }

  public void ReleaseReadLock()
  {
    _cloudLock.ExitReadLock();
  }

  #endregion dataMembers

  #region miscControl

  /// <summary>
  /// Clears the data and bumps every revision with a minimum index of 0, so caches rebuild from the
  /// start.
  /// </summary>
  public virtual void Reset()
  {
    using ScopedWriteLock writeLock = new(_cloudLock);
    _octree.Clear();
    Simulated = false;
    Valid = true;
    MarkAllDataChanged();
  }

  public override void SetContributor(INTransform contrib)
  {
    using ScopedWriteLock writeLock = new(_cloudLock);
    base.SetContributor(contrib, _transform);
  }

  public override void SetContributors(IEnumerable<INTransform> contribs)
  {
    using ScopedWriteLock writeLock = new(_cloudLock);
    base.SetContributors(contribs, _transform);
  }

  #endregion miscControl

  #region downgrading

  public Cloud DowngradeFromMeasuredCloud()
  {
    return new Cloud(this)
    {
      CloudType = CloudType.FromCloudPoints
    };
  }

  #endregion

  #region regionalvalues

  /// <summary>
  /// Determines if the cloud has data that can be shown in regional value format.
  /// </summary>
  /// <returns>True if the cloud has error data, false otherwise.</returns>
  public bool CanHaveRegionalValues()
  {
    return Metadata.HasFlag(CloudMetadata.HasErrors);
  }

  public List<double> GetRegionalValues(NVector3 center, double radius)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var indices = _octree.GetIndicesInRadius(center, radius);
    return _octree.GetErrorsForIndices(indices);
  }

  public List<NVector3> GetRegionalDeltaVectors(NVector3 center, double radius)
  {
    var index = MyComputable as IComputeRegionalValuesOutput;
    return index?.GetDeltasForRegion(center, radius);
  }

  public (bool X, bool Y, bool Z) GetComponentsInUse()
  {
    var index = MyComputable as IComputeRegionalValuesOutput;
    return index?.GetComponentsInUse() ?? (true, true, true);
  }

  public StatisticsDouble ComputeRegionalValueStatistics()
  {
    if (!Metadata.HasFlag(CloudMetadata.HasErrors))
      return null;
    using var readLock = new ScopedReadLock(_cloudLock);
    return new StatisticsDouble(_octree.GetAllErrorsAsReference());
  }

  #endregion regionalvalues

  #region boundaries
  // These functions update the revision numbers to tell cached objects that their
  // data is stale. The three types of data that could be changed are the points
  // themselves (either removed or replaced), the directions (removed or changed),
  // and the boundaries. The "OnXDeletedOrReplaced()" functions update the cached
  // data to reflect what changed, while the Mark function just sets the flags
  // for data to recompute, and is used some lazy scenarios.

  private void OnPointsDeletedOrReplaced(int lowestIndex)
  {
    ModifiedPointRevision++;
    ModifiedDirectionRevision++;
    ModifiedBoundaryRevision++;
    ModifiedPointMinIndex = lowestIndex;
  }

  private void OnBoundariesDeletedOrReplaced()
  {
    ModifiedBoundaryRevision++;
  }

  protected void MarkAllDataChanged()
  {
    ModifiedPointRevision++;
    ModifiedPointMinIndex = 0;
    ModifiedDirectionRevision++;
    ModifiedBoundaryRevision++;
  }

  #endregion

  #region combine clouds
  /// <summary>
  /// Returns the first cloud's offset only if every cloud agrees within tolerance; otherwise it
  /// returns 0. First() throws on an empty collection.
  /// </summary>
  public static double GetCommonPlanarOffsetFromClouds(ICollection<Cloud> clouds)
  {
    double firstOffset = clouds.First().PlanarOffset;
    bool allSameOffset = clouds.All((cld) => cld.PlanarOffset.IsEqualWithinTolerance(firstOffset));

    return allSameOffset ? firstOffset : 0;
  }

  public static double GetCommonRadialOffsetFromClouds(ICollection<Cloud> clouds)
  {
    double firstOffset = clouds.First().RadialOffset;
    bool allSameOffset = clouds.All((cld) => cld.RadialOffset.IsEqualWithinTolerance(firstOffset));

    return allSameOffset ? firstOffset : 0;
  }

  #endregion

  #region transformation

  /// <summary>
  /// The change is applied on the left, in world terms. Normalize keeps the stored transform
  /// well-formed after repeated products.
  /// </summary>
  public override bool TransformToy(NScalingTransform deltaTransInWorld)
  {
    _transform = deltaTransInWorld * _transform;
    _transform.Normalize();
    return true;
  }

  #endregion transformation

  #region export

  /// <summary>
  /// Everything is read in cloud frame under one read lock and mapped to world at the end, so all
  /// the lists line up by index.
  /// </summary>
  public ExportedPointsInfo GetDataForExport()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    List<NVector3> pts = _octree.GetAllPointsAsCopy();

    List<NVector3f> directions = null;
    if (Metadata.HasFlag(CloudMetadata.HasDirections))
      directions = _octree.GetAllDirectionsAsCopy();

    List<byte> intensities = null;
    if (Metadata.HasFlag(CloudMetadata.HasIntensities))
      intensities = GetAllIntensities();

    List<byte> qualities = null;
    if (Metadata.HasFlag(CloudMetadata.HasQualities))
      qualities = GetAllQualities();

    List<double> errors = null;
    if (Metadata.HasFlag(CloudMetadata.HasErrors))
      errors = GetAllErrors();

    BitArray isBoundaryPoint = null;
    if (Metadata.HasFlag(CloudMetadata.HasBoundays))
    {
      HashSet<int> boundaryIndices = GetAllBoundaryIndices();
      // The BitArray has one entry per point. Example: boundary indices {2, 5} with 6 points give
      // 001001.
      isBoundaryPoint = new BitArray(pts.Count);
      for (int i = 0; i < pts.Count; ++i)
      {
        if (boundaryIndices.Contains(i))
          isBoundaryPoint[i] = true;
        else
          isBoundaryPoint[i] = false;
      }
    }

    pts = pts.MapPointsToWorld(Transform, false);

    if (directions != null)
      directions = directions.MapDirectionsToWorld(Transform, false);

    return new ExportedPointsInfo(null, pts, directions, intensities, qualities, errors, isBoundaryPoint);
  }

  /// <summary>
  /// Maps all the points in this cloud to the new reference frame without changing world coordinates.
  /// Should never be called if the computation for this cloud is not up to date.
  /// </summary>
  /// <param name="newTransform">The new coordinate frame.</param>
  public void MapDataToNewTransform(NTransform newTransform)
  {
    using var writeLock = new ScopedWriteLock(_cloudLock);
    List<NVector3> ptsInMyFrame = _octree.GetAllPointsAsReference().MapPointsFromFrameToFrame(Transform, newTransform, false);

    var directions = _octree.GetAllDirectionsAsReference()?.MapDirectionsFromFrameToFrame(Transform, newTransform, false);

    var mappedData = new CloudData(ptsInMyFrame, directions,
      _octree.GetAllErrorsAsCopy(), _octree.GetAllBoundaryIndicesAsCopy(), _octree.GetAllIntensitiesAsCopy(), _octree.GetAllQualitiesAsCopy());
    Reset();
    AddDataInCloud(mappedData);
  }

  #endregion export

  #region tolerances

  [CanBeNull]
  public ISetToleranceDeviation GetTolerance()
  {
    return OutputToyToleranceHelper.GetTolerance(this);
  }

  ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
  {
    return this.GetTolerance();
  }

  #endregion

  #region Data Set Extraction

  // The form a geometry fit to clouds calls: it reads the planar and radial offsets of every point.
  public static CloudDataset GetSubsetFromMultipleCloudsInWorld(IReadOnlyList<Cloud> clouds, int maxCount, bool getDirections, bool getBoundaryIndices)
    => GetSubsetFromMultipleCloudsInWorld(clouds, maxCount, getDirections, getBoundaryIndices, true, true);

  public static CloudDataset GetSubsetFromMultipleCloudsInWorld(
    IReadOnlyList<Cloud> clouds,
    int maxCount,
    bool getDirections,
    bool getBoundaryIndices = false,
    bool getPlanarOffsets = false,
    bool getRadialOffsets = false)
  {
    // Get number of points in all of the clouds. Need to do this up here to know
    // whether we will take directions without lots of wait calls.
    int numPointsInAllClouds = clouds.Sum(actualCld => actualCld.PointCount);

    // Directions are returned only if every cloud has them. Otherwise the direction list would be
    // shorter than the point list and the indices would not line up.
    if (getDirections)
    {
      // Only allow directions if all the points have them.
      if (clouds.Any(cld => !cld.Metadata.HasFlag(CloudMetadata.HasDirections)))
        getDirections = false;
    }

    int numPointsToGet = Math.Min(maxCount, numPointsInAllClouds);
    CloudDataset res = new CloudDataset
    {
      Points = new List<NVector3>(numPointsToGet),
      Directions = getDirections ? new List<NVector3f>(numPointsToGet) : null,
      BoundaryIndices = getBoundaryIndices ? new HashSet<int>() : null,
      PlanarOffsetIndices = getPlanarOffsets ? new List<byte>(numPointsToGet) : null,
      RadialOffsetIndices = getRadialOffsets ? new List<byte>(numPointsToGet) : null,
    };

    if (numPointsInAllClouds == 0)
      return res;

    // Everything fits, so each cloud is copied whole. The separate tasks each fill a different
    // list in the result. The lists that follow cloud order stay index-aligned because each task
    // walks the clouds in the same order.
    if (numPointsInAllClouds <= maxCount)
    {
      var tasks = new List<Task>();
      tasks.Add(Task.Run(() =>
      {
        foreach (var cloud in clouds)
          res.Points.AddRange(cloud.GetAllPointsInWorldFrame());
      }));
      if (res.Directions != null)
      {
        tasks.Add(Task.Run(() =>
        {
          foreach (var cloud in clouds)
            res.Directions.AddRange(cloud.GetAllDirectionsInWorldFrame());
        }));
      }
      if (res.BoundaryIndices != null)
      {
        tasks.Add(Task.Run(() =>
        {
          // The boundary indices of each cloud are shifted by the number of points in the clouds
          // before it. Example: with clouds of 100 and 50 points, boundary 3 in the second cloud
          // becomes 103.
          int idxOffset = 0;
          foreach (var cloud in clouds)
          {
            var cldBoundaryIndices = cloud.GetAllBoundaryIndices();
            for (int i = 0; i < cloud.PointCount; ++i)
            {
              if (cldBoundaryIndices.Contains(i))
                res.BoundaryIndices.Add(idxOffset + i);
            }
            idxOffset += cloud.PointCount;
          }
        }));
      }
      if (res.PlanarOffsetIndices != null)
      {
        tasks.Add(Task.Run(() =>
        {
          foreach (var cloud in clouds)
          {
            byte offsetIndex;
            // The offset table in res is shared by the planar and radial tasks, so adding to it is
            // serialized.
            lock (res)
            {
              offsetIndex = res.GetOrAddIndexForOffset(cloud.PlanarOffset);
            }

            res.PlanarOffsetIndices.Capacity = res.PlanarOffsetIndices.Count + cloud.PointCount;
            for (int i = 0; i < cloud.PointCount; ++i)
              res.PlanarOffsetIndices.Add(offsetIndex);
          }
        }));
      }
      if (res.RadialOffsetIndices != null)
      {
        tasks.Add(Task.Run(() =>
        {
          foreach (var cloud in clouds)
          {
            byte offsetIndex;
            lock (res)
            {
              offsetIndex = res.GetOrAddIndexForOffset(cloud.RadialOffset);
            }

            res.RadialOffsetIndices.Capacity = res.RadialOffsetIndices.Count + cloud.PointCount;
            for (int i = 0; i < cloud.PointCount; ++i)
              res.RadialOffsetIndices.Add(offsetIndex);
          }
        }));
      }

      Task.WaitAll(tasks.ToArray());
      return res;
    }
    else
    {
      // Figure out how many points to get from each cloud, stratifying
      // the decimation across the clouds.
      bool alternateCeil = true;
      // This is the number of points to decimate to, where each is the number of
      // points to get from that cloud.
      int currDataPointCount = maxCount;
      var ptsPerCloud = new int[clouds.Count];
      for (int i = 0; i < clouds.Count - 1; ++i)
      {
        // Note that ceil and floor don't matter, since numPointsToGet is never zero.
        double numPtsPerCloud = (double)clouds[i].PointCount / numPointsInAllClouds * maxCount;
        if (alternateCeil)
          ptsPerCloud[i] = (int)Math.Floor(numPtsPerCloud);
        else
          ptsPerCloud[i] = (int)Math.Ceiling(numPtsPerCloud);
        alternateCeil = !alternateCeil;
        currDataPointCount -= ptsPerCloud[i];
      }

      // Beyond our stratified easing, just give the rest to the last cloud.
      ptsPerCloud[clouds.Count - 1] = currDataPointCount;

      // now that we have the points per cloud, get them all
      var tasks = new List<Task>
      {
        Task.Run(() =>
        {
          for (int i = 0; i < clouds.Count; ++i)
            res.Points.AddRange(clouds[i].GetSubsetOfPointsInWorldFrame(ptsPerCloud[i]));
        })
      };

      if (res.Directions != null)
      {
        tasks.Add(Task.Run(() =>
          {
            for (int i = 0; i < clouds.Count; ++i)
              res.Directions.AddRange(clouds[i].GetSubsetOfDirectionsInWorldFrame(ptsPerCloud[i]));
          }));
      }
      // Note that we need to count all the boundary indices before trying to compute the ones we want,
      // otherwise the Plane tool and Plane Fit tools will have no direction info
      if (res.BoundaryIndices != null)
      {
        tasks.Add(Task.Run(() =>
          {
            int boundaryCount = 0;
            for (int i = 0; i < clouds.Count; ++i)
            {
              Cloud cld = clouds[i];
              var fullCloudBoundaryIndices = cld.GetAllBoundaryIndicesAsReference();
              int taken = Math.Min(cld.PointCount, ptsPerCloud[i]);
              double increment = (double)cld.PointCount / taken;
              // The boundary indices of the subset follow the same stride walk that the decimation
              // uses, numbered as a running count across all clouds.
              for (int k = 0; k < taken; k++)
              {
                if (fullCloudBoundaryIndices.Contains((int)(k * increment)))
                  res.BoundaryIndices.Add(boundaryCount + k);
              }
              boundaryCount += taken;
            }
          }));
      }
      if (res.PlanarOffsetIndices != null)
      {
        tasks.Add(Task.Run(() =>
          {
            for (int i = 0; i < clouds.Count; ++i)
            {
              byte offsetIndex;
              lock (res)
              {
                offsetIndex = res.GetOrAddIndexForOffset(clouds[i].PlanarOffset);
              }

              res.PlanarOffsetIndices.Capacity = res.PlanarOffsetIndices.Count + ptsPerCloud[i];
              for (int j = 0; j < ptsPerCloud[i]; ++j)
                res.PlanarOffsetIndices.Add(offsetIndex);
            }
          }));
      }
      if (res.RadialOffsetIndices != null)
      {
        tasks.Add(Task.Run(() =>
          {
            for (int i = 0; i < clouds.Count; ++i)
            {
              byte offsetIndex;
              lock (res)
              {
                offsetIndex = res.GetOrAddIndexForOffset(clouds[i].RadialOffset);
              }

              res.RadialOffsetIndices.Capacity = res.RadialOffsetIndices.Count + ptsPerCloud[i];
              for (int j = 0; j < ptsPerCloud[i]; ++j)
                res.RadialOffsetIndices.Add(offsetIndex);
            }
          }));
      }

      Task.WaitAll(tasks.ToArray());
      return res;
    }
  }

  /// <summary>
  /// Only PlanarOffset is checked. The result is null when the clouds are usable, or a message key
  /// when they are not.
  /// </summary>
  public static string CloudOffsetsMustBeZero(IEnumerable<Cloud> clouds)
  {
    bool hasNonZeroOffset = clouds.Any(cld => !cld.PlanarOffset.IsZeroWithinTolerance());
    if (hasNonZeroOffset)
      return Strings.CannotComputeWithNonzeroCloudOffsets;

    return null;
  }

  #endregion

  [CanBeNull]
  public List<double> GetAllValuesToColorize()
  {
    // NaN errors are left out of the values used for coloring. The result is null when the cloud
    // has no errors.
    List<double> errors = GetAllErrors();
    return errors?.Where(v => !double.IsNaN(v)).ToList();
  }

  public override bool GatherContributors(HashSet<INTransform> set, PrescribedChildContext context)
  {
    if (context == PrescribedChildContext.NoPrescribedChildren)
      return false;
    using var readLock = new ScopedReadLock(_cloudLock);
    return base.GatherContributors(set, context);
  }

  /// <summary>
  /// Fills a pre-created cloud with the projection results, to work with the mouse color picker.
  /// </summary>
  /// <param name="cloudToFill">The cloud to fill.</param>
  /// <param name="projectionData">The data about the projection, from our projection method.</param>
  public static void FillColoredCloudWithErrors(
    Cloud cloudToFill,
    List<ProjectionData> projectionData,
    double[] errorList = null,
    ComparisonSettings.ProjectionMode desiredProjectionMode = ComparisonSettings.ProjectionMode.ProjectToReference)
  {
    // ProjectToActuals colors the measured points. Any other mode colors the projected points.
    var pointsInWorld = desiredProjectionMode == ComparisonSettings.ProjectionMode.ProjectToActuals
      ? projectionData.Select(pd => pd.PointToProject).ToList()
      : projectionData.Select(pd => pd.ProjectedPoint).ToList();

    cloudToFill.Reset();
    // A given errorList is used as is and must have one value per projection entry.
    if (errorList == null)
    {
      var errors = projectionData.Select(pd => pd.SignedDistance).ToList();
      cloudToFill.AddDataInWorld(new CloudData(pointsInWorld, null, errors, null, null, null));
    }
    else
    {
      cloudToFill.AddDataInWorld(new CloudData(pointsInWorld, null, errorList, null, null, null));
    }

    cloudToFill.Valid = true;
  }

  /// <summary>
  /// Returns null when no clouds are given. The metadata is the set that all sources have in
  /// common. The frame is shared if every source transform matches the first one; otherwise
  /// identity is used.
  /// </summary>
  public static Cloud MakeCloudFromExistingClouds(string name, Dictionary<Cloud, HashSet<int>> cldsAndIndices)
  {
    if (!cldsAndIndices.Any())
      return null;

    var sourceClds = cldsAndIndices.Keys.ToList();
    var newCloud = new Cloud(name, CloudType.FromCloudPoints);
    newCloud._octree.SetMetadata(CloudMetadataHelper.GetCommonMetadata(sourceClds.Select((sc) => sc.Metadata).ToList()));

    var xform = sourceClds[0].Transform;
    foreach (var (cld, _) in cldsAndIndices)
    {
      if (!cld.Transform.IsEqualWithinTolerance(xform))
      {
        xform = new NTransform();
        break;
      }
    }

    newCloud.Transform = xform;

    foreach (var (cld, indices) in cldsAndIndices)
    {
      if (cld.Simulated)
        newCloud.Simulated = true;
      var indicesList = indices.ToList();
      newCloud.AddData(cld, indicesList);
    }

    var combinedInstruments = sourceClds.SelectMany(cld => cld.GetContributors().OfType<Instrument>()).ToList();
    newCloud.SetContributors(combinedInstruments);

    return newCloud;
  }

    #region directionFiltering

  /// <summary>
  /// Filters the given point and direction lists to remove points that do not face the same direction as the given direction.
  /// This is done by comparing the angle between the direction and the given filter direction. Any points with an angle
  /// greater than the given angle threshold are removed from the lists.
  /// </summary>
  /// <param name="filterDirection"></param>
  /// <param name="points"></param>
  /// <param name="dirs"></param>
  /// <param name="angleThreshold"></param>
  public static void FilterPointsByDirection(NVector3f filterDirection, List<NVector3> points, List<NVector3f> dirs, double angleThreshold = 90.0)
  {
    if (!filterDirection.IsValid() || points == null || dirs == null)
    {
      return;
    }

    // The loop runs backward so that FastRemove, which may move a later element into slot i, never
    // skips an unchecked entry. Points and directions are removed in step, so they stay aligned.
    for (int i = dirs.Count - 1; i >= 0; i--)
    {
      // Removing points as we go is more performant than creating new lists and copying the good points over
      if (dirs[i].AngleBetween(filterDirection) > angleThreshold)
      {
        dirs.FastRemove(i);
        points.FastRemove(i);
      }
    }
  }

    #endregion

    #region Data

    #region Data Management

  public void AddDataInCloud(CloudData data)
  {
    // An empty input returns before the write lock is taken.
    if (data.PointCount == 0)
      return;

    using ScopedWriteLock writeLock = new(_cloudLock);
    _octree.AddData(data);
  }

  public void AddDataInWorld(CloudData data)
  {
    // The data is converted to this cloud's frame in place, so the caller's CloudData changes.
    data.MapFromWorld(Transform, false);
    AddDataInCloud(data);
  }

  /// <summary>
  /// Adds data from another cloud to this cloud.
  /// </summary>
  public void AddData(Cloud cloudToAdd, List<int> indices)
  {
    // Holding the source cloud's read lock keeps its points and each attribute list taken from the
    // same state. Attributes are copied only for flags that this cloud has.
    using var readLockToAdd = new ScopedReadLock(cloudToAdd.GetLockObject());
    var pts = cloudToAdd.GetPointsInCloudFrame(indices).MapPointsFromFrameToFrame(cloudToAdd.Transform, Transform, false);
    var metadata = Metadata;

    List<NVector3f> directionsInMyFrame = null;
    if (metadata.HasFlag(CloudMetadata.HasDirections))
      directionsInMyFrame = cloudToAdd.GetDirectionsInCloudFrame(indices)?.MapDirectionsFromFrameToFrame(cloudToAdd.Transform, Transform, false);

    List<byte> intensities = null;
    if (metadata.HasFlag(CloudMetadata.HasIntensities))
      intensities = cloudToAdd.GetIntensities(indices);
    List<double> errors = null;
    if (metadata.HasFlag(CloudMetadata.HasErrors))
      errors = cloudToAdd.GetErrors(indices);

    List<byte> qualities = null;
    if (metadata.HasFlag(CloudMetadata.HasQualities))
      qualities = cloudToAdd.GetQualities(indices);

    HashSet<int> boundaryPointIndices = null;
    if (metadata.HasFlag(CloudMetadata.HasBoundays))
      boundaryPointIndices = cloudToAdd.GetBoundaryPointIndices(indices);

    CloudData data = new CloudData(pts, directionsInMyFrame, errors, boundaryPointIndices, intensities, qualities);
    AddDataInCloud(data);
  }

  public void AddBoundaryIndices(ICollection<int> indices)
  {
    using ScopedWriteLock writeLock = new(_cloudLock);

    HashSet<int> boundaryPtIndices = _octree.GetAllBoundaryIndicesAsReference();
    boundaryPtIndices.UnionWith(indices);
  }

  /// <summary>
  /// Gets a set of boundary indices that relate to the given reduced cloud of points (an array, e.g.) instead of the
  /// full cloud. First we compute the set of points that are boundaries in our current cloud frame,
  /// then we index into that set and see if each of our points are boundaries or not, since a point being a boundary
  /// is an intrinsic property of a point
  /// </summary>
  /// <param name="cloudIndices"> The (all/clipped/whatever) indices of a single cloud of interest </param>
  /// <returns> The indices of the boundary points in the cloud of interest </returns>
  private HashSet<int> GetBoundaryPointIndices(IReadOnlyList<int> cloudIndices)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    // First, see the answer keys (which points out of the whole cloud are boundary points)
    var boundaryPtIndicesInFullCloud = GetAllBoundaryIndicesAsReference();
    // Boundary positions are numbered by their place in cloudIndices, not by their index in the
    // full cloud. Example: with indices [7, 9, 12] and 9 a boundary, the result is {1}.
    if (boundaryPtIndicesInFullCloud == null) // A clipfield, eg, can return a null answer key
      return null;
    var boundaryIndexLookup = new HashSet<int>();
    // Do the marking test using the answer key
    for (int i = 0; i < cloudIndices.Count; ++i)
    {
      if (boundaryPtIndicesInFullCloud.Contains(cloudIndices[i]))
        boundaryIndexLookup.Add(i);
    }
    return boundaryIndexLookup;
  }

  public List<int> GetIndicesFromPoints(IList<NVector3> pts)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetIndicesFromPoints(pts);
  }

  /// <summary>
  /// The result depends on the iteration order of the boundary HashSet. boundaryOnlyIndices must be
  /// positions within that order, between 0 and Count - 1.
  /// </summary>
  public List<int> MapBoundaryOnlyIndicesToFullCloudIndices(IReadOnlyList<int> boundaryOnlyIndices)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var allIndices = _octree.GetAllBoundaryIndicesAsReference().ToList();
    var retIndices = new List<int>(boundaryOnlyIndices.Count);
    retIndices.AddRange(boundaryOnlyIndices.Select(index => allIndices[index]));
    return retIndices;
  }

  /// <summary>
  /// This is the reverse of the mapping above and uses the same iteration order of the boundary
  /// set.
  /// </summary>
  public HashSet<int> MapFullCloudIndicesToBoundaryOnlyIndices(HashSet<int> fullCloudIndices)
  {
    var retIndices = new HashSet<int>(fullCloudIndices.Count);
    if (!fullCloudIndices.Any())
      return retIndices;

    using var readLock = new ScopedReadLock(_cloudLock);
    var allIndices = _octree.GetAllBoundaryIndicesAsReference();
    var boundaryOnlyIndex = 0;
    foreach (int idx in allIndices)
    {
      if (fullCloudIndices.Contains(idx))
        retIndices.Add(boundaryOnlyIndex);
      ++boundaryOnlyIndex;
    }

    return retIndices;
  }

  #endregion Data Management

  #region Points

  public IEnumerable<int> GetAllIndices()
  {
    return Enumerable.Range(0, PointCount);
  }

  /// <summary>
  /// Gets the indices that are on the positive side of the given clipping planes.
  /// </summary>
  /// <param name="clippingTransforms">The clipping transforms in world coordinates.</param>
  /// <returns>The indices of all points that are not clipped by any of the given clip height fields.</returns>
  public List<int> GetUnclippedIndices(IReadOnlyList<NTransform> clippingTransforms)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    // With no clip planes, every point counts as unclipped.
    if (!clippingTransforms.Any()) // No clip transforms?
      return this.GetAllIndices().ToList();

    GetClippingParameters(clippingTransforms, out List<NVector4> coefficients);

    return _octree.GetIndicesAbovePlanes<List<int>>(coefficients);
  }

  public HashSet<int> GetClippedIndices(IReadOnlyList<NTransform> clippingTransforms)
  {
    using var readLock = new ScopedReadLock(_cloudLock);

    if (!clippingTransforms.Any())
      return new HashSet<int>();

    GetClippingParameters(clippingTransforms, out List<NVector4> coefficients);

    return _octree.GetIndicesBelowPlanes(coefficients);
  }

  public List<int> GetIndicesInWorldBoundingBox(BoundingBox boundingBoxInWorld)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    // Transforming the box into cloud frame gives a larger box that contains the original, so the
    // octree query is only a coarse pass. Each candidate is then tested again in world coordinates
    // and marked -1 if it fails.
    var isNewCoordFrame = !Transform.IsIdentity();
    var clippingWindow = boundingBoxInWorld;

    // Switch to cloud frame
    if (isNewCoordFrame)
    {
      clippingWindow = new BoundingBox(boundingBoxInWorld);
      clippingWindow.Map(!Transform);
    }

    var indices = _octree.GetIndicesInBoundingBox(clippingWindow);

    if (!isNewCoordFrame)
      return indices;

    // Now, we do the point-by-point inclusion test in world coordinates
    var ptsInCloud = _octree.GetPointsForIndices(indices);
    Parallel.For(0, ptsInCloud.Count, i =>
    {
      var ptInMyFrame = ptsInCloud[i].MapPointToWorld(Transform);
      if (!boundingBoxInWorld.IsPointInBox(ptInMyFrame))
        indices[i] = -1;
    });

    return indices.Where(idx => idx > -1).ToList();
  }

  public List<int> GetIndicesWithinDistanceOfWorldPlane(Plane plane, double distance)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var coordinateFrame = this.Transform;
    if (!coordinateFrame.IsIdentity()) // Convert plane to cloud frame
    {
      plane.GetCoefficientsInFrame(coordinateFrame, out NVector3 unitNormal, out double origin);
      return _octree.GetIndicesWithinDistanceOfPlane(new NVector4(unitNormal, origin), distance);
    }
    plane.GetCoefficients(out NVector3 pUnitNormal, out double pOrigin); // Already in cloud frame
    return _octree.GetIndicesWithinDistanceOfPlane(new NVector4(pUnitNormal, pOrigin), distance);
  }

  public HashSet<int> GetAllBoundaryIndices()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetAllBoundaryIndicesAsCopy();
  }

  public HashSet<int> GetAllBoundaryIndicesAsReference()
  {
    return _octree.GetAllBoundaryIndicesAsReference();
  }

  /// <summary>
  /// Gets boundary indices assuming the indices parameter is clipped.
  /// This correctly maps the original boundary indices to the clipped version or removes them as required.
  /// </summary>
  /// <param name="clippedIndices">The indices to use as refence.</param>
  /// <returns>The indices within this cloud that are boundaries.</returns>
  public HashSet<int> GetReindexedClippedBoundaryIndices(List<int> clippedIndices)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    // First, see the answer keys (which points out of the whole cloud are boundary points)
    var boundaryPtIndicesInFullCloud = _octree.GetAllBoundaryIndicesAsReference();
    if (boundaryPtIndicesInFullCloud == null) // A clipfield, eg, can return a null answer key
      return null;
    var boundaryIndexLookup = new HashSet<int>();
    // Do the marking test using the answer key
    for (int i = 0; i < clippedIndices.Count; ++i)
    {
      var fullCloudIndex = clippedIndices[i];
      if (boundaryPtIndicesInFullCloud.Contains(fullCloudIndex))
        boundaryIndexLookup.Add(i);
    }
    return boundaryIndexLookup;
  }

  public HashSet<int> GetBoundaryIndices(IEnumerable<int> ptIndices)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var boundaryIndices = _octree.GetAllBoundaryIndicesAsCopy();
    if (boundaryIndices == null) // Clip field
      return null;
    boundaryIndices.IntersectWith(ptIndices);
    return boundaryIndices;
  }

  public HashSet<int> GetBoundaryIndicesStartingFromIndex(int index)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var s = _octree.GetAllBoundaryIndicesAsReference();
    if (s == null)
      return null;
    // Keeps only the boundaries at or after index, in terms of full-cloud indices.
    return new HashSet<int>(s.Where(idx => idx >= index));
  }

  public int GetClosestIndexToStartOfWorldRay(Ray rayInWorld, IReadOnlyCollection<int> indices)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    // The ray is copied before it is transformed, so the caller's ray is left unchanged.
    var rayInCloudFrame = new Ray(rayInWorld);
    rayInCloudFrame.Transform(!Transform);
    return _octree.GetClosestIndexToStartOfRay(rayInCloudFrame, indices);
  }

  public List<NVector3> GetAllPointsInCloudFrame()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetAllPointsAsCopy();
  }

  public List<NVector3> GetAllPointsInCloudFrameAsReference()
  {
    return _octree.GetAllPointsAsReference();
  }

  public List<NVector3> GetPointsInCloudFrame(ICollection<int> indices)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetPointsForIndices(indices);
  }

  public List<NVector3> GetPointsInCloudFrameStartingFromIndex(int index)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetPointsStartingFromIndex(index);
  }

  /// <summary>
  /// Gets a memory representing the points in the cloud starting at the given index.
  /// </summary>
  /// <remarks>
  /// This returns a "View" of the data that points into the buffer directly
  /// </remarks>
  public Memory<NVector3> GetPointSliceInCloudFrameStartingFromIndex(int index)
  {
    return _octree.GetPointSliceStartingFromIndex(index);
  }

  public NVector3 GetClosestPointInCloudToStartOfWorldRay(Ray rayInWorld, IReadOnlyCollection<int> indices, out int index)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    index = GetClosestIndexToStartOfWorldRay(rayInWorld, indices);
    return index == -1 ? NVector3.Invalid : _octree.GetPointAtIndex(index);
  }

  public NVector3f GetClosestDirectionInCloudToStartOfWorldRay(Ray rayInWorld, IReadOnlyCollection<int> indices, out int index)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    index = GetClosestIndexToStartOfWorldRay(rayInWorld, indices);
    return index == -1 ? NVector3f.Invalid : _octree.GetDirectionAtIndex(index);
  }

  /// <summary>
  /// Returns a list with all the points in this cloud after being transformed to world
  /// coordinates.
  /// </summary>
  /// <returns></returns>
  public List<NVector3> GetAllPointsInWorldFrame()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetAllPointsAsReference().MapPointsToWorld(Transform);
  }

  public List<NVector3> GetSubsetOfPointsInWorldFrame(int maxPointCount)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var pts = _octree.GetAllPointsAsReference();
    // When the cloud already fits, it is mapped without a prior copy. Otherwise a copy is thinned
    // and then mapped in place.
    if (pts.Count <= maxPointCount)
    {
      return pts.MapPointsToWorld(Transform);
    }
    pts = _octree.GetAllPointsAsCopy();
    pts.GetLimitedSubset(maxPointCount);
    return pts.MapPointsToWorld(Transform, false);
  }

  /// <summary>
  /// Returns a list with a limited amount of the directions in this cloud after being transformed to world
  /// coordinates.
  /// </summary>
  /// <returns></returns>
  public List<NVector3f> GetSubsetOfDirectionsInWorldFrame(int maxPointCount)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var dirs = _octree.GetAllDirectionsAsReference();
    if (dirs.Count <= maxPointCount)
    {
      return dirs.MapDirectionsToWorld(Transform);
    }
    dirs = _octree.GetAllDirectionsAsCopy();
    dirs.GetLimitedSubset(maxPointCount);
    return dirs.MapDirectionsToWorld(Transform, false);
  }


  /// <summary>
  /// Returns a list with all the points in this cloud starting from the given index and after being transformed to world
  /// coordinates.
  /// </summary>
  /// <returns></returns>
  public List<NVector3> GetPointsInWorldFrameStartingFromIndex(int index)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var ptsInCloudFrame = _octree.GetPointsStartingFromIndex(index);
    return ptsInCloudFrame.MapPointsToWorld(Transform, false);
  }

  public List<NVector3> GetPointsInWorldFrame(ICollection<int> indices)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var pts = _octree.GetPointsForIndices(indices);
    return pts.MapPointsToWorld(Transform, false);
  }

  public NVector3 GetPointInWorldFrameAtIndex(int index)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var pt = _octree.GetPointAtIndex(index);
    return pt.MapPointToWorld(Transform);
  }

  public NVector3 GetPointInCloudFrameAtIndex(int index)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetPointAtIndex(index);
  }

  public NVector3f GetDirectionInWorldFrameAtIndex(int index)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var dir = _octree.GetDirectionAtIndex(index);
    return dir.MapDirectionToWorld(Transform);
  }

  public NVector3f GetDirectionInCloudFrameAtIndex(int index)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetDirectionAtIndex(index);
  }

  /// <summary>
  /// Returns a list with some of the points in this cloud strictly in the
  /// same order as in the point cloud, starting from the given index.
  /// </summary>
  public List<NVector3> GetSubsetOfPointsInCloudFrameStartingFromIndex(int index, int increment)
  {
    int startIdx = (int)Math.Ceiling((double)index / increment) * increment;
    using var readLock = new ScopedReadLock(_cloudLock);
    var allPts = _octree.GetAllPointsAsReference();
    var pts = new List<NVector3>((int)Math.Ceiling((double)(allPts.Count - startIdx) / increment));
    for (int i = startIdx; i < allPts.Count; i += increment)
      pts.Add(allPts[i]);
    return pts;
  }

  public NVector3 GetAveragePointInWorld()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var pt = _octree.GetAllPointsAsReference().Avg();
    return Transform * pt;
  }

  public NVector3 GetClosestPointInWorldTo(in NVector3 refPoint)
  {
    var transform = Transform;
    using var readLock = new ScopedReadLock(_cloudLock);
    // The reference point is moved into cloud frame for the search and the result is moved back to
    // world. An empty cloud gives NVector3.Invalid.
    NVector3 ptInMyFrame = !transform * refPoint;
    var pts = _octree.GetAllPointsAsReference();
    int ptIdx = pts.FindClosestPoint(ptInMyFrame, out double dist);
    if (ptIdx == -1)
      return NVector3.Invalid;
    var retPt = pts[ptIdx];
    return transform * retPt;
  }

  #endregion Points

  #region Directions

  public List<NVector3f> GetAllDirectionsInCloudFrame()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetAllDirectionsAsCopy();
  }

  public List<NVector3f> GetAllDirectionsInCloudFrameAsReference()
  {
    return _octree.GetAllDirectionsAsReference();
  }

  public List<NVector3f> GetDirectionsInCloudFrame(ICollection<int> indices)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetDirectionsForIndices(indices);
  }

  public List<NVector3f> GetDirectionsInCloudFrameStartingFromIndex(int index)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetDirectionsStartingFromIndex(index);
  }

  /// <summary>
  /// Gets a memory object containing the remaining directions in the cloud starting at the given index in cloud frame.
  /// </summary>
  /// <remarks>
  /// This returns a "View" of the backing data that points directly into the backing buffer
  /// </remarks>
  public Memory<NVector3f> GetDirectionSliceInCloudFrameStartingFromIndex(int index)
  {
    return _octree.GetDirectionSliceStartingFromIndex(index);
  }

  public List<NVector3f> GetAllDirectionsInWorldFrame()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var dirs = _octree.GetAllDirectionsAsReference();
    return dirs?.MapDirectionsToWorld(Transform);
  }

  public List<NVector3f> GetAllDirectionsInWorldFrame(int maxPointCount)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var dirs = _octree.GetAllDirectionsAsReference();
    if (dirs == null)
      return null;
    if (dirs.Count <= maxPointCount)
    {
      return dirs.MapDirectionsToWorld(Transform);
    }
    dirs = _octree.GetAllDirectionsAsCopy();
    dirs.GetLimitedSubset(maxPointCount);
    return dirs.MapDirectionsToWorld(Transform, false);
  }

  public List<NVector3f> GetDirectionsInWorldFrame(ICollection<int> indices)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var dirs = _octree.GetDirectionsForIndices(indices);
    return dirs?.MapDirectionsToWorld(Transform, false);
  }

  public List<NVector3f> GetSubsetOfDirectionsInCloudFrameStartingFromIndex(int index, int increment)
  {
    using var readLock = new ScopedReadLock(_cloudLock);

    int startIdx = (int)Math.Ceiling((double)index / increment) * increment;
    var allDirs = _octree.GetAllDirectionsAsReference();
    if (allDirs == null)
      return null;
    var dirs = new List<NVector3f>((int)Math.Ceiling((double)(allDirs.Count - startIdx) / increment));
    for (int i = startIdx; i < allDirs.Count; i += increment)
      dirs.Add(allDirs[i]);
    return dirs;
  }

  public List<NVector3f> GetDirectionsInWorldFrameStartingFromIndex(int index)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var dirsInCloudFrame = _octree.GetDirectionsStartingFromIndex(index);
    return dirsInCloudFrame?.MapDirectionsToWorld(Transform, false);
  }

  /// <summary>
  /// This does the average of all directions in the cloud, which is <b>not</b> supposed to be a unit vector.
  /// </summary>
  /// <returns></returns>
  public NVector3f GetAverageDirectionInWorld()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    if (!Metadata.HasFlag(CloudMetadata.HasDirections))
      return NVector3f.Invalid;
    var dir = _octree.GetAverageDirection();
    return Transform.MultiplyRot(dir).Normalize();
  }

  #endregion Directions

  #region intensities

  public List<byte> GetAllIntensities()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetAllIntensitiesAsCopy();
  }

  public List<byte> GetAllIntensitiesAsReference()
  {
    return _octree.GetAllIntensitiesAsReference();
  }

  public List<byte> GetIntensities(IEnumerable<int> indices)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetIntensitiesForIndices(indices);
  }

  public List<byte> GetIntensitiesStartingFromIndex(int idx)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetIntensitiesStartingFromIndex(idx);
  }

  /// <summary>
  /// Gets a memory object containing the remaining intensities in the cloud starting at the given index in cloud frame.
  /// </summary>
  /// <remarks>
  /// This returns a "View" of the backing data that points directly into the backing buffer
  /// </remarks>
  public Memory<byte> GetIntensitySliceStartingFromIndex(int index)
  {
    return _octree.GetIntensitySliceStartingFromIndex(index);
  }

  #endregion intensities

  #region errors

  public List<double> GetAllErrors()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetAllErrorsAsCopy();
  }

  public List<double> GetAllErrorsAsReference()
  {
    return _octree.GetAllErrorsAsReference();
  }

  public List<double> GetErrorsStartingFromIndex(int idx)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetErrorsStartingFromIndex(idx);
  }

  public Memory<double> GetErrorSliceStartingFromIndex(int idx)
  {
    return _octree.GetErrorSliceStartingFromIndex(idx);
  }

  /// <summary>
  /// Gets a memory range referencing the selected chunk of the error data for this cloud.
  /// </summary>
  public Memory<double> GetErrorSliceInRange(int startIndex, int endIndex)
  {
    return _octree.GetErrorSliceInRange(startIndex, endIndex);
  }

  public double GetError(int index)
  {
    return _octree.GetErrorAtIndex(index);
  }

  public List<double> GetErrors(IEnumerable<int> indices)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetErrorsForIndices(indices);
  }

  #endregion errors

  #region qualities

  public List<byte> GetAllQualities()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetAllQualitiesAsCopy();
  }

  public List<byte> GetAllQualitiesAsReference()
  {
    return _octree.GetAllQualitiesAsReference();
  }

  public List<byte> GetQualitiesStartingFromIndex(int idx)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetQualitiesStartingFromIndex(idx);
  }

  /// <summary>
  /// Gets a memory object containing the remaining qualities in the cloud starting at the given index in cloud frame.
  /// </summary>
  /// <remarks>
  /// This returns a "View" of the backing data that points directly into the backing buffer
  /// </remarks>
  public Memory<byte> GetQualitySliceStartingFromIndex(int index)
  {
    return _octree.GetQualitySliceStartingFromIndex(index);
  }

  public List<byte> GetQualities(IEnumerable<int> indices)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetQualitiesForIndices(indices);
  }

  /// <summary>
  /// Returns the number of boundary points that are in the point cloud.
  /// </summary>
  /// <returns></returns>
  public int GetNumberOfBoundaryPoints()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetAllBoundaryIndicesAsReference()?.Count ?? 0;
  }

  public bool HasBoundaryPoints()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetAllBoundaryIndicesAsReference()?.Any() ?? false;
  }

  /// <summary>
  /// A potentially expensive method. Gets all of the pts in the cloud that are boundaries <b>in cloud frame</b>.
  /// </summary>
  /// <returns></returns>
  public List<NVector3> GetAllBoundaryPointsInCloudFrame()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    return _octree.GetAllBoundaryPointsAsCopy();
  }

  /// <summary>
  /// Boundary indices are renumbered by position in indicesToRetrieve, so they match the returned
  /// lists.
  /// </summary>
  private CloudData GetAllMetadataInCloudFrame(IList<int> indicesToRetrieve)
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var pts = GetPointsInCloudFrame(indicesToRetrieve);
    var directions = GetDirectionsInCloudFrame(indicesToRetrieve);
    var qualities = GetQualities(indicesToRetrieve);
    var intensities = GetIntensities(indicesToRetrieve);
    var errors = GetErrors(indicesToRetrieve);
    var boundaryIndices = new HashSet<int>();
    var oldBoundaryIndices = _octree.GetAllBoundaryIndicesAsReference();
    for (int i = 0; i < indicesToRetrieve.Count; ++i)
    {
      if (oldBoundaryIndices.Contains(indicesToRetrieve[i]))
        boundaryIndices.Add(i);
    }

    return new CloudData(pts, directions, errors, boundaryIndices, intensities, qualities);
  }

  #endregion qualities

  #region BoundingBox
  public BoundingBox GetBoundingBoxInWorld()
  {
    using var readLock = new ScopedReadLock(_cloudLock);
    var bbox = _octree.GetBoundingBox();
    bbox.Map(Transform);
    return bbox;
  }

  #endregion

  #region clipping
  /// <summary>
  /// Gets the clipping parameters for the given transforms, assuming that each clipping transform uses its local Z axis as the clipping normal.
  /// </summary>
  /// <param name="clippingTransforms"></param>
  /// <param name="coefficients"></param>
  public void GetClippingParameters(
    IReadOnlyList<NTransform> clippingTransforms,
    out List<NVector4> coefficients
  )
  {
    // Each clip plane is the local Z axis of its transform, expressed in cloud frame. The origin
    // term is chosen so that normal·p + origin is 0 at the transform's translation.
    using var readLock = new ScopedReadLock(_cloudLock);
    coefficients = new List<NVector4>(clippingTransforms.Count);
    var myInverse = !Transform;
    foreach (var currentClippingTransform in clippingTransforms)
    {
      var changeOfCoordsForClippingTransform = myInverse * currentClippingTransform;
      var clippingNormal = changeOfCoordsForClippingTransform.GetZAxis();
      var clippingOrigin = -clippingNormal.Dot(changeOfCoordsForClippingTransform.GetTranslation());
      coefficients.Add(new NVector4(clippingNormal, clippingOrigin));
    }
  }
  #endregion

  #region DeletionLogic

  public bool CanPointsBeDeleted(MetrologyBuilding bld, out string reasonKey)
  {
    reasonKey = null;

    HashSet<Toy> inputs;
    // For clouds that have inputs, every upstream input must allow deletion, not just this cloud.
    if (this is CloudWithInputs cld)
      inputs = cld.GetUpstreamInputs(true);
    else
      inputs = [this];

    bool isControlNodeActive = bld.IsControlNodeActive();
    foreach (var input in inputs)
    {
      reasonKey = CanDeletePointFromToy(input, isControlNodeActive);
      if (reasonKey != null)
        return false;
    }

    return true;
  }

  private static string CanDeletePointFromToy(Toy candidate, bool isControlNodeActive)
  {
    if (candidate.Locked && isControlNodeActive)
    {
      return Strings.CantDeleteObjectLocked;
    }

    // A computed output that is not its own computable cannot be edited directly.
    if (candidate is ICanBeComputableOutput { MyComputable: not null } output && output.MyComputable != output)
    {
      return Strings.CantDeleteComputedOutput;
    }

    return null;
  }

  public bool CanBoundariesBeDeleted(MetrologyBuilding bld, out string reasonKey)
  {
    reasonKey = null;

    HashSet<Toy> inputs;
    if (this is CloudWithInputs cld)
      inputs = cld.GetUpstreamInputs(true);
    else
      inputs = [this];

    bool isControlNodeActive = bld.IsControlNodeActive();
    foreach (var input in inputs)
    {
      reasonKey = CanDeletePointFromToy(input, isControlNodeActive);
      if (reasonKey != null)
        return false;

      // Boundary removal also requires that every input actually stores boundaries.
      if (input is ScanPassToy scanPass && !scanPass.GetMetadataInUse.HasFlag(CloudMetadata.HasBoundays))
      {
        reasonKey = Strings.CantDeleteNoBoundaries;
        return false;
      }

      if (input is Cloud cloud && !cloud.Metadata.HasFlag(CloudMetadata.HasBoundays))
      {
        reasonKey = Strings.CantDeleteNoBoundaries;
        return false;
      }
    }

    return true;
  }

  private CloudDeletionInfo DeletePointsByVolumes(List<SelectionOperation> operations, out bool deleteEntireCloud)
  {
    if (operations.Count == 0)
    {
      deleteEntireCloud = false;
      return null;
    }

    using var writeLock = new ScopedWriteLock(_cloudLock);
    var indicesToDelete = GetSelectedIndices(operations);

    // Selecting every point is reported as deleting the whole cloud, and no points are removed
    // here.
    if (indicesToDelete.Count == _octree.PointCount)
    {
      // Entire cloud should be deleted
      deleteEntireCloud = true;
      return null;
    }

    if (indicesToDelete.Count == 0)
    {
      deleteEntireCloud = false;
      return null;
    }

    deleteEntireCloud = false;
    return DeleteIndices(indicesToDelete);
  }

  /// <summary>
  /// Operations are applied in order. A Begin operation only sets the boundary mode for the ones
  /// after it. An inversion replaces the selection with its complement within the candidates. A
  /// volume adds to the selection, or subtracts from it.
  /// </summary>
  private HashSet<int> GetSelectedIndices(List<SelectionOperation> operations)
  {
    var indicesToDelete = new HashSet<int>();
    HashSet<int> candidateIndices = null;
    bool operateOnBoundaries = false;
    var points = _octree.GetAllPointsAsReference();
    var directions = _octree.GetAllDirectionsAsReference();

    for (var i = 0; i < operations.Count; i++)
    {
      var operation = operations[i];

      // Check for begin, which just sets values for the following items
      if (operation is BeginSelectionOperation begin)
      {
        operateOnBoundaries = begin.OperateOnBoundariesOnly;
        continue;
      }

      // The candidate set is rebuilt for each operation, so an earlier narrowing does not carry
      // over to the next one.
      if (operateOnBoundaries)
        candidateIndices = GetAllBoundaryIndices() ?? [];
      else
        candidateIndices = new HashSet<int>(GetAllIndices());

      // Check for a selection inversion
      if (operation is SelectionInversion inversion)
      {
        if (inversion.ShowingBoundariesOnly && !operateOnBoundaries)
          candidateIndices.IntersectWith(GetAllBoundaryIndices());

        // Everything that isn't in the selection should be selected
        candidateIndices.ExceptWith(indicesToDelete);
        indicesToDelete = candidateIndices;
      }
      else
      {
        // Just a selection volume
        var vol = (CloudSelectionVolume)operation;
        vol = vol.GetCopyMappedFromWorldToFrame(Transform);

        // Select all new indices if this is an additive selection
        // Remove from current selection if this is a subtractive selection
        if (!vol.IsAdditive)
          candidateIndices = indicesToDelete; // Only subtract from current selection

        if (vol.ShowingBoundariesOnly && !operateOnBoundaries)
          candidateIndices.IntersectWith(GetAllBoundaryIndices());

        List<int> indicesSelectedByThisOperation;
        if (vol is NonConvexFrustumCloudSelectionVolume nonconvex)
        {
          indicesSelectedByThisOperation = nonconvex.GetIndicesInVolume(candidateIndices, points, directions, false);
        }
        else
        {
          if (vol is CloudSelectionCylinder cyl)
          {
            indicesSelectedByThisOperation = _octree.GetIndicesWithinCylinder<List<int>>(cyl.Ray, CloudSelectionCylinder.Radius);
          }
          else
          {
            var convex = (ConvexFrustumCloudSelectionVolume)vol;
            indicesSelectedByThisOperation = _octree.GetIndicesAbovePlanes<List<int>>(convex.PlaneCoefficients);
          }

          // At the end of this, only boundaries that were in the candidate set should be included
          indicesSelectedByThisOperation.RemoveAll(idx => !candidateIndices.Contains(idx));

          // Filter out all directions that do not match the threshold
          if (vol.FiltersDirections && directions != null)
            indicesSelectedByThisOperation.RemoveAll(idx => !vol.DoesDirectionPassAngleFilter(directions, idx));
        }

        // If the selection (the current thing being modified) is additive, new indices are added
        // If the selection is subtractive, new indices are removed
        if (vol.IsAdditive)
          indicesToDelete.UnionWith(indicesSelectedByThisOperation);
        else
          indicesToDelete.ExceptWith(indicesSelectedByThisOperation);
      }
    }
    return indicesToDelete;
  }

  private HashSet<int> RemoveBoundariesByVolumes(List<SelectionOperation> operations)
  {
    if (operations.Count == 0)
    {
      return null;
    }

    using var writeLock = new ScopedWriteLock(_cloudLock);
    var boundariesToRemove = GetSelectedIndices(operations);

    if (boundariesToRemove.Count == 0)
    {
      return null;
    }

    DeleteBoundaries(boundariesToRemove);
    return boundariesToRemove;
  }

  /// <summary>
  /// Deletes all of the indices given indices from the cloud.  If indices is a list, then
  /// indices will be actively sorted in place. This is a potentially expensive operation for cloud points. It's better to set metadata value from the subsequent flattened scan pass or cloud from cloud points.
  /// </summary>
  /// <param name="indices"></param>
  /// <returns></returns>
  public CloudDeletionInfo DeleteIndices(ICollection<int> indices)
  {
    // The indices are sorted before removal. A List argument is sorted in place, which reorders
    // the caller's list. The smallest index marks where the cached data becomes stale.
    if (indices.Count == 0)
      return null;

    // Actively sort the indices in place if this is a list
    // In most cases it is, and I don't see any cases where it shouldn't be a list
    List<int> sortedIndices;
    switch (indices)
    {
      case List<int> list:
        list.Sort();
        sortedIndices = list;
        break;
      default:
        sortedIndices = indices.ToList();
        sortedIndices.Sort();
        break;
    }

    using var writeLock = new ScopedWriteLock(_cloudLock);
    var removedCloudData = _octree.RemoveIndices(sortedIndices);
    var deletionInfo = new CloudDeletionInfo
    {
      Cloud = this,
      CloudData = removedCloudData
    };
    OnPointsDeletedOrReplaced(sortedIndices[0]);
    return deletionInfo;
  }

  public void DeleteBoundaries(ICollection<int> indices)
  {
    using var writeLock = new ScopedWriteLock(_cloudLock);
    _octree.RemoveBoundaries(indices);
    OnBoundariesDeletedOrReplaced();
  }

  public void DeleteWorldPoints(List<NVector3> pts)
  {
    var ptsInCloudFrame = pts.MapPointsFromWorld(Transform, false);
    DeletePointsInCloud(ptsInCloudFrame);
  }

  public void DeletePointsInCloud(List<NVector3> pts)
  {
    using var writeLock = new ScopedWriteLock(_cloudLock);
    // The points must match stored points for their indices to be found. Points that are not found
    // are not deleted.
    var indicesToDelete = GetIndicesFromPoints(pts);
    DeleteIndices(indicesToDelete);
  }

  public void Clear()
  {
    using var clock = new ScopedWriteLock(_cloudLock);
    _octree.Clear();
    MarkAllDataChanged();
  }

  public static List<CloudDeletionInfo> RemoveCloudPointsByVolumes(
    Building bld,
    Dictionary<Toy, List<SelectionOperation>> selectionOperationLookup,
    out List<Cloud> cloudsToDelete,
    out Dictionary<ScanPassToy, List<SelectionOperation>> operationsAdded
  )
  {
    var inputs = new List<Thing>();
    cloudsToDelete = null;
    List<CloudDeletionInfo> deletionInfos = null;
    operationsAdded = null;

    foreach (var (toy, operations) in selectionOperationLookup)
    {
      if (toy is ScanPassToy sp)
      {
        // For scan passes, keep the operations and save them as selection operations for the scan pass.
        var modifiedOps = new List<SelectionOperation>();

        foreach (var op in operations)
        {
          if (op is CloudSelectionVolume vol)
            modifiedOps.Add(vol.GetCopyMappedFromWorldToFrame(sp.Transform));
          else
            modifiedOps.Add(op);
        }

        // A null entry is appended after each batch of operations for a scan pass.
        modifiedOps.Add(null);

        sp.AddSelectionOperations(modifiedOps);
        if (operationsAdded == null)
          operationsAdded = new Dictionary<ScanPassToy, List<SelectionOperation>> { { sp, modifiedOps } };
        else
          operationsAdded[sp] = modifiedOps;
      }
      else
      {
        var cld = (Cloud)toy;
        var deletionInfo = cld.DeletePointsByVolumes(operations, out bool deleteEntireCloud);
        if (deleteEntireCloud)
        {
          if (cloudsToDelete == null)
            cloudsToDelete = [cld];
          else
            cloudsToDelete.Add(cld);
        }
        else if (deletionInfo != null)
        {
          if (deletionInfos == null)
            deletionInfos = [deletionInfo];
          else
            deletionInfos.Add(deletionInfo);
        }
        else
        {
          // A cloud with nothing deleted is not marked dirty.
          continue;
        }
      }

      // Deleting points can cause issues where cloud displays are stale. Mark everything dirty to fix
      inputs.Add(toy);
    }

    // Only toys that were changed, and all scan passes, are marked dirty, and this happens in one
    // call after the loop.
    bld.ComputeEngine.MarkDirty(inputs);
    return deletionInfos;
  }

  /// <summary>
  /// Returns a dictionary that maps all the points that have been changed as boundaries, which cloud they came from.
  /// </summary>
  public static Dictionary<Cloud, List<NVector3>> RemoveBoundariesByVolumes(
    Building bld,
    Dictionary<Toy, List<SelectionOperation>> selectionOperationMap,
    out Dictionary<ScanPassToy, List<SelectionOperation>> opsAdded
  )
  {
    var inputs = new List<Thing>();
    Dictionary<Cloud, List<NVector3>> pointsWithRemovedBoundaryNormals = null;
    opsAdded = null;

    foreach (var (inputToy, operations) in selectionOperationMap)
    {
      if (inputToy is ScanPassToy sp)
      {
        // For scan passes, keep the operations and save them as selection operations for the scan pass.
        var modifiedOps = new List<SelectionOperation>();

        foreach (var op in operations)
        {
          if (op is CloudSelectionVolume vol)
            modifiedOps.Add(vol.GetCopyMappedFromWorldToFrame(sp.Transform));
          else
            modifiedOps.Add(op);
        }

        modifiedOps.Add(null);

        sp.AddSelectionOperations(modifiedOps);
        if (opsAdded == null)
          opsAdded = new Dictionary<ScanPassToy, List<SelectionOperation>> { { sp, modifiedOps } };
        else
          opsAdded[sp] = modifiedOps;
      }
      else
      {
        var cld = (Cloud)inputToy;
        // The boundaries are removed before their points are read back. Point indices do not
        // change when boundaries are removed, so the points still match.
        var pts = cld.RemoveBoundariesByVolumes(operations);
        // If no pts were changed, don't add it to the output
        if (pts == null || pts.Count <= 0)
          continue;
        // Get the full set of points that are boundaries which we changed as part of the removal operation
        var removedPoints = cld._octree.GetPointsForIndices(pts);
        // Add them to the output
        if (pointsWithRemovedBoundaryNormals == null)
          pointsWithRemovedBoundaryNormals = new Dictionary<Cloud, List<NVector3>> { { cld, removedPoints } };
        else
          pointsWithRemovedBoundaryNormals.Add(cld, removedPoints);
      }

      // Removing boundaries can cause issues where cloud displays are stale. Mark everything dirty to make sure we
      // rerecompute after calls
      inputs.Add(inputToy);
    }

    bld.ComputeEngine.MarkDirty(inputs);
    return pointsWithRemovedBoundaryNormals;
  }
    #endregion

    #endregion

}
