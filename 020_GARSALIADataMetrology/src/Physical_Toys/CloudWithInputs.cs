using GARSALIA.Core;
using GARSALIA.Core.Octrees;
using static GARSALIA.Core.ExtensionMethods.ListExtensions;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using Plane = GARSALIA.Geometry.Plane;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology;

namespace GARSALIA.Data.Metrology.Physical_Toys;

/// <summary>
/// A cloud that takes other clouds and/or scan passes as inputs. Applies given local transform (not job transform dependency) 
/// when re-building cloud data.
/// </summary>
[Blur("CloudWithInputs", 0)]
public class CloudWithInputs : Cloud, IMeasurementTarget
{
    public const double MinVoxelSize = 0.0005;
    public const double DefaultVoxelSize = 0.004;
    private LastComputedCloudInfo _lastComputeInfo = null;
    private readonly object _computeLock = new();
    private static readonly List<PrescribedChild> _prescribedInputs = [PrescribedChild.ClippingPlaneBucket, PrescribedChild.InputBucket];
    private static readonly List<PrescribedChild> _prescribedOutputs = [PrescribedChild.Target];

    #region Constructors
    public CloudWithInputs(string name, double voxelSize, bool preserveRawData) : base(name)
    {
        // A voxel size of zero means no voxelizing. DesiredVoxelSize still gets the default so it
        // can be used if Voxelize is turned on later.
        DesiredVoxelSize = voxelSize == 0 ? DefaultVoxelSize : voxelSize;
        Voxelize = voxelSize != 0;
        PreserveRawDataOnSave = preserveRawData;
        CloudType = global::CloudType.MeasuredCloud;
        MyComputable = this;

        if (voxelSize == 0)
            _octree = new Octree(DefaultVoxelSize);
        else
            _octree = new VoxelOctree(voxelSize);

        ClippingPlaneOffset = 0.1;
    }

    public CloudWithInputs(CloudWithInputs other) : base(other)
    {
        DesiredVoxelSize = other.DesiredVoxelSize;
        ClippingPlaneOffset = other.ClippingPlaneOffset;
        Voxelize = other.Voxelize;

        // DO NOT call _octree = other.Duplicate() or _octree.RemoveUnused... this will be garbage 
        // We MUST Recompute from the new Drills. DuplicateStage handles the recreation.

        _lastComputeInfo = other._lastComputeInfo?.MakeDeepCopy();
        MyComputable = this;
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);

        s.Write(DesiredVoxelSize);

        // NOTE: This is actually important even when duplicating (see ScanningData.OnDuplicatedPreRename)
        if (s.UserInfo is not GarsaliaDuplicationUserInfo { DuplicateMeasurements: false })
            s.Write(_lastComputeInfo);
        else
            s.Write(null);

        s.Write(ClippingPlaneOffset);

