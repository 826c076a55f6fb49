using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.CloudOperations;
using GARSALIA.Core;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Data.Framework;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology.Cloud_Stuff;

/// <summary>
/// Represents a single scan pass from an instrument. A scan pass collects all point cloud
/// data from a single scan, including the raw data, filtered data, metadata, and
/// instrument/scanner transforms. Can be copied from input reports or used standalone.
/// </summary>
[Blur("ScanPass", 3)]
public sealed class ScanPassToy : MetrologyBuildingToy, INTransform, IBlurSerializable, IComputableTransformable, IComputable, IDirtManagement, IDisposable
{
    #region Private Fields

    private const double MIN_FREE_RAM_BEFORE_OFFLOADING = 1024.0;
    private const int RAW_DATA_SCHEMA = 1;

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ScanPassToy");

    /// <summary>
    /// Flags set describing the current scan pass's parameters.
    /// Serialized as a byte.
    /// </summary>
    [Flags]
    private enum Flags : byte
    {
        None                        = 0,

        /// <summary>
        /// If true, the scan pass was directly measured as its targeted instrument, not representing any virtual instrument
        /// relationship in a scale bar or multi-mount.
        /// </summary>
        IsDirectlyMeasured          = 1 << 0,

        /// <summary>
        /// If true, this scan pass is simulated.
        /// </summary>
        Simulated                   = 1 << 1,

        /// <summary>
        /// If true, this scan pass has been modified and needs to be recomputed.
        /// </summary>
        Dirty                       = 1 << 2,

        /// <summary>
        /// If true, this scan pass is finished measuring and can be used for analysis.
        /// </summary>
        DoneMeasuring               = 1 << 3,

        /// <summary>
        /// If true, Stripe filtering is enabled for scanline data.
        /// </summary>
        StripeFilterEnabled         = 1 << 4,

        /// <summary>
        /// If true, the scan pass has filtered data and began as a remote copy. Raw data should not be saved with it.
        /// </summary>
        LoadedFromFilteredData      = 1 << 5,

        /// <summary>
        /// If true, the scan pass comes from a legacy file (before scan chunks) and needs to restore its raw data when loaded.
        /// </summary>
        LegacyFileWithRawData       = 1 << 6,
    }

    private Flags _additionalData;

    /// <summary>
    /// Lock to ensure that the data are not changed in use by this class.
    /// </summary>
    private ReaderWriterLockSlim _dataLock;

    private int _rawPointCount;
    private int _pointCount;

    private ICloudOperations.StripeFilterConfiguration _stripeConfig;
    private IStripeFilter _stripeFilter;
    private List<ScanChunk> _rawScanChunks;
    private List<ScanChunk> _filteredScanChunks;
    /// <summary>
    /// Selection operations (filters, additions, subtractions) applied to this scan pass. Keep in mind that this is not guaranteed to represent
    /// the current state of the filtered data. This is null if there are no operations.
    /// </summary>
    private List<SelectionOperation> _selectionOperations;
    private HashSet<int> _linesToRestore;

    private NQueueAdvanced<ScanChunk> _scanComputeQueue;

    /// <summary>
    /// IMPORTANT: UPDATE THIS EVERY TIME STRIPE FILTERING OR CHUNK FILTERING CHANGES!!!!!!!!!!!
    /// </summary>
    public int VolumeRevision      { get; private set; }
    /// <summary>
    /// IMPORTANT: UPDATE THIS EVERY TIME STRIPE FILTERING OR CHUNK FILTERING CHANGES!!!!!!!!!!!
    /// </summary>
    public int FilterRevision      { get; private set; }
    private int _lastFilterRevision;
    private int _lastVolumeRevision;

    private Building _bld;

    private Physical_Toys.CloudWithInputs _parentCloud;
    private GraphicsUpdate _updateNotification;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates an empty scan pass for receiving data from the instrument.
    /// </summary>
    public ScanPassToy(string name, bool enableStripeFilter, ICloudOperations.StripeFilterConfiguration filterConfig, double planarOffset = 0, double radialOffset = 0)
    {
        this.Name = name;
        Simulated = false;
        DirectlyMeasured = true;
        Dirty = false;
        _additionalData = enableStripeFilter ? Flags.StripeFilterEnabled : Flags.None;
        _stripeConfig = filterConfig;
        RawMetadata = FilteredMetadata = CloudMetadata.None;
        Timestamp = DateTime.Now;
        PlanarOffset = planarOffset;
        RadialOffset = radialOffset;
        _rawPointCount = _pointCount = 0;
        DoneMeasuring = false;
        AdjustmentTransform = null;
        _rawScanChunks = [];
        _selectionOperations = null;
        // Revisions start at int.MinValue and CommonInit sets the "last seen" values one lower,
        // which wraps to int.MaxValue; they differ, so the first GetFilteredData call always
        // recomputes.
        FilterRevision = int.MinValue;
        VolumeRevision = int.MinValue;
        CommonInit();
    }

    /// <summary>
    /// Common initialization for constructors.
    /// </summary>
    private void CommonInit()
    {
        _dataLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        // Subtracting one guarantees the last-seen revision differs from the current one, forcing
        // the first filter computation after construction or load.
        _lastFilterRevision = FilterRevision - 1;
        _lastVolumeRevision = VolumeRevision - 1;
        MemoryUtilities.OnLowSystemMemory += OnLowMemory;
    }

