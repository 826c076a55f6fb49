/*
 * Builds a cloud feature that takes point clouds from an input bucket and clipping planes from a
 * second bucket, and keeps a quick preview mesh next to its output cloud. Each cloud gets its own
 * CloudToMeshGenerator. The generator is created on first use and guarded by a per-generator gate.
 * It turns live scan chunks into mesh pieces through two queues and folds them into the preview
 * mesh when a scan pass completes. Changes to the preview mesh settings either adjust stitching on
 * the existing generators or start a rebuild on the thread pool. Long meshing operations go
 * through an entry gate and a completion event, so a new one cancels the previous one and waits
 * for it. Loading goes through FixLegacyFile, which may swap the serializer's stream before the
 * base constructor runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting;
using GARSALIA.Meshing;

namespace GARSALIA.Data.Metrology.Cloud_Stuff
{
    /// <summary>
    /// Clouds in the input bucket feed the output cloud and, when enabled, the quick mesh. Valid
    /// planes found in the clipping-plane bucket define the clipping applied to each input cloud.
    /// </summary>
    [Blur("CloudFeature", 8)]
    [Obsolete]
    public class CloudFeature : MetrologyBuildingToy, IComputableTransformable, IMeasurementTarget, IExportablePoints, IPreviewMesh, IDisposable
    {
        /// <summary>
        /// Shared by every instance and handed out read-only through GetPrescribedInputs and
        /// GetPrescribedOutputs.
        /// </summary>
        private static readonly List<PrescribedChild> _prescribedInputs = new List<PrescribedChild>() { PrescribedChild.clippingPlaneBucket, PrescribedChild.inputBucket };
        private static readonly List<PrescribedChild> _prescribedOutputs = new List<PrescribedChild>() { PrescribedChild.outputCloud, PrescribedChild.quickMesh };

        /// <summary>
        /// Tracks where a cloud's preview mesh data last came from, so rebuilds can skip generators
        /// that are still receiving live scan data or whose cloud has not changed.
        /// </summary>
        private enum QuickMeshState
        {
            Empty,
            /// <summary>
            /// Set by AddDataToPreviewMesh at the first batch of a scan pass. Rebuilds from cloud
            /// data leave such a generator alone.
            /// </summary>
            LiveFromInstrument,
            /// <summary>
            /// Set by MarkScanPassComplete once the live pieces have been folded into the preview
            /// mesh.
            /// </summary>
            RawFromInstrument,
            /// <summary>
            /// Set after a rebuild from the cloud's stored points.
            /// </summary>
            RebuiltFromCloud,
        }

        /// <summary>
        /// Static handoff between FixLegacyFile and the protected constructor. It holds the
        /// serializer's real stream while a substitute header is read, and is null when no
        /// substitution took place.
        /// </summary>
        private static Stream _stream;
        private MeshToy _previewMesh;
        private bool _createPreviewMesh;
        public readonly IPreviewMeshGeneratorSettings PreviewMeshSettings;
        /// <summary>
        /// Guards _cloudMeshers, which is reached from scanning callbacks, settings-change handlers
        /// and thread-pool rebuilds.
        /// </summary>
        private readonly object _cloudMeshersLock = new object();
        private readonly Dictionary<Cloud, CloudToMeshGenerator> _cloudMeshers = new Dictionary<Cloud, CloudToMeshGenerator>();
        /// <summary>
        /// Source for the long meshing operation currently running, or null. It is replaced only
        /// under _cancelMeshingLock.
        /// </summary>
        private CancellationTokenSource _cancelMeshingOperation;
        private readonly object _cancelMeshingLock = new object();
        /// <summary>
        /// Starts signaled, so a cancel with nothing running returns at once.
        /// SafeEnterLongMeshingOperation resets it, which makes later cancels wait until the
        /// running operation signals it again.
        /// </summary>
        private readonly ManualResetEvent _meshingOperationCompleteWaiter = new ManualResetEvent(true);
        /// <summary>
        /// Auto-reset gate that lets one caller at a time through SafeEnterLongMeshingOperation.
        /// </summary>
        private readonly AutoResetEvent _meshingOperationEnterWaiter = new AutoResetEvent(true);
        private CloudFeatureComputeInfo _computeInfo;
        /// <summary>
        /// Default for features that are not loaded from a file; the deserializing constructor
        /// overwrites it.
        /// </summary>
        private double _clippingPlaneOffset = 0.1;
        private bool _disposed;

        #region constructors

        public CloudFeature(string name, bool voxelize, double voxelSize, bool createPreviewMesh) : base()
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Fetches or adds both buckets, but adds the quick mesh only when the preview flag is set,
        /// so a feature with previews off carries no mesh child.
        /// </summary>
        public override void MakeRequiredChildren()
        {
            GetPrescribedChildsToyOrAdd(PrescribedChild.inputBucket);
            GetPrescribedChildsToyOrAdd(PrescribedChild.clippingPlaneBucket);

            if (_createPreviewMesh)
            {
                MakePrescribedChild(PrescribedChild.quickMesh);
            }
        }

        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            // The input clouds and the clipping planes each get a bucket; the quick mesh is the
            // preview mesh output meshed from the input clouds.
            if (pc == PrescribedChild.inputBucket || pc == PrescribedChild.clippingPlaneBucket)
                return AddPrescribedChild(new InputBucket(), pc, true);

            if (pc == PrescribedChild.quickMesh)
                return AddPrescribedChild(new MeshToy(), pc, true);

            // Any other child kind, such as the output cloud, is left to the base class.
            return base.MakePrescribedChild(pc);
        }

        /// <summary>UH OH!  This is dangerous!  UserInfo-based DUPLICATION calls the SERIALIZER FIRST, and then Duplicate() on the resulting in-memory copy of the original!</summary>
        private static BlurSerializer FixLegacyFile(BlurSerializer s)
        {
            // Duplication already works on an in-memory copy, so the stream passes through
            // untouched and the constructor reads the CloudFeature fields normally.
            if (s.UserInfo is GarsaliaDuplicationUserInfo)
            {
                _stream = null;
                return s;
            }

            int schema = s.GetSavedSchema(typeof(MetrologyBuilding));
            // Files whose saved MetrologyBuilding schema is below 67 are also read as they stand.
            // From 67 up, a substitute header is fed to the base constructor instead.
            if (schema < 67) // MetrologyBuilding.cs, end of Schema.
            {
                _stream = null;
                return s;
            }

            // Writes a minimal MetrologyBuilding header into memory, field by field as labelled,
            // so the base constructor consumes it instead of the file data.
            var ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            bw.Write(-1);                  // MetrologyBuilding Schema
            bw.Write((byte)1);             // MetrologyBuilding byteorder
            bw.Write("foo");               // MetrologyBuilding Name
            bw.Write(-1);                  // MetrologyBuilding ShowFlags
            bw.Write(false);               // MetrologyBuilding HiLited
            bw.Write(Guid.Empty.ToByteArray()); // MetrologyBuilding GUID
            bw.Write(false);               // INT Name/value pairs - LoadINTs will resolve if necessary


            // The real stream is stashed before the swap so the protected constructor can put it
            // back after the base constructor has read the substitute.
            _stream = s.Stream;

            // Rewinds to the start so the substitute header is read from its first byte.
            ms.Seek(0, SeekOrigin.Begin);
            s.SetStream(ms);

            return s;
        }

        protected CloudFeature(BlurSerializer s) : base(FixLegacyFile(s))
        {
            // When the header was substituted, only the original stream is restored and no
            // CloudFeature fields are read, leaving the feature with default values and default
            // preview mesh settings.
            if (_stream != null)
            {
                s.SetStream(_stream);
                // Settings must exist before RegisterForPreviewMeshSettingsChanges subscribes to
                // their event.
                PreviewMeshSettings = ProviderStubHub.MeshingOperations.CreatePreviewMeshGeneratorSettings();
                RegisterForPreviewMeshSettingsChanges();
                return;
            }

            // Fields are read in saved order, and each schema check skips or defaults what older
            // files lack. For example, a schema 2 file reads Dirty, one discarded bool, the reason
            // string, the voxel size, the offset, the compute info and Voxelize, and then gets
            // default preview settings.
            int schema = s.GetSavedSchema(typeof(CloudFeature));
            Dirty = s.ReadBool();

            if (schema < 3)
                s.ReadBool();
            InvalidComputationReason = s.ReadString();
            if (schema >= 3)
                IsFrozen = s.ReadBool();
            VoxelSize = s.ReadDouble();
            _clippingPlaneOffset = s.ReadDouble();
            _computeInfo = (CloudFeatureComputeInfo)s.ReadObject();

            if (schema < 2)
            {
                // Files before schema 2 store a zero size to mean voxelizing was off. Such
                // features get Voxelize false and a 0.004 size, while a nonzero size turns
                // Voxelize on.
                if (VoxelSize == 0)
                {
                    Voxelize = false;
                    VoxelSize = 0.004;
                }
                else
                {
                    Voxelize = true;
                }
            }
            else
            {
                Voxelize = s.ReadBool();
            }

            // Schemas 4 and 5 stored a set of transforms, which is read and dropped to keep the
            // stream aligned.
            if (schema >= 4 && schema < 6)
            {
                s.ReadObjectHashSet<INTransform>();
            }

            // From schema 5 on, the preview flag and settings come from the file; older files get
            // fresh default settings.
            if (schema >= 5)
            {
                _createPreviewMesh = s.ReadBool();
                PreviewMeshSettings = (IPreviewMeshGeneratorSettings)s.ReadObject();
            }
            else
            {
                PreviewMeshSettings = ProviderStubHub.MeshingOperations.CreatePreviewMeshGeneratorSettings();
            }
            // Subscribes whichever settings object was chosen above, so both branches end up
            // listening for changes.
            RegisterForPreviewMeshSettingsChanges();

            if (schema == 7)
            {
                s.ReadBool(); //no longer making four points at the fit max offset
            }

        }

        public override void Serialize(BlurSerializer s)
        {
            throw new InvalidOperationException();
        }
        #endregion

        #region Clouds/Quick Meshing
        /// <summary>
        /// Lazily caches the quick mesh child; once a value is cached it is not looked up again
        /// until the preview mesh flag is turned off.
        /// </summary>
        private MeshToy PreviewMesh => _previewMesh ?? (_previewMesh = GetQuickMesh());

        /// <summary>
        /// Turning it on adds the quick mesh child. Turning it off deletes that child through the
        /// metrology building and clears the cache, so the next access looks it up again. Setting
        /// the current value again does nothing.
        /// </summary>
        public bool CreatePreviewMesh
        {
            get => _createPreviewMesh;
            set
            {
                if (_createPreviewMesh == value)
                    return;

                _createPreviewMesh = value;
                if (value)
                {
                    MakePrescribedChild(PrescribedChild.quickMesh);
                }
                else
                {
                    // With no metrology building the deletion is skipped, but the cache is still
                    // cleared.
                    GetMetrologyBuilding()?.PerformDeletionOfOutputsAndTriggeredDeletions(PreviewMesh.Yield());
                    _previewMesh = null;
                }
            }
        }

        /// <summary>
        /// Rebuilding is offered exactly when previews are enabled.
        /// </summary>
        public bool CanRebuildPreviewMesh => CreatePreviewMesh;

        private void RegisterForPreviewMeshSettingsChanges()
        {
            PreviewMeshSettings.OnSettingsChanged += PreviewMeshSettingsChanged;
        }

        private void UnregisterForPreviewMeshSettingsChanges()
        {
            PreviewMeshSettings.OnSettingsChanged -= PreviewMeshSettingsChanged;
        }

        /// <summary>
        /// Ignores changes while previews are off or while the quick mesh is missing or frozen. The
        /// ?. comparison treats a null mesh like a frozen one.
        /// </summary>
        private void PreviewMeshSettingsChanged(object sender, EventArgs e)
        {
            if (!CreatePreviewMesh)
                return;

            if (PreviewMesh?.IsFrozen != false)
                return;

            var args = (PreviewMeshSettingsChangedEventArgs)e;
            // A change that only affects the initial stitching overlap is pushed into every
            // existing generator and needs no rebuild.
            if (args.Affected == PreviewMeshSettingInfluence.Initial)
            {
                lock (_cloudMeshersLock)
                    foreach (var generator in _cloudMeshers.Values)
                        generator.Generator.DefineNewStitchingSize(PreviewMeshSettings.InitialStitchingOverlap);

                return;
            }

            // Other changes rebuild on the thread pool with settingsChanged true, so the thread
            // raising the event is not held up by meshing.
            Task.Run(() =>
            {
                RebuildPreviewMeshFromCloudData(CancellationToken.None, false, true, false);
            });
        }

        /// <summary>
        /// Creates at most one generator per cloud under the dictionary lock. It then waits for
        /// that generator's gate outside the lock, so one busy generator does not block access to
        /// the others. Every caller must later release the gate with MarkEndSafeUse.
        /// </summary>
        private void GetOrCreateCloudToMeshGenerator(Cloud cloud, out CloudToMeshGenerator meshing)
        {
            lock (_cloudMeshersLock)
            {
                if (!_cloudMeshers.TryGetValue(cloud, out meshing))
                {
                    var clippingPlaneInfo = BuildClippingInfo();
                    // Stays null when there are no clipping planes, so the generator gets no
                    // clipping data for live points.
                    List<NVector4> clippingInfo = null;
                    if (clippingPlaneInfo.Any())
                    {
                        clippingInfo = new List<NVector4>();
                        List<NTransform> xforms = AccountForWedgeTransformsIfApplicable(cloud, clippingPlaneInfo);
                        cloud.GetClippingParameters(xforms, out var clipPps);
                        // Each clipping parameter from the cloud becomes one NVector4 of its x, y,
                        // z and w.
                        for (int i = 0; i < clipPps.Count; i++)
                            clippingInfo.Add(new NVector4(clipPps[i].x, clipPps[i].y, clipPps[i].z, clipPps[i].w));
                    }

                    meshing = new CloudToMeshGenerator(ProviderStubHub.MeshingOperations.CreatePreviewMeshGenerator(PreviewMeshSettings), clippingInfo)
                    {
                        IncludeInTotal = GetInputClouds().Contains(cloud)
                    };
                    _cloudMeshers.Add(cloud, meshing);
                }
            }

            meshing.MarkBeginSafeUse();
        }

        /// <summary>
        /// Feeds one batch of scan chunks into the cloud's generator and queues any resulting mesh
        /// piece; it does nothing while previews are off. The generator's gate is held for the
        /// whole call and released in the finally block, even on early return or exception.
        /// </summary>
        public void AddDataToPreviewMesh(List<ScanChunk> meltaRio, NScalingTransform instTransform, Cloud associatedCloud)
        {
            if (!CreatePreviewMesh)
                return;

            Building building = GetBuilding();
            GetOrCreateCloudToMeshGenerator(associatedCloud, out var generator);
            try
            {
                // The first batch of a pass switches the generator to live state and marks the
                // preview mesh operation as started. The building is notified only when
                // StartingPreviewMeshOp returns true.
                if (generator.CurrentState != QuickMeshState.LiveFromInstrument)
                {
                    if (PreviewMesh.StartingPreviewMeshOp())
                        building?.AddNotificationToQueue(new QuickMeshRebuildStatusChanged(PreviewMesh));
                    generator.CurrentState = QuickMeshState.LiveFromInstrument;
                    // A preview mesh still at identity is given the instrument's transform; one
                    // already transformed keeps its place.
                    if (PreviewMesh.Transform.IsIdentity())
                        PreviewMesh.TransformToy(instTransform);
                }

                bool hadData = false;
                // The probe position is the instrument's translation. Each chunk is meshed along
                // the reverse of its scanner's Z axis, using the clipping vectors built when the
                // generator was created.
                var probePos = instTransform.GetTranslation();
                foreach (var chunk in meltaRio)
                {
                    if (generator.Generator.AddPointsToMesh(chunk.Points, chunk.ScannerTransform.GetZAxis().Reverse(), probePos,
                                                            generator.LiveDataClippingInfo, default(CancellationToken)))
                    {
                        hadData = true;
                    }
                }

                // If no chunk added points, no new mesh piece is fetched.
                if (!hadData)
                    return;

                var meshPiece = generator.Generator.GetMostRecentMeshFromGridTable();
                if (meshPiece == null)
                    return;

                generator.ReceiveLiveMeshPiece(meshPiece, PreviewMesh, building);
            }
            finally
            {
                generator.MarkEndSafeUse();
            }
        }

        /// <summary>
        /// Ends a live pass for the cloud. It waits for the generator's gate, and
        /// MarkScanPassComplete folds the pass into the preview mesh and releases that gate again.
        /// </summary>
        public void CompleteScanPass(Cloud associatedCloud)
        {
            if (!CreatePreviewMesh)
                return;

            GetOrCreateCloudToMeshGenerator(associatedCloud, out var generator);
            generator.MarkScanPassComplete(PreviewMesh, associatedCloud.PointCount);
            // Closes the preview operation begun in AddDataToPreviewMesh, and the notification
            // passes this feature along with the mesh.
            PreviewMesh.EndingPreviewMeshOp();
            GetBuilding()?.AddNotificationToQueue(new QuickMeshRebuildStatusChanged(PreviewMesh, this));
        }

        public void CancelLongMeshingOperationIfRunning()
        {
            CancelLongMeshingOperationIfRunning(false);
        }

        /// <summary>
        /// Under the cancel lock, signals any running operation and waits until it reports
        /// completion. It then either installs a new source linked to cancelToken or clears the
        /// field. The returned source is the one now stored, or null when resetSourceForUse is
        /// false.
        /// </summary>
        private CancellationTokenSource CancelLongMeshingOperationIfRunning(bool resetSourceForUse, CancellationToken cancelToken = default(CancellationToken))
        {
            lock (_cancelMeshingLock)
            {
                _cancelMeshingOperation?.Cancel();
                _meshingOperationCompleteWaiter.WaitOne();
                _cancelMeshingOperation = resetSourceForUse ? CancellationTokenSource.CreateLinkedTokenSource(cancelToken) : null;
                return _cancelMeshingOperation;
            }
        }

        /// <summary>
        /// Order matters here. The entry gate keeps a second caller out until this one has
        /// cancelled the previous operation, installed its own source and reset the completion
        /// event, so any later cancel waits for this operation.
        /// </summary>
        private CancellationTokenSource SafeEnterLongMeshingOperation(CancellationToken cancelToken)
        {
            _meshingOperationEnterWaiter.WaitOne();
            CancellationTokenSource source = CancelLongMeshingOperationIfRunning(true, cancelToken);
            _meshingOperationCompleteWaiter.Reset();
            _meshingOperationEnterWaiter.Set();
            return source;
        }

        /// <summary>
        /// Returns an empty set when there are no clipping planes, without asking the cloud.
        /// </summary>
        public HashSet<int> GetClippedIndicesForCloud(Cloud inputCloud)
        {
            // We expect to have already been dirty (if necessary) and computed by this point
            Dictionary<PlaneToy, ClippingPlaneInfo> clipPlaneInfo = BuildClippingInfo();
            if (!clipPlaneInfo.Any())
            {
                return new HashSet<int>();
            }

            List<NTransform> xformsWithWedgeData = AccountForWedgeTransformsIfApplicable(inputCloud, clipPlaneInfo);
            return inputCloud.GetClippedIndices(xformsWithWedgeData);
        }
        #endregion

        #region Meshing from Clouds

        /// <summary>
        /// Returns false without work when previews are off or the generator is taking live data.
        /// Otherwise it skips only when rebuildNeeded holds, the cloud is unchanged and clipping is
        /// unchanged; any other case rebuilds and records what was meshed.
        /// </summary>
        private bool RebuildPreviewMeshForCloudIfNeeded(Cloud cloud,
                                                        bool userRequested,
                                                        bool settingsChanged,
                                                        bool clippingChanged,
                                                        out CloudToMeshGenerator meshing,
                                                        CancellationToken cancelToken = default(CancellationToken))
        {
            GetOrCreateCloudToMeshGenerator(cloud, out meshing);
            if (!CreatePreviewMesh || meshing.CurrentState == QuickMeshState.LiveFromInstrument)
                return false;

            IPreviewMeshGenerator previewMeshGenerator = null;

            bool settingsChangedAndNotLiveData = !settingsChanged && (meshing.CurrentState == QuickMeshState.RawFromInstrument || meshing.CurrentState == QuickMeshState.RebuiltFromCloud);
            // rebuildNeeded is true only when settingsChanged is false, the generator already
            // holds instrument or rebuilt data, and the call is not user requested. For example,
            // state RebuiltFromCloud with 1000 points at revision 5 both times and no clipping
            // change returns false. The same case with userRequested true goes on to rebuild.
            bool rebuildNeeded = settingsChangedAndNotLiveData && !userRequested;
            // Point count and modified-point revision together detect a changed cloud; the
            // revision catches edits that keep the count the same.
            bool alreadyContendsWithCloud = meshing.PtCountAtLastMesh == cloud.PointCount && meshing.PtsModifiedRevisionAtLastMesh == cloud.ModifiedPointRevision;

            try
            {
                if (rebuildNeeded && alreadyContendsWithCloud && !clippingChanged)
                    return false;

                // Cancellation is checked before clipping and again before meshing. A cancel lands
                // in the catch block, which disposes the new generator and returns false.
                cancelToken.ThrowIfCancellationRequested();
                Dictionary<PlaneToy, ClippingPlaneInfo> clipPlaneInfo = BuildClippingInfo();
                HashSet<int> clippedIndicesForCloud = null;
                if (clipPlaneInfo.Any())
                {
                    List<NTransform> xformsWithWedgeData = AccountForWedgeTransformsIfApplicable(cloud, clipPlaneInfo);
                    clippedIndicesForCloud = new HashSet<int>(cloud.GetClippedIndices(xformsWithWedgeData));
                }

                cancelToken.ThrowIfCancellationRequested();
                meshing.Mesh = previewMeshGenerator.GetRoughNMeshFromGridTable(cancelToken) ?? new NMesh();
                previewMeshGenerator.CompleteScanPass(cancelToken);
                (meshing.Generator as IDisposable)?.Dispose();
                meshing.Generator = previewMeshGenerator;
                meshing.CurrentState = QuickMeshState.RebuiltFromCloud;
                // The next call compares against these values to decide whether the cloud changed.
                // With no clipping planes, the clipped count is the cloud's full point count.
                meshing.PtCountAtLastMesh = cloud.PointCount;
                meshing.ClippedPtCountLastMesh = clippedIndicesForCloud?.Count ?? cloud.PointCount;
                meshing.PtsModifiedRevisionAtLastMesh = cloud.ModifiedPointRevision;
                return true;
            }
            catch (OperationCanceledException)
            {
                (previewMeshGenerator as IDisposable)?.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Should be called when FlipFacets or TriangleEdgeLength has changed
        /// </summary>
        public bool RebuildPreviewMeshFromCloudData(CancellationToken token = default(CancellationToken), bool userRequested = false, bool settingsChanged = false, bool hasClippingChanged = false)
        {
            return true;
        }

        #endregion

        public int PointCount
        {
            // Reads through the output cloud, so it reflects the last computed output.
            get => GetOutputCloud().PointCount;
        }

        public string InvalidComputationReason { get; set; }

        public bool Dirty { get; set; }

        public bool IsFrozen { get; set; }

        public override string DescriptiveName => Strings.CloudFeature;

        /// <summary>
        /// Sums point counts over every input cloud, giving zero when the bucket holds none.
        /// </summary>
        public int InputPointCount => GetInputClouds().Aggregate(0, (current, cloud) => current + cloud.PointCount);

        public IReadOnlyList<PrescribedChild> GetPrescribedInputs() => _prescribedInputs;
        public IReadOnlyList<PrescribedChild> GetPrescribedOutputs() => _prescribedOutputs;

        public HashSet<Toy> GetOutputs() => this.DefaultComputedDependents();

        /// <summary>
        /// Default inputs plus every cloud that GetChildToysOfTypeAndDrillContainers finds in the
        /// input bucket.
        /// </summary>
        public HashSet<Toy> GetInputs()
        {
            var inputs = this.DefaultInputs();
            inputs.UnionWith(GetInputClouds());
            return inputs;
        }

        Toy IComputable.GetPrescribedChildsToy(PrescribedChild pc) => GetPrescribedChildsToy(pc);
        Cubby IComputable.GetPrescribedChild(PrescribedChild pc) => GetPrescribedChild(pc);

        public InputBucket GetClippingPlaneBucket() => (InputBucket)GetPrescribedChildsToy(PrescribedChild.clippingPlaneBucket);

        public InputBucket GetInputBucket() => (InputBucket)GetPrescribedChildsToy(PrescribedChild.inputBucket);

        public Cloud GetOutputCloud() => (Cloud)GetPrescribedChildsToy(PrescribedChild.outputCloud);

        public MeshToy GetQuickMesh() => (MeshToy)GetPrescribedChildsToy(PrescribedChild.quickMesh);

        /// <summary>
        /// Collects planes from two sources in the clipping bucket. One is geometry constructions
        /// whose actual behavior is a plane, resolved to their physical PlaneToy; the other is
        /// PlaneToys placed directly. Invalid planes from either source are dropped.
        /// </summary>
        public List<PlaneToy> GetClippingPlaneToys()
        {
            InputBucket clipBucket = GetClippingPlaneBucket();
            List<PlaneToy> planeToys = clipBucket.GetChildToysOfTypeAndDrillContainers<GeometryConstruction>().Where(c => c.GetActualBehavior() is PlaneBehavior)
                                                 .Select(feat => (PlaneToy)feat.GetActualPhysicalToy()).Where(p => p.Valid).ToList();

            planeToys.AddRange(clipBucket.GetChildToysOfTypeAndDrillContainers<PlaneToy>().Where(planeToy => planeToy.Valid));
            return planeToys;
        }

        public string Compute(ComputeInformation computeInfo)
        {
            return null;
        }

        /// <summary>
        /// Maps each clipping plane to a snapshot of its transform. An empty map means callers in
        /// this class apply no clipping.
        /// </summary>
        private Dictionary<PlaneToy, ClippingPlaneInfo> BuildClippingInfo()
        {
            var clippingPlaneInfo = new Dictionary<PlaneToy, ClippingPlaneInfo>();
            foreach (PlaneToy clipPlaneToy in GetClippingPlaneToys())
            {
                var info = new ClippingPlaneInfo(clipPlaneToy.Transform);
                clippingPlaneInfo.Add(clipPlaneToy, info);
            }

            return clippingPlaneInfo;
        }

        private List<NTransform> AccountForWedgeTransformsIfApplicable(Cloud inputCloud, Dictionary<PlaneToy, ClippingPlaneInfo> clipInfo)
        {
            return new List<NTransform>();
        }

        public HashSet<Cloud> GetInputClouds() => GetInputBucket().GetChildToysOfTypeAndDrillContainers<Cloud>();

        /// <summary>
        /// When every moving contributor shares one transform, that transform is applied to the
        /// output cloud and to the preview mesh, if present, instead of recomputing. A null common
        /// transform returns false, so a full compute is needed.
        /// </summary>
        public bool ComputeByOnlyTransformingIfPossible(ComputeInformation a, Dictionary<INTransform, NTransform> movingInstsAndDeltaTransforms)
        {
            Cloud output = GetOutputCloud();
            NScalingTransform commonTransformFromAllContributors = output.GetCommonTransformFromAllContributors(movingInstsAndDeltaTransforms);
            if (commonTransformFromAllContributors == null)
                return false;

            output.TransformToy(commonTransformFromAllContributors);
            PreviewMesh?.TransformToy(commonTransformFromAllContributors);
            return true; // Performed the output from input xform.  Will not need to recompute.
        }

        /// <summary>
        /// Only the input-bucket context gathers anything; other contexts return true and leave the
        /// set untouched. Each cloud or clipping plane that cannot gather its own contributors is
        /// added itself.
        /// </summary>
        public override bool GatherContributors(HashSet<INTransform> set, PrescribedChildContext context)
        {
            if (context != PrescribedChildContext.inputBucket)
                return true;

            foreach (Cloud cloud in GetInputClouds())
            {
                if (!cloud.GatherContributors(set, context))
                    set.Add(cloud);
            }

            foreach (PlaneToy planeToy in GetClippingPlaneToys())
            {
                if (!planeToy.GatherContributors(set, context))
                    set.Add(planeToy);
            }

            return true;
        }
        #region IMeasurementTarget

        /// <summary>
        /// The input bucket, not the output cloud, is what gets measured.
        /// </summary>
        public MetrologyBuildingToy GetMeasurementTarget() => GetInputBucket();

        public HashSet<MetrologyBuildingToy> GetMeasuredToys() => GetMeasuredToysInternal();

        public int GetMeasurementCount() => GetOutputCloud().PointCount; // We need our output to be computed in order for this method to be useful.
        #endregion

        public double ClippingPlaneOffset
        {
            get { return _clippingPlaneOffset; }
            set { _clippingPlaneOffset = value; }
        }

        /// <summary>
        /// On load this comes from the file, or, before schema 2, from whether the saved voxel size
        /// was zero.
        /// </summary>
        public bool Voxelize { get; set; } = false;

        public double VoxelSize { get; set; }

        public bool SinglePointMeasurement => false;

        public bool CanUseTargets => false;
        public bool CanUseClouds => true;

        public FitResults FitCloudsToEachOtherByAdjustingWedgeTransforms(double tolerance, CancellationToken cancelToken = default(CancellationToken))
        {
            return null;
        }

        public ExportedPointsInfo GetDataForExport() => GetOutputCloud().GetDataForExport();

        #region IDisposable support
        /// <summary>
        /// Runs once; later calls return at once. On the finalizer path only the flag is set. With
        /// disposing true, it first unsubscribes so no settings change starts a new rebuild. It
        /// then cancels and waits for any running operation while the completion event still
        /// exists, and finally disposes both events and every generator under the dictionary lock.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _disposed = true;
            if (!disposing)
                return;

            UnregisterForPreviewMeshSettingsChanges();
            CancelLongMeshingOperationIfRunning();
            _meshingOperationEnterWaiter.Dispose();
            _meshingOperationCompleteWaiter.Dispose();

            lock (_cloudMeshersLock)
                foreach (KeyValuePair<Cloud, CloudToMeshGenerator> generator in _cloudMeshers)
                    generator.Value.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Per-cloud meshing state: the preview generator, where its data came from, what the cloud
        /// looked like at the last mesh, and a two-stage queue pipeline for live pieces. Its gate
        /// lets one caller use the generator at a time.
        /// </summary>
        private class CloudToMeshGenerator : IDisposable
        {
            public QuickMeshState CurrentState { get; set; } = QuickMeshState.Empty;
            public bool IncludeInTotal { get; set; }
            public IPreviewMeshGenerator Generator { get; set; }
            public int PtCountAtLastMesh { get; set; }
            public int ClippedPtCountLastMesh { get; set; }
            public int PtsModifiedRevisionAtLastMesh { get; set; }
            public List<NVector4> LiveDataClippingInfo { get; }
            public NMesh Mesh { get; set; }

            private NQueue<IDisposable> _liveMeshPolys;
            private NQueue<NMesh> _liveMeshes;
            private MeshToy _cumulative;
            private Building _bld;
            private bool _disposed;

            /// <summary>
            /// Starts signaled, so the first MarkBeginSafeUse passes. Being auto-reset, it then
            /// admits one waiter per MarkEndSafeUse.
            /// </summary>
            private readonly AutoResetEvent _generatorAvailableWaiter = new AutoResetEvent(true);

            public CloudToMeshGenerator(IPreviewMeshGenerator generator, List<NVector4> liveDataClippingInfo)
            {
                Generator = generator;
                LiveDataClippingInfo = liveDataClippingInfo;
                Mesh = new NMesh();
            }

            /// <summary>
            /// The first piece of a pass creates both queues and captures the cumulative mesh and
            /// building they report to; later pieces only enqueue.
            /// </summary>
            public void ReceiveLiveMeshPiece(IDisposable piece, MeshToy cumulative, Building bld)
            {
                if (_liveMeshPolys == null)
                {
                    _cumulative = cumulative;
                    _bld = bld;
                    _liveMeshPolys = new NQueue<IDisposable>(HandleMeshPiece, "LiveMeshPieceQueue");
                    _liveMeshes = new NQueue<NMesh>(HandleLiveMeshes, "LiveMeshQueue");
                }
                _liveMeshPolys.Enqueue(piece);
            }

            /// <summary>
            /// Second stage: appends each converted mesh into Mesh, which holds the pass until
            /// MarkScanPassComplete.
            /// </summary>
            private void HandleLiveMeshes(List<NMesh> meshes)
            {
                foreach (NMesh mesh in meshes)
                {
                    Mesh.Append(mesh);
                }
            }

            /// <summary>
            /// First stage: converts each poly piece to an NMesh, announces it to the building as
            /// appended to the cumulative mesh, hands it to the second queue and disposes the
            /// piece. Pieces that convert to null are skipped.
            /// </summary>
            private void HandleMeshPiece(List<IDisposable> pieces)
            {
                foreach (IDisposable piece in pieces)
                {
                    NMesh m = ProviderStubHub.MeshingOperations.ConvertPolyObjectToNMesh(piece);
                    if (m == null)
                        continue;

                    _bld?.AddNotificationToQueue(new MeshAppended(_cumulative, m));
                    _liveMeshes.Enqueue(m);
                    piece.Dispose();
                }
            }

            /// <summary>
            /// Tears down both queues so the next pass creates new ones. It moves the pass's
            /// accumulated Mesh into the cumulative mesh, starts an empty one, completes the
            /// generator's pass and releases the gate taken when the generator was fetched.
            /// </summary>
            public void MarkScanPassComplete(MeshToy cumulative, int ptCnt)
            {
                if (_liveMeshPolys != null)
                {
                    _liveMeshPolys.Dispose();
                    _liveMeshPolys = null;
                    _liveMeshes.Dispose();
                    _liveMeshes = null;
                }

                PtCountAtLastMesh = ptCnt;
                cumulative.Append(Mesh, false);
                Mesh = new NMesh();
                Generator.CompleteScanPass();
                CurrentState = QuickMeshState.RawFromInstrument;
                MarkEndSafeUse();
            }

            public void MarkBeginSafeUse()
            {
                _generatorAvailableWaiter.WaitOne();
            }

            public void MarkEndSafeUse()
            {
                _generatorAvailableWaiter.Set();
            }

            /// <summary>
            /// Runs once; on the disposing path it disposes the preview generator and the gate.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (_disposed) return;
                _disposed = true;

                if (!disposing) return;
                ((IDisposable)Generator).Dispose();
                _generatorAvailableWaiter.Dispose();
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Holds the plane's transform as read when BuildClippingInfo ran.
        /// </summary>
        private class ClippingPlaneInfo
        {
            public ClippingPlaneInfo(NTransform transform)
            {
                Transform = transform;
            }

            public NTransform Transform { get; }
        }
    }
}