        s.Write(PreserveRawDataOnSave);
    }

    // v4+, but should be removed whenever older file support is deemed unnecessary, as this is only supposed to be
    // called when file is either first opened (up-to date) or constructed via CloudWithInputs(other).
    protected CloudWithInputs(BlurSerializer s) : base(s)
    {
        Voxelize = _octree is VoxelOctree;

        // Files saved before schema 10 hold none of the following fields; the desired size is then
        // taken from the loaded octree.
        if (s.GetSavedSchema(typeof(Cloud)) < 10)
        {
            DesiredVoxelSize = _octree.VoxelSize;
            MyComputable = this;
            return;
        }
        else
        {
            DesiredVoxelSize = s.ReadDouble();
            _lastComputeInfo = (LastComputedCloudInfo)s.ReadObject();
            ClippingPlaneOffset = s.ReadDouble();
            PreserveRawDataOnSave = s.ReadBool();
        }

        MyComputable = this;
    }
    #endregion

    public override void OnGraphDeserialized(BlurSerializer s)
    {
        base.OnGraphDeserialized(s);

        // The temp file starts with a saved time and then either a double.MaxValue marker or
        // sixteen doubles, and both are read only to advance the stream. The clipping offset is
        // then read from the serializer s, not from this file.
        var tempPath = Path.Combine(ScanPassToy.PassFolder, $"{SerialNumber}.temp");
        if (!File.Exists(tempPath))
            return;

        using var fileStream = new FileStream(tempPath, FileMode.Open);
        using var reader = new BinaryReader(fileStream);

        var lastSaveTime = DateTime.FromBinary(reader.ReadInt64());

        double desiredVoxelSize = reader.ReadDouble();
        if (desiredVoxelSize != double.MaxValue)
        {
            double[] unusedTransform =
            [
                desiredVoxelSize, reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(),
                reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(),
                reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(),
                reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble()
            ];
        }
        ClippingPlaneOffset = s.ReadDouble();
    }

    #region Properties
    /// <summary>
    /// Whether to keep the captured raw point data when the project is saved.
    /// </summary>
    public bool PreserveRawDataOnSave { get; set; }

    /// <summary>
    /// If true, point data will be stored in an Octree. If false, it'll be in a list.
    /// </summary>
    public bool Voxelize { get; set; }

    /// <summary>
    /// The <see cref="VoxelOctree.VoxelSize"/> is looked up from this variable, because <see cref="VoxelOctree.VoxelSize"/> can be increased
    /// if the node count exceeds al configured limit. See <see cref="VoxelOctree.AddData(int, Memory{NVector3}, Memory{NVector3f}, Memory{double}, HashSet{int}, Memory{byte}, Memory{byte})"/>
    /// </summary>
    public double DesiredVoxelSize { get; set; }

    /// <summary>
    /// The VoxelSize of this cloud, which is either a multiple of <see cref="DesiredVoxelSize"/> or equal to it.
    /// </summary>
    public double CurrentVoxelSize => _octree is VoxelOctree vox ? vox.VoxelSize : 0;

    /// <summary>
    /// True if cloud is of type VoxelOctree.
    /// </summary>
    public bool IsVoxelized => _octree is VoxelOctree;

    /// <summary>
    /// Offset used for all clipping planes
    /// </summary>
    public double ClippingPlaneOffset { get; set; }

    /// <returns>
    /// Sum of raw or kept filtered point count of input passes and point count of inputs clouds (clouds are expected to already be voxelized if Octree) 
    /// </returns>
    public ulong GetInputPointCount()
    {
        using (new ScopedReadLock(_cloudLock))
        {
            // Nested inputs flatten intermediate CloudWithInputs into their leaf passes and
            // clouds, so shared leaves are counted once.
            var inputs = GetInputCloudsAndScanPassesNested();
            ulong sum = 0;

            foreach (var input in inputs)
            {
                if (input is Cloud cloud)
                    sum += (ulong)cloud.PointCount;
                else if (input is ScanPassToy altinput)
                    sum += (ulong)(altinput.ShouldHaveFilteredData ? altinput.PointCount : altinput.RawPointCount);
            }

            return sum;
        }
    }
    #endregion

    #region Public Methods
    public override IReadOnlyList<PrescribedChild> GetPrescribedOutputs() => _prescribedOutputs;

    public override IReadOnlyList<PrescribedChild> GetPrescribedInputs() => _prescribedInputs;

    public override HashSet<Toy> GetOutputs() => new();

    public override HashSet<Toy> GetInputs() => this.DefaultInputs();

    public InputBucket GetInputBucket() => (InputBucket)GetPrescribedChildsToy(PrescribedChild.InputBucket);

    public InputBucket GetClippingPlaneBucket() => (InputBucket)GetPrescribedChildsToy(PrescribedChild.ClippingPlaneBucket);

    /// <summary>
    /// WARNING: Does not check data-integrity!
    /// </summary>
    public HashSet<Cloud> GetInputClouds() => GetInputBucket().GetChildToysOfTypeAndDrillContainers<Cloud>();

    public HashSet<ScanPassToy> GetInputScanPasses() => GetInputBucket().GetChildToysOfTypeAndDrillContainers<ScanPassToy>();

    public List<Toy> GetInputCloudsAndScanPasses()
    {
        var scanPasses = new List<Toy>();
        var bucket = GetInputBucket();

        scanPasses.AddRange(bucket.GetChildToysOfTypeAndDrillContainers<Cloud>());
        scanPasses.AddRange(bucket.GetChildToysOfTypeAndDrillContainers<ScanPassToy>());
        return scanPasses;
    }

    public HashSet<Toy> GetInputCloudsAndScanPassesNested()
    {
        HashSet<Toy> toyset = [];
        GetInputCloudsAndScanPassesNestedInternal(toyset);
        return toyset;
    }

    private void GetInputCloudsAndScanPassesNestedInternal(HashSet<Toy> set)
    {
        var bucket = GetInputBucket();

        set.UnionWith(bucket.GetChildToysOfTypeAndDrillContainers<ScanPassToy>());

        var clouds = bucket.GetChildToysOfTypeAndDrillContainers<Cloud>();
        foreach (var c in clouds)
        {
            // Nested clouds with inputs are replaced by their own inputs and never added
            // themselves. The set removes leaves reached by more than one path.
            if (c is CloudWithInputs cwi)
                cwi.GetInputCloudsAndScanPassesNestedInternal(set);
            else
                set.Add(c);
        }
    }

    public override void MakeRequiredChildren()
    {
        base.GetPrescribedChildsToyOrAdd(PrescribedChild.InputBucket);
        base.GetPrescribedChildsToyOrAdd(PrescribedChild.ClippingPlaneBucket);
    }

    public override Cubby MakePrescribedChild(PrescribedChild pc)
    {
        if (pc == PrescribedChild.InputBucket || pc == PrescribedChild.ClippingPlaneBucket)
            return AddPrescribedChild(new InputBucket(), pc, true);

        return base.MakePrescribedChild(pc);
    }

    /// <summary>
    /// Needs at least one cloud or pass; when both are empty First throws. Compute calls this only
    /// after rejecting an empty input list.
    /// </summary>
    private static bool DoAllInputsHaveSameOffsets(ICollection<Cloud> clouds, ICollection<ScanPassToy> passes)
    {
        double refPlanar, refRadial;
        if (clouds.Any())
        {
            refPlanar = clouds.First().PlanarOffset;
            refRadial = clouds.First().RadialOffset;
        }
        else
        {
            refPlanar = passes.First().PlanarOffset;
            refRadial = passes.First().RadialOffset;
        }

        if (clouds.Any(cld => !cld.PlanarOffset.IsEqualWithinTolerance(refPlanar) || !cld.RadialOffset.IsEqualWithinTolerance(refRadial)))
            return false;

        if (passes.Any(pass => !pass.PlanarOffset.IsEqualWithinTolerance(refPlanar) || !pass.RadialOffset.IsEqualWithinTolerance(refRadial)))
            return false;

        return true;
    }

    public List<PlaneToy> GetAllClippingPlaneToys()
    {
        var cplanesBucket = GetClippingPlaneBucket();

        // Planes that come from constructions are resolved to their physical PlaneToy; plain
        // PlaneToys are added after them.
        var hcPlanes = cplanesBucket.GetChildToysOfTypeAndDrillContainers<GeometryConstruction>()
            .Where(c => c.GetActualBehavior() is PlaneBehavior)
            .Select(feat => (PlaneToy)feat.GetActualPhysicalToy()).ToList();

        hcPlanes.AddRange(cplanesBucket.GetChildToysOfTypeAndDrillContainers<PlaneToy>());

        return hcPlanes;
    }

    public List<PlaneToy> GetValidClippingPlaneToys()
    {
        var cplanes = GetAllClippingPlaneToys();
        // PlaneToy does interrogate any FeaturePoint inputs. Invalid if those are invalid. Also,
        // belongs to a GeometryConstruction with nominal inputs, which is separate from this.
        cplanes.RemoveAll(pl => !pl.Valid);
        return cplanes;
    }

    private List<NVector4> GetValidClippingPlaneInfoInWorld()
    {
        List<PlaneToy> cplanes = GetValidClippingPlaneToys();

        if (!cplanes.Any())
            return null;

        var planeCoefs = new List<NVector4>(cplanes.Count);
        NVector3 vec = default;
        double d = default;

        foreach (var plane in cplanes)
        {
            var transformed = plane.GetPlane();
            transformed.GetCoefficients(ref vec, ref d);

            // The offset is subtracted from the plane constant, which moves each clip boundary
            // along the plane normal by ClippingPlaneOffset.
            planeCoefs.Add(new NVector4(vec, d - ClippingPlaneOffset));
        }

        return planeCoefs;
    }

    /// <summary>
    /// To be called only if this is not a MeasurementData (i.e. a child of another CloudWithInputs) 
    /// to eliminate duplicate rebuilds. That function updates this instance's transform directly already,
    /// while child instances or pass instances update using the return dictionary. If all else fails, uses
    /// full product transform in lieu of pulling point coordinates from the source cloud and filtering, 
    /// wherever still necessary.
    /// </summary>
    public override bool ComputeByOnlyTransformingIfPossible(ComputeInformation computeInfo, Dictionary<INTransform, NTransform> movingInstsAndDeltaTransforms)
    {
        // The compute lock keeps this transform-only update from interleaving with a full Compute.
        using (new ScopedLock(_computeLock))
        {
            // most likely single product transform
            var scaleTransform = GetCommonTransformFromAllContributors(movingInstsAndDeltaTransforms);

            // Do normal behavior
            if (scaleTransform == null)
                return false;

            TransformToy(scaleTransform);

            // You might be thinking, hey, this doesn't adjust the clipping plane feature transforms, but it doesn't matter.
            // We use what they are when we go to build this cloud next time, so it's self-correcting and doesn't cause a drift error
            return true;
        }
    }

    public void FinishReceiving()
    {
        _octree.ClearBuffers();
        _ptsBuffer = null;
        _dirsBuffer = null;
    }

    NVector3[] _ptsBuffer;
    NVector3f[] _dirsBuffer;

    public override string Compute(ComputeInformation computeInfo)
    {
        using (new ScopedLock(_computeLock))
        {
            if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
                return Strings.License_does_not_include_cloud_operations;

            var inputs = GetInputBucket()?.GetChildToysAndDrillContainersOrdered();

            if (inputs == null)
                return null;

            var numInputs = inputs.Count;

            if (numInputs == 0)
            {
                this.Reset();
                return null;
            }

            // Duplicate references collapse in the sets. The count check below therefore flags
            // input children that are neither a pass nor a cloud.
            var toyset = new HashSet<ScanPassToy>(inputs.OfType<ScanPassToy>());
            var inputCloudsSet = new HashSet<Cloud>(inputs.OfType<Cloud>());

            int count = toyset.Count + inputCloudsSet.Count;

            if (numInputs > count)
            {
                this.Reset();
                Valid = false;
                return Strings.Invalid_inputs;
            }

            if (inputCloudsSet.Any(cld => !cld.Valid))
            {
                this.Reset();
                Valid = false;
                return Strings.Invalid_inputs;
            }

            if (!DoAllInputsHaveSameOffsets(inputCloudsSet, toyset))
            {
                this.Reset();
                Valid = false;
                return Strings.AllCloudOffsetsMustMatch;
            }

            var clippingInfo = GetValidClippingPlaneInfoInWorld();

            foreach (var pass in toyset)
                pass.AcquireUpgradeableReadLock();

            foreach (var cld in inputCloudsSet)
                cld.AcquireReadLock();

            var metaList = new List<CloudMetadata>(count);

            metaList.AddRange(inputCloudsSet.Select(cld => cld.Metadata));
            metaList.AddRange(toyset.Select(pass => pass.GetMetadataInUse));

            var commonMetadata = CloudMetadataHelper.GetCommonMetadata(metaList);

            bool cloudIsBeingReused = true;
            var currentMetadata = Metadata;
            var diff = currentMetadata ^ commonMetadata;

            // A bit differs between the cached and incoming metadata sets; reuse is dropped only
            // when the inputs now carry a channel this cloud lacks, since the existing points have
            // no values for it.
            if (diff > 0)
            {
                if (commonMetadata.HasFlag(CloudMetadata.Directions) && !currentMetadata.HasFlag(CloudMetadata.Directions) ||
                    commonMetadata.HasFlag(CloudMetadata.Qualities) && !currentMetadata.HasFlag(CloudMetadata.Qualities) ||
                    commonMetadata.HasFlag(CloudMetadata.Intensities) && !currentMetadata.HasFlag(CloudMetadata.Intensities) ||
                    commonMetadata.HasFlag(CloudMetadata.Errors) && !currentMetadata.HasFlag(CloudMetadata.Errors) ||
                    commonMetadata.HasFlag(CloudMetadata.BoundaryIndices) && !currentMetadata.HasFlag(CloudMetadata.BoundaryIndices))
                {
                    cloudIsBeingReused = false;
                }
            }

            // No cached record means nothing to reuse: a fresh record is made and the full rebuild
            // path is forced.
            if (_lastComputeInfo == null)
            {
                _lastComputeInfo = new LastComputedCloudInfo();
                cloudIsBeingReused = false;
            }

            // We can't reuse the cloud if the common metadata of the incoming inputs does not include all of the metadata of this cloud.
            // i.e. if this can include metadata that is not in the inputs, then we cannot reuse

            if (cloudIsBeingReused)
                cloudIsBeingReused = _lastComputeInfo.CanReuseCloud(Voxelize, DesiredVoxelSize, toyset, inputCloudsSet, _transform, clippingInfo);
            // Simulated is set from every input on each compute, whether or not the cloud is
            // reused.
            Simulated = inputCloudsSet.Any(cld => cld.Simulated) || toyset.Any(pass => pass.Simulated);

            using (new ScopedWriteLock(_cloudLock))
            {
                if (!cloudIsBeingReused)
                {
                    // Voxelize picks between a plain octree and a voxel grid at DesiredVoxelSize.
                    // The desired size is used, not the current size, because a voxel octree can
                    // enlarge its own size.
                    _octree = !Voxelize ? new Octree(DefaultVoxelSize) : new VoxelOctree(DesiredVoxelSize);
                    _octree.SetMetadata(commonMetadata);

                    // The new cloud frame copies the first pass's transform, or the identity when
                    // there are only clouds, so later incremental adds map into a fixed frame.
                    Transform = toyset.Any() ? new NTransform(toyset.First().Transform) : new NTransform();
                    // Records for inputs that are gone are dropped. Records for inputs still
                    // present are reused, and the per-input code resets them when needed.
                    _lastComputeInfo.RemoveMissingInputs(toyset, inputCloudsSet);
                    _lastComputeInfo.ClippingCoefficients = clippingInfo;
                    _lastComputeInfo.LastVoxelSize = Voxelize ? DesiredVoxelSize : 0;
                    MarkAllDataChanged();
                }
                else if (diff > 0)  // Still need to be able to get to old metadata
                {
                    _octree.SetMetadata(commonMetadata);
                }

                _ptsBuffer ??= new NVector3[2000];
                _dirsBuffer ??= new NVector3f[2000];

                List<NVector4> transformedClippingCoefs = null;
                // If we are reusing the same cloud as was created earlier, we need to get 
                // clipping planes in its reference frame instead of the product frame.
                if (_lastComputeInfo.ClippingCoefficients != null)
                    transformedClippingCoefs = Plane.MapCoefficientsToFrame(_lastComputeInfo.ClippingCoefficients, Transform);

                // Offsets come from the first pass, or if there are no passes from the first
                // cloud. DoAllInputsHaveSameOffsets above already ensured they all agree.
                PlanarOffset = RadialOffset = double.NaN;

                foreach (var pass in toyset)
                {
                    if (double.IsNaN(PlanarOffset))
                    {
                        PlanarOffset = pass.PlanarOffset;
                        RadialOffset = pass.RadialOffset;
                    }
                    ProcessScanPass(pass, cloudIsBeingReused, commonMetadata, transformedClippingCoefs);
                    // Each pass read lock is released as soon as that pass is processed. Passes
                    // and clouds were all locked before reuse was decided, so their state cannot
                    // change in between.
                    pass.ReleaseUpgradeableReadLock();
                    pass.OffloadIfNecessary();
                }

                foreach (var cloud in inputCloudsSet)
                {
                    if (double.IsNaN(PlanarOffset))
                    {
                        PlanarOffset = cloud.PlanarOffset;
                        RadialOffset = cloud.RadialOffset;
                    }
                    ProcessInputCloud(cloud, cloudIsBeingReused, commonMetadata, transformedClippingCoefs);
                    cloud.ReleaseReadLock();
                }
            }

            // Buffers are kept between calls made without compute information, for repeated
            // incremental receiving; FinishReceiving frees them later.
            if (computeInfo != null)
            {
                _ptsBuffer = null;
                _dirsBuffer = null;
            }

            Valid = true;
            return null;
        }
    }

    private void ProcessScanPass(ScanPassToy pass, bool cloudIsBeingReused, CloudMetadata commonMetadata, List<NVector4> clippingInfo)
    {
        var info = _lastComputeInfo.GetPassInfo(pass);

        // On reuse only chunks from the last recorded chunk count onward are fetched, so a pass
        // that only grew is appended rather than rebuilt. On a rebuild it reads from chunk zero.
        var list = pass.GetDataFromIndex(cloudIsBeingReused ? info.LastChunkCount : 0, out var cc);
        // An empty or missing chunk list leaves the pass record untouched, so the next compute
        // retries from the same chunk count.
        if (list is null || list.Count == 0)
        {
            // A file was built referencing a scan pass file that could not be found. The file _may_ eventually exist so we're not considering the file simply invalid.
            return;
        }

        // The chunk count is stored before any points are added; if adding throws, those chunks
        // are still treated as consumed on the next reuse.
        info.LastChunkCount = cc;

        NTransform mappingTransform;
        if (cloudIsBeingReused)
        {
            // transform mapping points from pass reference to cloud reference frame
            mappingTransform = info.TransformRelativeToCloud;
        }
        else
        {
            // transform mapping points from pass reference to cloud reference frame
            mappingTransform = !Transform * pass.Transform;
            info.TransformRelativeToCloud = mappingTransform;
            info.FilterRevision = pass.FilterRevision;
            info.VolumeRevision = pass.VolumeRevision;
        }

        bool needToMap = !mappingTransform.IsIdentity();
        bool needToClip = clippingInfo != null;

        var first = list.FirstOrDefault(ch => ch != null);
        bool singleDirection = first?.ScannerTransform != null;

        // Only when points need neither mapping nor clipping can chunk arrays go to the octree as
        // they are. If chunks have neither a scanner transform nor normals, this falls through to
        // the buffered loop, which derives directions.
        if (!needToMap && !needToClip) // Can just overwrite chunks but need to handle null-ness of NormalDirections
        {
            if (singleDirection || first?.NormalDirections != null)
            {
                if (singleDirection)
                {
                    foreach (var chunk in list)
                    {
                        if (chunk == null)
                            continue;

                        // With a scanner transform the whole chunk shares one direction, kept in
                        // slot zero of the buffer and flagged as single-direction for AddChunk.
                        _dirsBuffer[0] = chunk.ScannerTransform.GetZAxis().Reverse().ToNVector3f().Normalize(); // Taking the Reverse as the model is inside out relative to the scanner
                        _octree.AddChunk(chunk.Points.Count, chunk.Points, true, _dirsBuffer, chunk.Intensities, chunk.Qualities, chunk.Boundaries);
                    }

                    return;
                }

                foreach (var chunk in list)
                {
                    if (chunk == null)
                        continue;

                    _octree.AddChunk(chunk.Points.Count, chunk.Points, false, chunk.NormalDirections, chunk.Intensities, chunk.Qualities, chunk.Boundaries);
                }

                return;
            }
        }

        foreach (var chunk in list)
        {
            if (chunk == null)
                continue;

            int num = chunk.Points.Count;

            // Buffers grow to 120% of the chunk size, e.g. a 5000 point chunk makes 6000 slots, so
            // slightly bigger chunks later need no new arrays. The direction buffer is kept the
            // same length as the point buffer because both are indexed by point.
            if (num > _ptsBuffer.Length)
            {
                // Make buffers larger to avoid reallocating as often
                _ptsBuffer = new NVector3[(int)(num * 1.2)];
                _dirsBuffer = new NVector3f[_ptsBuffer.Length];
            }

            if (singleDirection)
                _dirsBuffer[0] = mappingTransform.MultiplyRot(chunk.ScannerTransform.GetZAxis()).Reverse().ToNVector3f().Normalize();

            // Each index writes only its own buffer slot, so the parallel loop needs no lock. A
            // clipped point is marked invalid and its direction slot is left as it was.
            Parallel.For(0, num, i =>
            {
                _ptsBuffer[i] = needToMap ? mappingTransform * chunk.Points[i] : chunk.Points[i];

                if (clippingInfo != null)
                {
                    foreach (var planeInfo in clippingInfo)
                    {
                        if (Plane.IsPointBelow(_ptsBuffer[i], planeInfo))
                        {
                            _ptsBuffer[i] = NVector3.Invalid;
                            return;
                        }
                    }
                }

                if (!singleDirection && commonMetadata.HasFlag(CloudMetadata.Directions))
                {
                    if (chunk.NormalDirections == null)
                    {
                        // Without direction information, point from the point back towards the origin of the cloud frame.
                        _dirsBuffer[i] = _ptsBuffer[i].Reverse().ToNVector3f().Normalize();
                        return;
                    }

                    _dirsBuffer[i] = needToMap ? mappingTransform.MultiplyRot(chunk.NormalDirections[i]).Normalize() : chunk.NormalDirections[i];
                }
            });

            _octree.AddChunk(num, _ptsBuffer, singleDirection, _dirsBuffer, chunk.Intensities, chunk.Qualities, chunk.Boundaries);
        }
    }

    private void ProcessInputCloud(Cloud inputCloud, bool cloudIsBeingReused, CloudMetadata commonMetadata, List<NVector4> clippingInfo)
    {
        var info = _lastComputeInfo.GetCloudInfo(inputCloud, out bool wasNew);

        int offset;
        NTransform mappingTransform;
        // A cloud seen for the first time, or any full rebuild, starts from index zero with a
        // fresh mapping transform. Otherwise only points past the recorded count are taken.
        if (!wasNew && cloudIsBeingReused)
        {
            offset = info.PointCount;
            // transform mapping points from cloud reference to virtual cloud reference frame
            mappingTransform = info.TransformRelativeToCloud;
        }
        else
        {
            offset = 0;
            mappingTransform = !Transform * inputCloud.Transform;
            info.TransformRelativeToCloud = mappingTransform;
        }

        // When the point count has not grown since the last compute the cloud is skipped. On a
        // rebuild the offset is zero, so this returns only for an input with no points.
        if (offset == inputCloud.PointCount) // register unchanged
            return;

        // Counts and revisions are recorded before the points are added, so the cache reflects
        // this input even if adding fails partway.
        info.PointCount = inputCloud.PointCount;
        info.BoundaryRevision = inputCloud.ModifiedBoundaryRevision;
        info.DirectionRevision = inputCloud.ModifiedDirectionRevision;
        info.PointRevision = inputCloud.ModifiedPointRevision;

        bool needToMap = !mappingTransform.IsIdentity();
        bool needToClip = clippingInfo != null;
        Memory<double> newErrors;
        HashSet<int> newIndices;
        Memory<byte> newIntensities;
        Memory<byte> newQualities;

        if (!needToMap && !needToClip)
        {
            // With nothing to map or clip and nothing added yet, the input's own arrays are passed
            // by reference in one call instead of copied slice by slice.
            if (offset == 0)
            {
                CloudData inputData = new(inputCloud.GetAllPointsInCloudFrameAsReference(), inputCloud.GetAllDirectionsInCloudFrameAsReference(),
                                          inputCloud.GetAllErrorsAsReference(), inputCloud.GetAllBoundaryIndicesAsReference(),
                                          inputCloud.GetAllIntensitiesAsReference(), inputCloud.GetAllQualitiesAsReference());

                _octree.AddData(inputData);
                return;
            }

            newErrors = commonMetadata.HasFlag(CloudMetadata.Errors) ? inputCloud.GetErrorSliceStartingFromIndex(offset) : null;
            newIndices = commonMetadata.HasFlag(CloudMetadata.BoundaryIndices) ? inputCloud.GetBoundaryIndicesStartingFromIndex(offset) : null;
            newIntensities = commonMetadata.HasFlag(CloudMetadata.Intensities) ? inputCloud.GetIntensitySliceStartingFromIndex(offset) : null;
            newQualities = commonMetadata.HasFlag(CloudMetadata.Qualities) ? inputCloud.GetQualitySliceStartingFromIndex(offset) : null;

            var newPointsInCloudFrame = inputCloud.GetPointSliceInCloudFrameStartingFromIndex(offset);
            var newDirsInCloudFrame = commonMetadata.HasFlag(CloudMetadata.Directions) ? inputCloud.GetDirectionSliceInCloudFrameStartingFromIndex(offset) : null;

            _octree.AddData(newPointsInCloudFrame.Length,
                            newPointsInCloudFrame,
                            newDirsInCloudFrame,
                            newErrors,
                            newIndices,
                            newIntensities,
                            newQualities);

            return;
        }

        // These lists are transformed in place by the loop below, so they are expected to be
        // copies rather than the input cloud's storage.
        var points = inputCloud.GetPointsInCloudFrameStartingFromIndex(offset);
        var dirs = commonMetadata.HasFlag(CloudMetadata.Directions) ? inputCloud.GetDirectionsInCloudFrameStartingFromIndex(offset) : null;

        Parallel.For(0, points.Count, i =>
        {
            points[i] = mappingTransform * points[i];

            if (clippingInfo != null)
            {
                foreach (var planeInfo in clippingInfo)
                {
                    // A point on a plane, where the value is exactly zero, is also clipped.
                    // Clipping keeps only points strictly above every plane.
                    if (planeInfo.GetVec3Component.Dot(points[i]) + planeInfo.w <= 0)
                    {
                        points[i] = NVector3.Invalid;
                        return;
                    }
                }
            }

            if (dirs != null)
                dirs[i] = mappingTransform.MultiplyRot(dirs[i]).Normalize();
        });

        newErrors = commonMetadata.HasFlag(CloudMetadata.Errors) ? inputCloud.GetErrorSliceStartingFromIndex(offset) : null;
        newIndices = commonMetadata.HasFlag(CloudMetadata.BoundaryIndices) ? inputCloud.GetBoundaryIndicesStartingFromIndex(offset) : null;
        newIntensities = commonMetadata.HasFlag(CloudMetadata.Intensities) ? inputCloud.GetIntensitySliceStartingFromIndex(offset) : null;
        newQualities = commonMetadata.HasFlag(CloudMetadata.Qualities) ? inputCloud.GetQualitySliceStartingFromIndex(offset) : null;

        // Clipped points stay in the arrays as invalid entries, so all attribute slices keep the
        // same length and order as the points.
        _octree.AddData(points.Count, points.GetInternalArray(), dirs?.GetInternalArray() ?? Memory<NVector3f>.Empty, newErrors, newIndices, newIntensities, newQualities);
    }

    public override void Reset()
    {
        using (new ScopedWriteLock(_cloudLock))
        {
            base.Reset();
            _lastComputeInfo = null;
        }
    }

    /// <summary>
    /// Takes the combined contributors of this cloud's inputs (including recursing multiple layers of clouds)
    /// </summary>
    public override bool GatherContributors(HashSet<INTransform> set, PrescribedChildContext context)
    {
        // _never_ collapse transforms for clouds with inputs. We need to update the clouds to get the position/orientation using the INTransforms.
        // e.g. in SingleTargetRegistrationTool we need to trigger rebuild inputs when targets move, which wouldn't happen if we
        // collapse transforms in this case
        if (context == PrescribedChildContext.ActualChild)
            return false;

        using (new ScopedReadLock(_cloudLock))
        {
            var inputClouds = GetInputClouds();
            var scanPasses = GetInputScanPasses();
            var planes = GetValidClippingPlaneToys();

            foreach (var instr in scanPasses.Select(pass => pass.Instrument))
                set.Add(instr);

            foreach (var inputCloud in inputClouds)
            {
                // An input cloud that cannot report contributors counts as a contributor itself.
                if (!inputCloud.GatherContributors(set, PrescribedChildContext.ToyDependency))
                    set.Add(inputCloud);
            }

            foreach (var plane in planes)
            {
                if (!plane.GatherContributors(set, context))
                    set.Add(plane);
            }

            return true;
        }
    }

    protected override void AppendMeasuredToys(HashSet<MetrologyBuildingToy> measuredToys, RecursionSafetyFast recursionSafety)
    {
        // The guard stops cycles between clouds that feed each other; Pop at the end allows the
        // same cloud again on other branches.
        if (recursionSafety.HaveBeenHereBefore(this))
            return;

        measuredToys.UnionWith(GetInputScanPasses());

        foreach (Cloud inputCloud in GetInputClouds())
        {
            if (inputCloud is CloudWithInputs cwi)
                cwi.AppendMeasuredToys(measuredToys, recursionSafety);
            else if (inputCloud.IsMeasurement())
                measuredToys.Add(inputCloud);
        }

        foreach (Construction cpT in GetClippingPlaneBucket().GetChildToysOfTypeAndDrillContainers<Construction>())
            measuredToys.UnionWith(cpT.GetMeasuredToys());

        recursionSafety.Pop(this);
    }

    public FitResults FitPassesToEachOther(double tolerance, CancellationToken cancelToken = default)
    {
        using (new ScopedWriteLock(_cloudLock))
        {
            var passes = GetInputScanPasses().ToList();

            var arrays = new List<NVector3>[passes.Count];

            for (int i = 0; i < passes.Count; i++)
            {
                var pass = passes[i];

                using (new ScopedUpgradeableReadLock(pass.GetLockObject()))
                {
                    int count = pass.PointCount;
                    var thisPtList = new List<NVector3>(count);
                    arrays[i] = thisPtList;

                    // Every chunk is read from index zero because fitting needs the full pass, not
                    // only new data.
                    var chunkList = pass.GetDataFromIndex(0, out _);

                    foreach (var chunk in chunkList)
                    {
                        if (chunk != null)
                            thisPtList.AddRange(chunk.Points);
                    }

                    pass.OffloadIfNecessary();

                    // map to cloud space and clip if appropriate
                    var passTransformToCloud = !Transform * pass.Instrument.InstTrans;

                    var clipInfoInProductFrame = GetValidClippingPlaneInfoInWorld();

                    if (!((NTransform)passTransformToCloud).IsIdentity() || clipInfoInProductFrame != null)
                    {
                        // Clipping coefficients are mapped to the cloud frame even when there are
                        // none; the mapping gives null for none, which is taken as an empty list.
                        clipInfoInProductFrame = Plane.MapCoefficientsToFrame(clipInfoInProductFrame, Transform) ?? [];

                        Parallel.For(0, thisPtList.Count, j =>
                        {
                            thisPtList[j] = (NTransform)passTransformToCloud * thisPtList[j];

                            foreach (var planeInfo in clipInfoInProductFrame)
                            {
                                if (Plane.IsPointBelow(thisPtList[j], planeInfo))
                                {
                                    thisPtList[j] = NVector3.Invalid;
                                    return;
                                }
                            }
                        });

                        if (clipInfoInProductFrame.Count > 0)
                        {
                            // Removal goes from the end backward so FastRemove, which may move the
                            // last item into the slot, never skips an unchecked point.
                            for (int j = thisPtList.Count - 1; j >= 0; j--)
                            {
                                if (double.IsNaN(thisPtList[j].x)) // Not valid anymore after clipping
                                    thisPtList.FastRemove(j);
                            }
                        }
                    }
                }
            }

            var res = ProviderStubHub.CADAlignment.DoMultiScanAlignment(cancelToken, arrays, tolerance);

            if (res == null || !res.Success)
                return null;

            // The result may hold more transforms than passes, but never fewer, since each pass
            // from index 1 on needs its own.
            if (passes.Count > res.MultiTrans.Count) // Intentionally > instead of != b/c first arrangement is dummy
                return null;

            for (int i = 1; i < passes.Count; i++) // IMPORTANT: Do not adjust for first pass, b/c ScanningPassToy.AdjustmentTransforms should be extrinsic and _only_ what is fitted
            {
                var passT = passes[i];
                // The first pass keeps its adjustment and acts as the fixed reference. Every other
                // pass gets the inverse of its fitted transform, which is in this cloud's frame,
                // wrapped by the transform from the pass's instrument to this cloud.
                passT.AdjustmentTransform = !passT.Instrument.InstTrans * Transform * !res.MultiTrans[i] * !Transform * passT.Instrument.InstTrans;
            }

            return new FitResults { Count = res.Count, Rms = res.Rms, Avg = res.Avg, Max = res.Max };
        }
    }

    public HashSet<Toy> GetUpstreamInputs(bool includeThisAndUpstreamCloudsWithInputs)
    {
        var set = new HashSet<Toy>();
        GetUpstreamInputs(set, includeThisAndUpstreamCloudsWithInputs);

        return set;
    }

    private void GetUpstreamInputs(HashSet<Toy> set, bool includeCloudsWithInputs)
    {
        if (includeCloudsWithInputs)
            set.Add(this);

        foreach (var input in GetInputCloudsAndScanPasses())
        {
            if (input is CloudWithInputs cwi)
                cwi.GetUpstreamInputs(set, includeCloudsWithInputs);
            else
                set.Add(input);
        }
    }

    public bool GetCommonOffsetsFromInputs(out double planarOffset, out double radialOffset)
    {
        planarOffset = radialOffset = double.NaN;

        foreach (var input in GetInputCloudsAndScanPassesNested())
        {
            if (input is ScanPassToy pass1)
            {
                if (double.IsNaN(planarOffset))
                {
                    planarOffset = pass1.PlanarOffset;
                    radialOffset = pass1.RadialOffset;
                    continue;
                }
                if (planarOffset.IsEqualWithinTolerance(pass1.PlanarOffset) && radialOffset.IsEqualWithinTolerance(pass1.RadialOffset))
                    continue;

                return false;

            }

            // Every nested input that is not a pass is treated as a cloud, since the nested set
            // holds only these two kinds.
            var cld = (Cloud)input;
            if (double.IsNaN(planarOffset))
            {
                planarOffset = cld.PlanarOffset;
                radialOffset = cld.RadialOffset;
            }

            else if (!planarOffset.IsEqualWithinTolerance(cld.PlanarOffset) || !radialOffset.IsEqualWithinTolerance(cld.RadialOffset))
                return false;
        }

        return true;
    }
    #endregion

    #region IMeasurementTarget members
    public MetrologyBuildingToy GetMeasurementTarget() => GetInputBucket();

    public HashSet<MetrologyBuildingToy> GetMeasuredToys() => this.GetMeasuredToysInternal();

    public int GetMeasurementCount() => PointCount;

    public bool SinglePointMeasurement => false;

    public bool CanUseTargets => false;

    public bool CanUseClouds => true;
    #endregion
}