    /// <summary>
    /// Creates a scan pass from a serialized blurb.
    /// </summary>
    private ScanPassToy(BlurSerializer s) : base(s)
    {
        // Duplication is an in-memory copy: all chunk lists are read directly, and the source pass
        // file on disk is copied under this toy's serial number so offloaded raw data stays
        // reachable.
        if (s.UserInfo is GarsaliaDuplicationUserInfo)
        {
            // This is in-memory data only, so treat the raw data differently.
            _rawScanChunks = s.ReadObjectList<ScanChunk>();
            var srcFile = GetPassFilename(s.Read<Guid>().ToString());
            if (File.Exists(srcFile))
            {
                var destFile = GetPassFilename(SerialNumber.ToString());
                // File.Copy without overwrite throws if the target exists, so an old file for this
                // serial is deleted first.
                if (File.Exists(destFile))
                    File.Delete(destFile);
                File.Copy(srcFile, destFile);
            }

            _filteredScanChunks = s.ReadObjectList<ScanChunk>();
            _additionalData = (Flags)s.ReadByte();
            _stripeConfig = (ICloudOperations.StripeFilterConfiguration)s.ReadObject(); // Can be null.

            RawMetadata = s.Read<CloudMetadata>();
            FilteredMetadata = s.Read<CloudMetadata>();
            Timestamp = s.Read<DateTime>();
            PlanarOffset = s.ReadDouble();
            RadialOffset = s.ReadDouble();

            RawPointCount = s.ReadInt();
            PointCount = s.ReadInt();
            AdjustmentTransform = (NScalingTransform)s.ReadObject();

            _selectionOperations = s.ReadObjectList<SelectionOperation>();
            FilterRevision = s.ReadInt();
            VolumeRevision = s.ReadInt();
        }
        else
        {
            var schema = s.GetSavedSchema(typeof(ScanPassToy));
            // Schemas below RAW_DATA_SCHEMA store compressed chunks first and a selection volume
            // list that is read only to keep the stream in step, then discarded.
            if (schema < RAW_DATA_SCHEMA)
            {
                // This is the way stripped down data was read before raw data was introduced.
                _rawScanChunks = ScanChunk.DecompressRawDataFromStream(s.Stream);
                _additionalData = (Flags)s.ReadByte();
                _stripeConfig = (ICloudOperations.StripeFilterConfiguration)s.ReadObject();
                RawMetadata = s.Read<CloudMetadata>();
                FilteredMetadata = s.Read<CloudMetadata>();
                Timestamp = s.Read<DateTime>();
                PlanarOffset = s.ReadDouble();
                RadialOffset = s.ReadDouble();

                RawPointCount = s.ReadInt();
                PointCount = s.ReadInt();
                AdjustmentTransform = (NScalingTransform)s.ReadObject();
                // Toss this object list
                s.ReadObjectList<CloudSelectionVolume>();
                _selectionOperations = null;
                FilterRevision = int.MinValue;
                VolumeRevision = int.MinValue;
            }
            else
            {
                _additionalData = (Flags)s.ReadByte();
                // Files saved from filtered data hold plain chunk objects and no stripe config or
                // selections, so this pass treats them as raw with no filtering.
                if (_additionalData.HasFlag(Flags.LoadedFromFilteredData))
                {
                    _rawScanChunks = s.ReadObjectList<ScanChunk>();
                    _stripeConfig = null;
                    RawMetadata = s.Read<CloudMetadata>();
                    RawPointCount = s.ReadInt();
                    _selectionOperations = null;
                }
                else
                {
                    if (_additionalData.HasFlag(Flags.LegacyFileWithRawData))
                    {
                        // A legacy pass carries an embedded pass file that must be written back to
                        // disk before the chunk data that follows can be read.
                        using (var _ = new FileStream(GetPassFilename(SerialNumber.ToString()), FileMode.Create))
                            s.ReadToStream(_);
                    }

                    _rawScanChunks = ScanChunk.DecompressRawDataFromStream(s.Stream);
                    _stripeConfig = (ICloudOperations.StripeFilterConfiguration)s.ReadObject();
                    RawMetadata = s.Read<CloudMetadata>();
                    RawPointCount = s.ReadInt();
                    _selectionOperations = s.ReadObjectList<SelectionOperation>();
                }

                // Filtered data is generated immediately after this.
                FilteredMetadata = CloudMetadata.None;
                // Only the raw side is read here; filtered data, its count and metadata are
                // rebuilt by GetFilteredData at the end of the constructor.
                _pointCount = 0;
                Timestamp = s.Read<DateTime>();
                PlanarOffset = s.ReadDouble();
                RadialOffset = s.ReadDouble();
                AdjustmentTransform = (NScalingTransform)s.ReadObject();

                if (schema >= 2)
                {
                    // In schema 2, we have filter revisions.
                    FilterRevision = s.ReadInt();
                    VolumeRevision = s.ReadInt();
                }
                else
                {
                    FilterRevision = int.MinValue;
                    VolumeRevision = int.MinValue;
                }
            }

            // Schemas below 3 did not record origin, so both data sets are marked as original.
            if (schema < 3)
            {
                // In legacy data, we can't tell which data were measured initially, so it needs to be assumed
                // the raw data was the original data and the filtered data were then processed.

                // It's possible that the filtered data is all that were saved. In that case, we'll just treat
                // all of it as original.
                RawMetadata |= CloudMetadata.Origin;
                FilteredMetadata |= CloudMetadata.Origin;
            }
        }

        // The lock must exist before GetFilteredData, which takes it; the data may then be
        // offloaded straight away if memory is already low.
        CommonInit();

        // Compute the filtered data to capture the built-in filter list.
        GetFilteredData();
        OffloadIfNecessary();
    }

    #endregion

    #region Serialization

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);

        using (new ScopedUpgradeableReadLock(_dataLock))
        {
            var toWriteFlags = _additionalData;
            if (s.UserInfo is GarsaliaDuplicationUserInfo)
            {
                // This will just be saved in memory, so we need to transfer all data.
                s.WriteObjects(_rawScanChunks);
                s.Write(SerialNumber);
                s.WriteObjects(_filteredScanChunks);

                // A duplicate is written as not directly measured, so copies are never taken for
                // the instrument's own pass.
                toWriteFlags &= ~Flags.IsDirectlyMeasured;
                s.Write(toWriteFlags);
                s.Write(_stripeConfig); // If null, it's fine.

                // Metadata and other sundries
                s.Write(RawMetadata);
                s.Write(FilteredMetadata);
                s.Write(Timestamp);
                s.Write(PlanarOffset);
                s.Write(RadialOffset);

                s.Write(RawPointCount);
                s.Write(PointCount);
                s.Write(AdjustmentTransform);

                s.WriteObjects(_selectionOperations);
                s.Write(FilterRevision);
                s.Write(VolumeRevision);
            }
            else
            {
                // Here, we have to decide which data to store.
                var storeRawData = true;
                Thing testHolder = GetFirstHolderOfMe();
                // Containers are skipped upward until the owning cloud is reached, whose
                // PreserveRawDataOnSave decides whether raw data is written.
                while (testHolder is InputBucket ||
                       testHolder is Cubby ||
                       testHolder is IDrillableContainer)
                {
                    testHolder = testHolder.GetParent();
                }

                if (testHolder is Physical_Toys.CloudWithInputs cwi)
                    storeRawData = cwi.PreserveRawDataOnSave;

                // Data that was loaded filtered has no raw data to save, so it is always saved
                // filtered again.
                if (_additionalData.HasFlag(Flags.LoadedFromFilteredData))
                    storeRawData = false;

                if (!storeRawData)
                {
                    // Saving filtered data clears stripe and legacy flags because the written
                    // chunks already have filtering applied and carry no embedded raw file.
                    toWriteFlags |= Flags.LoadedFromFilteredData;
                    toWriteFlags &= ~Flags.StripeFilterEnabled;
                    toWriteFlags &= ~Flags.LegacyFileWithRawData;
                }

                // The flags are written first because the reader branches on
                // LoadedFromFilteredData and LegacyFileWithRawData before reading anything else.
                s.Write(toWriteFlags);

                if (storeRawData)
                {
                    if (_additionalData.HasFlag(Flags.LegacyFileWithRawData))
                    {
                        // We have to first copy in any data in a legacy stripped down scan pass file.
                        using (var fs = new FileStream(GetPassFilename(SerialNumber.ToString()), FileMode.Open))
                            s.WriteStream(fs);
                    }

                    ScanChunk.CompressRawDataToStream(s.Stream, GetRawData(), version: RAW_DATA_SCHEMA);
                    s.Write(_stripeConfig); // If null, it's fine.
                    s.Write(RawMetadata);
                    s.Write(RawPointCount);
                    s.WriteObjects(_selectionOperations); // If no data, this is null and handled gracefully.
                }
                else
                {
                    // Filtered data is written when it exists, else raw; metadata and count follow
                    // the same choice so the loader sees a consistent set.
                    s.WriteObjects(GetFilteredData() ?? GetRawData());
                    s.Write(ShouldHaveFilteredData ? FilteredMetadata : RawMetadata);
                    s.Write(ShouldHaveFilteredData ? PointCount : RawPointCount);
                }

                s.Write(Timestamp);
                s.Write(PlanarOffset);
                s.Write(RadialOffset);
                s.Write(AdjustmentTransform);
                s.Write(FilterRevision);
                s.Write(VolumeRevision);
            }
        }
    }

    #endregion

    #region Memory Management

    public void Dispose()
    {
        // A null lock marks the toy as disposed, so repeated calls do nothing.
        if (_dataLock is null)
            return;

        MemoryUtilities.OnLowSystemMemory -= OnLowMemory;
        _dataLock.Dispose();
        _dataLock = null;
    }

    /// <summary>
    /// Offloads raw data to disk if memory is low.
    /// </summary>
    public void OffloadIfNecessary()
    {
        // Passes still receiving data are never offloaded, and legacy passes keep their raw data
        // in memory.
        if (!DoneMeasuring || _additionalData.HasFlag(Flags.LegacyFileWithRawData))
            return;

        // Free memory is in megabytes, so offloading starts below 1024 MB, and only if a
        // collection does not bring it back above that.
        if (MemoryUtilities.GetFreeMemoryInMegaBytes() >= MIN_FREE_RAM_BEFORE_OFFLOADING)
            return;

        GC.Collect();
        if (MemoryUtilities.GetFreeMemoryInMegaBytes() >= MIN_FREE_RAM_BEFORE_OFFLOADING)
            return;

        // If there's no data to offload, we shouldn't create a thread.
        if (_rawScanChunks is null && _filteredScanChunks is null)
            return;

        // Offloading writes compressed data to disk, so it runs on a low-priority background
        // thread that does not block shutdown.
        var t = new Thread(() => OffloadRawDataToFile(false))
                       {
                           Name = $"Raw Scan Pass {Name} Offloading Thread",
                           Priority = ThreadPriority.Lowest,
                           IsBackground = true,
                       };
        t.Start();
    }

    private void OnLowMemory(object sender, EventArgs e)
    {
        OffloadIfNecessary();
    }

    #endregion

    #region Properties

    /// <summary>
    /// The user can't add these toys when just grabbing them off the toybox.
    /// </summary>
    public override bool CanBeDuplicatedByUser => false;

    /// <summary>
    /// The user can order these toys in the building.
    /// </summary>
    public override bool CanBeDuplicatedAsChild => true;

    public override bool Simulated
    {
        get => _additionalData.HasFlag(Flags.Simulated);
        set
        {
            if (value)
                _additionalData |= Flags.Simulated;
            else
                _additionalData &= ~Flags.Simulated;
        }
    }

    /// <summary>
    /// True for scan passes from the instrument itself; false for scalebar scans.
    /// </summary>
    public bool DirectlyMeasured
    {
        get => _additionalData.HasFlag(Flags.IsDirectlyMeasured);
        set
        {
            if (value)
                _additionalData |= Flags.IsDirectlyMeasured;
            else
                _additionalData &= ~Flags.IsDirectlyMeasured;
        }
    }

    /// <summary>
    /// True if something changed parameters on this scan pass. Right now, this is just
    /// so users can see in the UI that there's something they've done that they don't see
    /// represented in the 3D view.
    /// </summary>
    public bool Dirty
    {
        get => _additionalData.HasFlag(Flags.Dirty);
        set
        {
            if (value)
                _additionalData |= Flags.Dirty;
            else
                _additionalData &= ~Flags.Dirty;
        }
    }

    /// <summary>
    /// True if this scan pass is done measuring and can be used to make a point cloud.
    /// </summary>
    public bool DoneMeasuring
    {
        get => _additionalData.HasFlag(Flags.DoneMeasuring);
        set
        {
            if (value)
                _additionalData |= Flags.DoneMeasuring;
            else
                _additionalData &= ~Flags.DoneMeasuring;
        }
    }

    /// <summary>
    /// True if this is legacy data and included the raw instrument data.
    /// </summary>
    public bool IsLegacyDataWithRawInstData => _additionalData.HasFlag(Flags.LegacyFileWithRawData);

    /// <summary>
    /// If this is set to true, stripe filtering will be done for this scan pass.
    /// </summary>
    public bool StripeFilterEnabled
    {
        get => _additionalData.HasFlag(Flags.StripeFilterEnabled);
        set
        {
            // Changes are ignored while measuring because the live stripe filter is set up from
            // the first chunk.
            if (!DoneMeasuring || value == StripeFilterEnabled)
                return;

            using (new ScopedWriteLock(_dataLock))
            {
                FilterRevision++;
                if (value)
                {
                    _additionalData |= Flags.StripeFilterEnabled;
                    // Turning the filter on for a legacy pass drops the in-memory chunks so the
                    // raw scanlines are reloaded from the restored pass file.
                    if (_additionalData.HasFlag(Flags.LegacyFileWithRawData))
                    {
                        // This already had all ready scanline data in it.
                        _additionalData &= ~Flags.LegacyFileWithRawData;
                        _rawScanChunks = null;
                    }
                }
                else
                {
                    _additionalData &= ~Flags.StripeFilterEnabled;
                }
            }
        }
    }

    /// <summary>
    /// The distance from the scan surface along the primary axis of the scan.
    /// </summary>
    public double PlanarOffset      { get; }
    /// <summary>
    /// The distance from the scan surface in any direction but along the primary axis of the scan.
    /// </summary>
    public double RadialOffset      { get; }
    /// <summary>
    /// The metadata of the filtered data or if we haven't created the filtered data, should be the same as the raw data.
    /// </summary>
    public CloudMetadata FilteredMetadata { get; private set; }
    /// <summary>
    /// The metadata of the raw data, if separated from the filtered data.
    /// </summary>
    public CloudMetadata RawMetadata { get; private set; }
    /// <summary>
    /// The timestamp for when the scan pass initiation took place. Please note that this is arbitrary for input report scan passes.
    /// </summary>
    public DateTime Timestamp       { get; private set; }
    /// <summary>
    /// Gets or sets the number of raw points contained in this scan pass. Please note that only the point count should be valid
    /// until raw data is requested, at which point this count should reflect how many points are loaded as well.
    /// </summary>
    public int RawPointCount
    {
        get => _rawPointCount;
        private set => _rawPointCount = value;
    }
    /// <summary>
    /// Gets or sets the number of filtered points contained in this scan pass. Please note that only the point count should be valid
    /// until filtered data is requested, at which point this count should reflect how many points are loaded as well.
    /// </summary>
    public int PointCount
    {
        get => _pointCount;
        private set => _pointCount = value;
    }

    /// <summary>
    /// The metadata in use by the current filter, or raw if not filtering.
    /// </summary>
    public CloudMetadata GetMetadataInUse => ShouldHaveFilteredData ? FilteredMetadata : RawMetadata;

    /// <summary>
    /// The transform that takes the output of the instrument transform and makes it apply to the raw data.
    /// </summary>
    public NScalingTransform AdjustmentTransform { get; set; }

    /// <summary>
    /// The transform from the local coordinate system of the <see cref="DataTransformProvider"/> to the global one.
    /// </summary>
    public NTransform Transform
    {
        get
        {
            using var _ = new ScopedReadLock(_dataLock);
            if (AdjustmentTransform is null)
                return Instrument.InstTrans;
            return Instrument.InstTrans * AdjustmentTransform;
        }
        set => throw new InvalidOperationException("Scan pass transforms shouldn't be set. They are inherited from their instrument.");
    }

    /// <summary>
    /// The configuration of the <see cref="IStripeFilter"/> that should be used to build this scanline cloud, if we're doing that.
    /// </summary>
    public ICloudOperations.StripeFilterConfiguration StripeFilterConfiguration
    {
        get => _stripeConfig;
        set
        {
            if (!DoneMeasuring)
                return;

            // A null value throws here, since Equals is called on it.
            if (value.Equals(_stripeConfig))
                return;

            using var _ = new ScopedWriteLock(_dataLock);
            _stripeConfig = value;
            // The revision only moves when stripe filtering is on, since the config has no effect
            // otherwise.
            if (StripeFilterEnabled)
                FilterRevision++;
        }
    }

    /// <summary>
    /// Gets the ordered selection operations applied to this scan pass.
    /// </summary>
    public List<SelectionOperation> GetSelectionOperations()
    {
        return _selectionOperations;
    }

    /// <summary>
    /// Adds selection operations to this scan pass.
    /// </summary>
    public void AddSelectionOperations(List<SelectionOperation> toAdd)
    {
        using (new ScopedWriteLock(_dataLock))
        {
            // The caller's list is kept as is when there is none yet, so later additions also
            // change that list.
            if (_selectionOperations is null)
                _selectionOperations = toAdd;
            else
                _selectionOperations.AddRange(toAdd);

            foreach (var op in toAdd)
            {
                // Only volumes with cached chunk lists add restore lines; uncached ones force a
                // full pass in GetFilteredData.
                if (op is CloudSelectionVolume selectVolume && selectVolume.ChunkIndicesToTest is not null)
                {
                    // This filter operation has a cached index list; keep track of which lines need to be restored.
                    _linesToRestore ??= [];
                    _linesToRestore.UnionWith(selectVolume.ChunkIndicesToTest);
                }
            }

            VolumeRevision++;
        }
    }

    /// <summary>
    /// Removes selection groups from the end of the existing group and restores points as appropriate.
    /// </summary>
    public void RemoveSelectionOperations(int count)
    {
        using (new ScopedWriteLock(_dataLock))
        {
            // Gather memory locations we need to update filtered data in.
            for (var i = _selectionOperations.Count - count; i < _selectionOperations.Count; i++)
            {
                var op = _selectionOperations[i];
                if (op is CloudSelectionVolume selectVolume && selectVolume.ChunkIndicesToTest is not null)
                {
                    _linesToRestore ??= [];
                    _linesToRestore.UnionWith(selectVolume.ChunkIndicesToTest);
                }
            }

            _selectionOperations.RemoveRange(_selectionOperations.Count - count, count);
            // An empty list becomes null because HasSelectionOperations and ShouldHaveFilteredData
            // test for null.
            if (_selectionOperations.Count == 0)
                _selectionOperations = null;
            VolumeRevision++;
        }
    }

    /// <summary>
    /// If true, this scan pass has any operations which show or hide points.
    /// </summary>
    public bool HasSelectionOperations => _selectionOperations is not null;

    #endregion

    #region Prescribed Child Management

    public override Cubby MakePrescribedChild(PrescribedChild pc)
    {
        Cubby ret;

        if (pc == PrescribedChild.Contributors)
            ret = AddPrescribedChild(new InputBucket(), pc, true);
        else
            ret = base.MakePrescribedChild(pc);

        return ret;
    }

    /// <summary>
    /// Sets the instrument that this scan pass's data comes from and will be transformed by.
    /// </summary>
    public void SetInstrument(Instrument inst)
    {
        var bucket = GetPrescribedChildsToyOrAdd(PrescribedChild.Contributors);
        bucket.SetSpecificSingleChild(inst);
    }

    /// <summary>
    /// Returns the instrument that processed this scan pass's data. Crashes if it's not there.
    /// </summary>
    public Instrument Instrument => (Instrument)GetPrescribedChildsToy(PrescribedChild.Contributors).Children[0].Data;

    #endregion

    #region Locking for Data Sharing

    public void AcquireUpgradeableReadLock()
    {
        _dataLock.EnterUpgradeableReadLock();
    }

    public void ReleaseUpgradeableReadLock()
    {
        _dataLock.ExitUpgradeableReadLock();
    }

    /// <summary>
    /// Returns the lock object for this scan pass.
    /// </summary>
    public ReaderWriterLockSlim GetLockObject()
    {
        return _dataLock;
    }

    /// <summary>
    /// Adds a child with transform even if onlyRealTransformers is true. We don't have instrument magic here!!!!!!!
    /// </summary>
    public override bool GatherContributors(HashSet<INTransform> set, PrescribedChildContext context)
    {
        var allChildren = (InputBucket)GetPrescribedChildsToy(PrescribedChild.Contributors);
        set.UnionWith(allChildren.GetDirectChildToysOfType<INTransform>());
        return true;
    }

    #endregion

    #region Data Receipt

    /// <summary>
    /// Called when meltario arrive from the instrument.
    /// </summary>
    public void AddChunk(ScanChunk chunk)
    {
        // The first chunk sets up the building, parent cloud (two levels up) and processing queue;
        // the parent is cleared again in FinishReceiving.
        if (_scanComputeQueue is null)
        {
            _bld = GetBuilding();
            _parentCloud = (Physical_Toys.CloudWithInputs)GetParent().GetParent();
            _updateNotification = new GraphicsUpdate(_parentCloud);
            _scanComputeQueue = new NQueueAdvanced<ScanChunk>(ReceiveMeltaRio, $"{Name} MeltaRio Compute Thread");
        }

        _scanComputeQueue.Enqueue(chunk);
    }

    /// <summary>
    /// Call after done measuring to free up the queue.
    /// </summary>
    public void FinishReceiving()
    {
        // Chunks still waiting in the queue are taken in first: freeing the queue drops them.
        _scanComputeQueue.WaitForQueueToCatchUp();
        _scanComputeQueue.Dispose();
        _scanComputeQueue = null;

        _stripeFilter?.Dispose();
        _stripeFilter = null;

        DoneMeasuring = true;

        // Let the cloud have a turn at the data immediately.
        _parentCloud.FinishReceiving();
        _parentCloud = null;
        _bld = null;
        _updateNotification = null;
    }

    /// <summary>
    /// Receives meltario and adds it to this scan pass. Should only be called by the queue object.
    /// </summary>
    private void ReceiveMeltaRio(List<ScanChunk> chunks)
    {
        using (new ScopedWriteLock(_dataLock))
        {
            foreach (var chunk in chunks)
            {
                // Empty chunks are dropped so they add no slot to either list.
                if (chunk.Points.Count == 0)
                    continue;

                var thisMetadata = chunk.GetMetadata();

                // The first non-empty chunk sets the pass format: point data turns stripe
                // filtering off, and scanline data with filtering on creates the live filter.
                if (RawMetadata == CloudMetadata.None)
                {
                    // This is the first assignment to the scan pass (or check for parameters).
                    if (!chunk.IsScanline)
                    {
                        // First priority is scanline data.
                        _additionalData &= ~Flags.StripeFilterEnabled;
                        _stripeConfig = null;
                    }
                    else if (StripeFilterEnabled)
                    {
                        _filteredScanChunks = [];
                        _stripeFilter = ProviderStubHub.CloudOperations.CreateStripeFilter(StripeFilterConfiguration);
                    }

                    RawMetadata = thisMetadata;
                    if (_stripeFilter is not null)
                    {
                        // Final data will be transformed scanline only. This is known because if either of these were false, the filter would be null.
                        // Essentially, the filtered data will always lose all metadata except the fact that they came from the instrument
                        // and they are scanline data, because nothing else can be guaranteed.
                        FilteredMetadata = RawMetadata;
                        // Stripe output keeps only positions, so intensities and qualities are
                        // cleared from the filtered metadata.
                        FilteredMetadata &= ~CloudMetadata.HasIntensities;
                        FilteredMetadata &= ~CloudMetadata.HasQualities;
                        FilteredMetadata |= CloudMetadata.TransformedScanline;
                    }
                }
                else if (thisMetadata != RawMetadata)
                {
                    // Initial metadata mismatch - this should never happen, because all chunks in a scan pass should have the same data.
                    // Check for the flags being turned off and credit the cloud with having filtered this out using some random filter
                    // (that we don't run in memory here, because it's streaming).
                    if (!chunk.HasIntensities && RawMetadata.HasFlag(CloudMetadata.HasIntensities)
                        || !chunk.HasQualities && RawMetadata.HasFlag(CloudMetadata.HasQualities))
                    {
                        // These flags are there and just missing in this cloud, so we don't count this as a difference
                        // and the chunk is added below as it is.
                    }
                    else if (thisMetadata.HasFlag(CloudMetadata.HasIntensities) && !RawMetadata.HasFlag(CloudMetadata.HasIntensities)
                        || thisMetadata.HasFlag(CloudMetadata.HasQualities) && !RawMetadata.HasFlag(CloudMetadata.HasQualities))
                    {
                        // We got a more complete chunk than before. Start fresh and assume the user filtered those things in or out
                        // with their own filter.
                        _rawScanChunks.Clear();
                        _filteredScanChunks?.Clear();
                        FilterRevision++;
                        VolumeRevision++;
                        RawPointCount = 0;
                        PointCount = 0;
                        RawMetadata = thisMetadata;
                        FilteredMetadata = CloudMetadata.None;
                    }
                }

                _rawScanChunks.Add(chunk);
                RawPointCount += chunk.Points.Count;

                if (_stripeFilter is not null)
                {
                    var dir = chunk.ScannerTransform.GetZAxis();
                    var filteredScan = _stripeFilter.FilterScanline(chunk.Points, dir, out var extraGroupIndices);
                    if (filteredScan.Count == 0)
                    {
                        // A null slot is stored for a line the filter emptied so filtered indices
                        // stay aligned with raw ones.
                        _filteredScanChunks.Add(null);
                    }
                    else
                    {
                        var newChunk = new ScanChunk(true, chunk.ScannerTransform, filteredScan, null, null, extraGroupIndices);
                        _filteredScanChunks.Add(newChunk);
                        PointCount += filteredScan.Count;
                    }
                }
                // else will be calculated later.
            }
        }

        // Tell the parent we're done, but don't push data to graphics
        _parentCloud.Compute(null);
        // Do this later - computer needs a lock.
        _bld.AddNotificationToQueue(_updateNotification);
    }

    /// <summary>
    /// Returns true if use of this scan pass should have ready filtered data. 
    /// </summary>
    public bool ShouldHaveFilteredData => _selectionOperations is not null || _stripeConfig is not null && StripeFilterEnabled;

    /// <summary>
    /// Gets all data from a specific index to the end of the scan pass. This may be slow if it's a raw data load with a stripe filter.
    /// Off-load it immediately with <see cref="Task.Run(Action, CancellationToken)"/>.
    /// </summary>
    public List<ScanChunk> GetDataFromIndex(int fromIndex, out int fullCount)
    {
        using var _ = new ScopedUpgradeableReadLock(_dataLock);
        if (ShouldHaveFilteredData)
        {
            var data = GetFilteredData();
            fullCount = data.Count;
            // fromIndex equal to the count returns an empty list; larger returns null.
            if (fromIndex > data.Count)
                return null;
            return data.GetRange(fromIndex, fullCount - fromIndex);
        }

        {
            var data = GetRawData();
            fullCount = data.Count;
            if (fromIndex > data.Count)
                return null;
            return data.GetRange(fromIndex, fullCount - fromIndex);
        }
    }

    /// <summary>
    /// Gets the raw data for this scan pass.
    /// </summary>
    private List<ScanChunk> GetRawData()
    {
        if (_rawScanChunks is not null)
            return _rawScanChunks;

        // The raw list was offloaded, so it is reloaded from the pass file under the write lock.
        using var _ = new ScopedWriteLock(_dataLock);

        try
        {
            using var scanPassFile = new FileStream(GetPassFilename(SerialNumber.ToString()), FileMode.Open);
            _rawScanChunks = ScanChunk.DecompressRawDataFromStream(scanPassFile);
        }
        catch (Exception) // Serious error - the file is probably corrupt.
        {
            logger.Error($"Unable to read raw scan pass data for pass {Name} in cloud {GetParent().GetParent().GetToy().Name}.");
            // An unreadable file leaves an empty list so callers continue with zero raw points.
            _rawScanChunks = new List<ScanChunk>();
        }

        _rawPointCount = _rawScanChunks.Sum(chunk => chunk.Points.Count);
        RawMetadata = _rawScanChunks.Count > 0
            ? _rawScanChunks[0].GetMetadata()
            : CloudMetadata.None;
        return _rawScanChunks;
    }

    /// <summary>
    /// Gets the filtered data for this scan pass.
    /// </summary>
    private List<ScanChunk> GetFilteredData()
    {
        if (!ShouldHaveFilteredData)
        {
            _filteredScanChunks = null;
            return null;
        }

        // Revisions are compared for inequality, not order, so an increment that wraps past
        // int.MaxValue still registers as a change.
        var volumesChanged = _lastVolumeRevision != VolumeRevision;
        // A null filtered list counts as a filter change so the first call after load, offload or
        // construction always rebuilds every chunk.
        var filterChanged = _lastFilterRevision != FilterRevision || _filteredScanChunks is null;

        if (!filterChanged && !volumesChanged)
            return _filteredScanChunks;

        var rawChunks = GetRawData();
        using var _ = new ScopedWriteLock(_dataLock);

        // Subtract out what was already filtered, if anything.
        if (!filterChanged && _linesToRestore is not null)
        {
            foreach (var index in _linesToRestore)
                if (_filteredScanChunks[index] is not null)
                    _pointCount -= _filteredScanChunks[index].Points.Count;
        }

        if (_stripeConfig is not null && StripeFilterEnabled)
        {
            if (filterChanged || _linesToRestore is not null)
            {
                using var stripeFilter = ProviderStubHub.CloudOperations.CreateStripeFilter(_stripeConfig);
                if (filterChanged)
                {
                    if (_filteredScanChunks is null)
                        _filteredScanChunks = ListExtensions.CreateListWithSize<ScanChunk>(rawChunks.Count);

                    _pointCount = 0;
                    // _filteredScanChunks must already hold rawChunks.Count slots (null or not)
                    // because iterations assign by index; CreateListWithSize supplies them when
                    // the list is null.
                    Parallel.For(0, rawChunks.Count, i =>
                    {
                        var raw = rawChunks[i];
                        var line = raw.ScannerTransform.GetZAxis();
                        var filtered = stripeFilter.FilterScanline(raw.Points, line, out var extraGroupIndices);
                        if (filtered.Count == 0)
                        {
                            _filteredScanChunks[i] = null;
                            return;
                        }

                        var newChunk = new ScanChunk(true, raw.ScannerTransform, filtered, null, null, extraGroupIndices);

                        _filteredScanChunks[i] = newChunk;
                        // Iterations run concurrently, so the shared counter is updated atomically
                        // rather than with +=.
                        Interlocked.Add(ref _pointCount, newChunk.Points.Count);
                    });
                }
                else
                {
                    // Only lines touched by added or removed selection volumes are re-filtered;
                    // each index is written by a single iteration, so the list slots need no extra
                    // locking, but _pointCount is shared and uses Interlocked.
                    Parallel.ForEach(_linesToRestore, i =>
                    {
                        var raw = rawChunks[i];

                        var line = raw.ScannerTransform.GetZAxis();
                        var filtered = stripeFilter.FilterScanline(raw.Points, line, out var extraGroupIndices);

                        if (filtered.Count == 0)
                        {
                            _filteredScanChunks[i] = null;
                            return;
                        }

                        var newChunk = new ScanChunk(true, raw.ScannerTransform, filtered, null, null, extraGroupIndices);
                        _filteredScanChunks[i] = newChunk;

                        // We only add here; it might be a null point set, so none would have to be subtracted
                        // if not. That will account for this change and the non-line restores will still work fine.
                        // In the case where we are now re-adding a globally deleted line from stripe filtering,
                        // we'll subtract off what was left when the stripe filter change was noticed (that was 0)
                        // before adding to this.
                        Interlocked.Add(ref _pointCount, newChunk.Points.Count);
                    });
                }
            }
        }
        else
        {
            if (filterChanged)
            {
                _pointCount = _rawPointCount;
                // Without a stripe filter the filtered list is a shallow copy of the raw chunk
                // list, so selection filtering can replace entries without touching the raw list.
                _filteredScanChunks = [.. rawChunks];
            }
            else if (_linesToRestore is not null)
            {
                Parallel.ForEach(_linesToRestore, i =>
                {
                    _filteredScanChunks[i] = rawChunks[i];
                    Interlocked.Add(ref _pointCount, rawChunks[i].Points.Count);
                });
            }
        }

        // Redo selections as needed.
        if (_selectionOperations is not null)
        {
            var newInfo = new Dictionary<CloudSelectionVolume, HashSet<int>>();
            foreach (var op in _selectionOperations)
            {
                if (op is CloudSelectionVolume cv && cv.ChunkIndicesToTest is null)
                    newInfo.Add(cv, []);
            }

            // Non-short-circuit | is used, but both operands are plain bools so the result matches
            // ||.
            var volumesChangedOrNeedRefresh = newInfo.Count > 0 | filterChanged;
            var ptsToSubtract = 0;
            if (volumesChangedOrNeedRefresh)
            {
                // A full pass runs when any volume has no cached chunk list yet or the stripe
                // filter changed, because cached index lists only cover chunks tested before;
                // otherwise only the lines in _linesToRestore are re-tested.
                Parallel.For(0, _filteredScanChunks.Count, i =>
                {
                    var chunk = _filteredScanChunks[i];
                    if (chunk is null)
                        return;
                    var chunkPtCount = chunk.Points.Count;
                    var chunkProcessed = FilterData(chunk, newInfo, i);
                    _filteredScanChunks[i] = chunkProcessed;
                    if (chunkProcessed is null)
                    {
                        Interlocked.Add(ref ptsToSubtract, chunkPtCount);
                        return;
                    }
                    var dif = chunkPtCount - chunkProcessed.Points.Count;
                    if (dif > 0)
                        Interlocked.Add(ref ptsToSubtract, dif);
                });
            }
            else if (_linesToRestore is not null) // Else - filter operations can fully handle global/local re-transforms
            {
                Parallel.ForEach(_linesToRestore, i =>
                {
                    var chunk = _filteredScanChunks[i];
                    if (chunk is null)
                        return;
                    var chunkPtCount = chunk.Points.Count;
                    var chunkProcessed = FilterData(chunk, newInfo, i);

                    _filteredScanChunks[i] = chunkProcessed;
                    if (chunkProcessed is null)
                    {
                        Interlocked.Add(ref ptsToSubtract, chunkPtCount);
                        return;
                    }
                    var dif = chunkPtCount - chunkProcessed.Points.Count;
                    if (dif > 0)
                        Interlocked.Add(ref ptsToSubtract, dif);
                });
            }
            // Removed points are totalled separately and subtracted once after the parallel loop,
            // so _pointCount is changed by one thread only here.
            _pointCount -= ptsToSubtract;

            // Volumes that had no cached chunk list get the set of chunk indices they were found
            // to affect, so later edits can re-test only those lines.
            foreach (var kvp in newInfo)
                kvp.Key.ChunkIndicesToTest = kvp.Value;
        }
        // Restore lines are consumed by this pass whichever branch ran; leaving them set would
        // re-filter and double-count those lines on the next call.
        _linesToRestore = null;

        // Metadata is only taken when a chunk with points exists; with zero points
        // FilteredMetadata keeps its previous value.
        if (_pointCount > 0)
            FilteredMetadata = _filteredScanChunks.First(c => c is not null).GetMetadata();
        _lastFilterRevision = FilterRevision;
        _lastVolumeRevision = VolumeRevision;
        return _filteredScanChunks;
    }

    /// <summary>
    /// Filters a scan chunk, applies selections and returns the result.
    /// </summary>
    private ScanChunk FilterData(ScanChunk chunk, Dictionary<CloudSelectionVolume, HashSet<int>> indicesToTest, int chunkIndex)
    {
        GetSurvivingIndices(chunk, indicesToTest, chunkIndex, out var indicesThatSurvived, out var boundaryIndicesThatSurvived);
        // The chunk is returned unchanged when no selection ran or every point and boundary
        // survived, avoiding a copy.
        if (boundaryIndicesThatSurvived is null && indicesThatSurvived is null
            || boundaryIndicesThatSurvived is not null && boundaryIndicesThatSurvived.Count == chunk.Boundaries.Count
            && indicesThatSurvived is not null && indicesThatSurvived.Count == chunk.Points.Count)
        {
            return chunk;
        }

        // An empty survivor set means every point was deleted; callers store null in that chunk
        // slot and subtract its full count.
        if (indicesThatSurvived is not null && indicesThatSurvived.Count == 0)
            return null; // All deleted.

        List<NVector3> points;
        List<NVector3f> surviveNormDirs = null;
        List<byte> surviveIntensities = null;
        List<byte> surviveQualities = null;
        HashSet<int> surviveBoundaries = null;
        if (indicesThatSurvived is null || indicesThatSurvived.Count == chunk.Points.Count)
        {
            points = chunk.Points;
            surviveNormDirs = chunk.NormalDirections;
            surviveIntensities = chunk.Intensities;
            surviveQualities = chunk.Qualities;
            if (chunk.HasBoundaries)
                surviveBoundaries = boundaryIndicesThatSurvived;
        }
        else
        {
            // When only points were filtered, the chunk's own boundaries are used so surviving
            // boundary points keep their mark under new indices.
            boundaryIndicesThatSurvived ??= chunk.Boundaries;

            if (chunk.NormalDirections is not null)
                surviveNormDirs = new(indicesThatSurvived.Count);
            if (chunk.HasIntensities)
                surviveIntensities = new(indicesThatSurvived.Count);
            if (chunk.HasQualities)
                surviveQualities = new(indicesThatSurvived.Count);
            if (chunk.HasBoundaries)
                surviveBoundaries = new();

            points = new(indicesThatSurvived.Count);
            // Stupid and slow, but will occur very rarely with smaller point counts. Normal runtime could be under 1ms,
            // And it happens very rarely.
            for (var i = 0; i < chunk.Points.Count; i++)
            {
                if (indicesThatSurvived.Contains(i))
                {
                    if (surviveBoundaries is not null && boundaryIndicesThatSurvived.Contains(i))
                        surviveBoundaries.Add(points.Count);

                    points.Add(chunk.Points[i]);
                    surviveNormDirs?.Add(chunk.NormalDirections[i]);
                    surviveIntensities?.Add(chunk.Intensities[i]);
                    surviveQualities?.Add(chunk.Qualities[i]);
                }
            }
        }

        // Chunks with per-point normals use the normals constructor, which takes no scanner
        // transform or boundaries; the others keep their scanline flag and transform.
        return surviveNormDirs is null
                    ? new ScanChunk(chunk.IsScanline, chunk.ScannerTransform, points, surviveIntensities, surviveQualities, surviveBoundaries)
                    : new ScanChunk(points, surviveNormDirs, surviveIntensities, surviveQualities);
    }

    private void GetSurvivingIndices(ScanChunk chunk, Dictionary<CloudSelectionVolume, HashSet<int>> newInfo, int chunkIndex,
                                     out HashSet<int> indices, out HashSet<int> boundaryIndices)
    {
        // With fewer than two operations nothing is filtered and both results are null, which
        // FilterData treats as "chunk unchanged"; a real selection seems to need a begin marker
        // plus at least one volume.
        if (_selectionOperations.Count < 2)
        {
            indices = boundaryIndices = null;
            return;
        }

        var neededDirs = false;
        var normDirs = chunk.NormalDirections;
        if (normDirs is null)
        {
            if (chunk.ScannerTransform is not null)
            {
                neededDirs = true;
                // For scanline chunks with no per-point normals, one shared direction opposite the
                // scanner Z axis stands in for all points and neededDirs tells the volume so.
                normDirs = [chunk.ScannerTransform.GetZAxis().Reverse().ToNVector3f()];
            }
            else
            {
                // Without normals or a scanner transform, each point's reversed position vector is
                // used as its direction.
                normDirs = new(chunk.Points.Count);
                foreach (var p in chunk.Points)
                    normDirs.Add(p.Reverse().ToNVector3f());
            }
        }

        var currentInds = new HashSet<int>();
        HashSet<int> surviveInds = null;
        HashSet<int> surviveBoundaries = null;
        var selectBoundaries = false;
        for (var opIndex = 0; opIndex < _selectionOperations.Count; opIndex++)
        {
            var op = _selectionOperations[opIndex];
            if (op is BeginSelectionOperation begin)
            {
                selectBoundaries = begin.OperateOnBoundariesOnly;
                continue;
            }

            // Cached chunk indices let a volume skip scanlines it is known not to touch; an
            // uncached volume tests the line and records it in newInfo, locked because chunks are
            // processed in parallel.
            if (op is CloudSelectionVolume lineVolume && chunk.IsScanline)
            {
                var chunkIndices = lineVolume.ChunkIndicesToTest;
                if (chunkIndices is null)
                {
                    if (!lineVolume.DoesVolumeAffectScanline(chunk.Points))
                        continue;

                    var info = newInfo[lineVolume];
                    lock (info)
                        info.Add(chunkIndex);
                }
                else if (!chunkIndices.Contains(chunkIndex))
                {
                    continue; // Use what we had, which is the cached value(s).
                }
            }

            if (chunk.Boundaries is not null && surviveBoundaries is null)
                surviveBoundaries = new HashSet<int>(chunk.Boundaries);

            // A null operation ends a selection group: the points gathered in currentInds are
            // removed from the survivors (or from boundaries only) and the working set starts
            // empty.
            if (op is null)
            {
                if (selectBoundaries)
                    surviveBoundaries?.ExceptWith(currentInds);
                else
                {
                    surviveInds ??= new HashSet<int>(Enumerable.Range(0, chunk.Points.Count));
                    surviveInds.ExceptWith(currentInds);
                }

                surviveBoundaries?.ExceptWith(currentInds);
                currentInds.Clear();
            }
            else
            {
                HashSet<int> indsToConsider;
                if (selectBoundaries)
                    indsToConsider = new HashSet<int>(surviveBoundaries ?? new HashSet<int>());
                else
                {
                    surviveInds ??= new HashSet<int>(Enumerable.Range(0, chunk.Points.Count));
                    indsToConsider = new HashSet<int>(surviveInds);
                }

                if (op is not SelectionInversion inversion)
                {
                    var vol = (CloudSelectionVolume)op;
                    // A subtractive volume only needs to test points already selected, so it works
                    // on a copy of currentInds and removes the hits.
                    if (!vol.IsAdditive)
                        indsToConsider = new HashSet<int>(currentInds);
                    if (!selectBoundaries && vol.ShowingBoundariesOnly)
                        indsToConsider.IntersectWith(surviveBoundaries ?? []);
                    var newIndices = vol.GetIndicesInVolume(indsToConsider, chunk.Points, normDirs, neededDirs);
                    if (vol.IsAdditive)
                        currentInds.UnionWith(newIndices);
                    else
                        currentInds.ExceptWith(newIndices);
                }
                else
                {
                    if (!selectBoundaries && inversion.ShowingBoundariesOnly)
                        indsToConsider.IntersectWith(surviveBoundaries ?? []);
                    // Inversion selects every candidate not currently selected, replacing the
                    // working set.
                    indsToConsider.ExceptWith(currentInds);
                    currentInds = indsToConsider;
                }
            }
        }

        indices = surviveInds;
        boundaryIndices = surviveBoundaries;
    }

    #endregion

    #region Disk Offload

    /// <summary>
    /// Offloads raw data to the disk to reduce memory usage.
    /// </summary>
    public void OffloadRawDataToFile(bool rethrowExceptions)
    {
        using var lock1 = new ScopedUpgradeableReadLock(_dataLock);
        if (_rawScanChunks is not null)
        {
            var passFile = GetPassFilename(SerialNumber.ToString());

            try
            {
                var directory = Path.GetDirectoryName(passFile);
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);

                // An existing pass file is kept as it is; raw data does not change after
                // measuring, so rewriting is skipped.
                if (!File.Exists(passFile))
                {
                    using var passFileStream = new FileStream(passFile, FileMode.Create);
                    ScanChunk.CompressRawDataToStream(passFileStream, _rawScanChunks, version: RAW_DATA_SCHEMA);
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Error trying to offload raw meltario from scan pass {Name} under cloud {GetParent().GetParent().GetToy().Name}. Error: {ex.Message}. Leaving data in memory.");
                // When not rethrowing, data stays in memory and nothing is cleared.
                if (rethrowExceptions)
                    throw;
                return;
            }
        }
        // Both lists are dropped after saving or when raw data was already gone; raw data reloads
        // from the pass file and filtered data is rebuilt because its list is null.
        using var lk = new ScopedWriteLock(_dataLock);

        _rawScanChunks = null;
        _filteredScanChunks = null;
    }

    /// <summary>
    /// Gets the folder where scan pass raw data files are stored.
    /// </summary>
    public static string PassFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Inspire", "RawCloudData");

    /// <summary>
    /// Returns the file path for this scan pass data file.
    /// </summary>
    public static string GetPassFilename(string serialNumber)
    {
        return Path.Combine(PassFolder, $"{serialNumber}.pass");
    }

    #endregion

    #region Legacy Support

    /// <summary>
    /// Initializes the raw data cache in this scan pass for data deserialized from files before Inspire 3.3. Those
    /// files don't need the raw data cached, but only need the filtered data. In the new version, we have to recompute
    /// from raw if the user changes it.
    /// </summary>
    public void SetChunksForLegacyUseOnly(List<ScanChunk> chunks, bool haveRawInstrumentData, DateTime timestamp)
    {
        // The handler is detached while fields are set so an offload cannot run on part-set data.
        MemoryUtilities.OnLowSystemMemory -= OnLowMemory;
        DoneMeasuring = true;
        _rawScanChunks = chunks;
        RawMetadata = _rawScanChunks[0].GetMetadata();
        RawPointCount = _rawScanChunks.Sum(chunk => chunk.Points.Count);
        Timestamp = timestamp;
        // DoneMeasuring must be set first or this setter returns without effect.
        StripeFilterEnabled = false;
        if (!haveRawInstrumentData)
        {
            // We want this filtered to end up in the filtered data, but not
            // get recomputed on load-over-and-over again. Can't be perfect.
            _stripeConfig = null;
            _additionalData |= Flags.LoadedFromFilteredData;
        }
        else
        {
            // This is the default (as it was when this version of Inspire was written, so subject to change)
            // so we can probably recover at least the scan lines, but won't know if they were filtered with
            // another line thickness or intensity resolution.
            _stripeConfig = ProviderStubHub.CloudOperations.GetNormalStripeFilterConfiguration();
            _additionalData |= Flags.LegacyFileWithRawData;
        }
        MemoryUtilities.OnLowSystemMemory += OnLowMemory;
    }

    #endregion

    #region IComputable Members

    /// <summary>
    /// Prepares the scan pass for analysis by ensuring filtered data is computed.
    /// </summary>
    public string Compute(ComputeInformation computeInfo)
    {
        using var _ = new ScopedWriteLock(_dataLock);
        // The write lock is held for the whole call; recursion support lets GetFilteredData and
        // GetRawData take it again.
        if (FilterRevision != _lastFilterRevision || VolumeRevision != _lastVolumeRevision)
        {
            // Ensure that we've computed filtered data if it's used.
            if (GetFilteredData() is null)
                GetRawData();
        }

        return null;
    }

    /// <summary>
    /// Scan passes in the scan pass are simple visualizations of particular chunks, and don't need to be
    /// recomputed to transform them.
    /// </summary>
    public bool ComputeByOnlyTransformingIfPossible(ComputeInformation computeInfo, Dictionary<INTransform, NTransform> movingInstsAndDeltaTransforms)
    {
        // Because the scan pass doesn't know anything about the instrument being used, it can handle any and all tranforms.
        return true;
    }

    /// <summary>
    /// These toys take their contributors as prescribed inputs.
    /// </summary>
    public IReadOnlyList<PrescribedChild> GetPrescribedInputs()
    {
        return PrescribedChildHelper.Contributors;
    }

    /// <summary>
    /// These toys handle no prescribed outputs.
    /// </summary>
    public IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
    {
        return PrescribedChildHelper.None;
    }

    public HashSet<Toy> GetOutputs()
    {
        // The scan pass only transforms and uses what it gets as input.
        return [];
    }

    public HashSet<Toy> GetInputs()
    {
        return this.DefaultInputs();
    }

    public string InvalidComputationReason { get; set; }

    public bool IsFrozen { get; set; }

    #endregion

    // IComputable members that just expose same-named methods publically.
    Toy IComputable.GetPrescribedChildsToy(PrescribedChild pc) => GetPrescribedChildsToy(pc);
    Cubby IComputable.GetPrescribedChild(PrescribedChild pc) => GetPrescribedChild(pc);

}
