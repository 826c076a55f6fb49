/*
 * Builds a triangle mesh from the point clouds placed in a MeshMaker's input bucket. Compute
 * checks the entitlement, requires every input cloud to be valid, gathers world-frame points and,
 * when all clouds carry normals, their directions. It can tune the generator settings from the
 * data once, then asks the meshing provider for a mesh and stores it in the Mesh child.
 * OnCreateOptionsChanged keeps the optional vertex cloud child in sync with that mesh. When inputs
 * only move rigidly, ComputeByOnlyTransformingIfPossible shifts the existing outputs instead of
 * remeshing. The settings classes read several older stream layouts, and the obsolete ones can
 * only be loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core.Interfaces;
using GARSALIA.Core;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.GDT;
using GARSALIA.Logging;
using GARSALIA.Meshing;
using GARSALIA.Core.Octrees;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// Schema 4; the stream constructor below must read every field Serialize writes, in the same
/// order.
/// </summary>
[Blur("MeshMaker", 4)]
public class MeshMaker : MetrologyBuildingToy, IComputableTransformable, IComputable, IDirtManagement
{
    private static readonly List<PrescribedChild> _prescribedOutputs = new List<PrescribedChild>
    {
        PrescribedChild.Mesh,
        PrescribedChild.VertexCloud
    };

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MeshMaker");

    private MeshMakerSettings settings = new MeshMakerSettings();
    /// <summary>
    /// Starts true, so a new node, or one loaded from a stream older than schema 4, tries to
    /// auto-configure its generator settings on its next compute.
    /// </summary>
    private bool _shouldDetermineSettingsFromDataNextCompute = true;

    public MeshMakerSettings Settings
    {
        get => settings;
        set
        {
            settings = value;
        }
    }

    /// <summary>
    /// Write order (base, settings, IsFrozen, Dirty, reason, auto-configure flag) is the order the
    /// schema-4 branch of the stream constructor reads back.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(settings);
        s.Write(IsFrozen);
        s.Write(Dirty);
        s.Write(InvalidComputationReason);
        s.Write(_shouldDetermineSettingsFromDataNextCompute);
    }

    protected MeshMaker(BlurSerializer s) : base(s)
    {
        var schema = s.GetSavedSchema(typeof(MeshMaker));
        settings = (MeshMakerSettings)s.ReadObject();
        // Streams older than schema 1 store the inverse of the frozen flag, so that value is
        // negated, and an extra bool follows that is read and dropped.
        IsFrozen = schema >= 1
            ? s.ReadBool()
            : !s.ReadBool();
        if (schema < 1)
        {
            s.ReadBool(); // No longer using Complete
        }
        Dirty = s.ReadBool();
        InvalidComputationReason = s.ReadString();

        // Cases are tested in order: schema 0 or 1 drops one object, schema 2 drops an Instrument
        // set, and schema 3 or later reads neither.
        switch (schema)
        {
            case < 2:
                s.ReadObject(); // No longer using Grid Settings
                break;
            case < 3:
                s.ReadObjectHashSet<Instrument>();
                break;
        }

        if (schema >= 4)
        {
            _shouldDetermineSettingsFromDataNextCompute = s.ReadBool();
        }
    }

    public bool Dirty { get; set; }

    public string InvalidComputationReason { get; set; }

    public bool IsFrozen { get; set; }

    /// <summary>
    /// When MakeVertexCloud is on, the vertex cloud is created if needed and rebuilt from the mesh
    /// vertices (normals passed as null when the mesh has none), or reset and marked invalid when
    /// there is no valid mesh; it is marked dirty either way. When off, an existing vertex cloud is
    /// returned in the list, and it is removed only if deleteUnneededItems is set and a remover is
    /// supplied.
    /// </summary>
    public List<Toy> OnCreateOptionsChanged(bool deleteUnneededItems = true, IRemoveFromBuilding toyRemover = null)
    {
        var toysToDelete = new List<Toy>();

        if (Settings.MakeVertexCloud)
        {
            var example = GetVertexCloudOrAdd();
            var mesh = GetMesh();
            if (mesh is { Valid: true })
            {
                var normals = mesh.GetNormalsForVertices();
                example.Reset();
                var data = new CloudData(mesh.GetVertices(),
                    normals.Any() ? normals.Select(n => n.ToNVector3f()).ToList() : null);
                example.AddDataInWorld(data);
                example.Valid = true;
            }
            else
            {
                example.Reset();
                example.Valid = false;
            }

            example.MarkDirty();
        }
        else
        {
            var example = GetVertexCloud();
            if (example != null)
            {
                toysToDelete.Add(example);
                if (deleteUnneededItems && toyRemover != null)
                {
                    DeleteVertexCloud(toyRemover);
                }
            }
        }
        return toysToDelete;
    }

    /// <summary>
    /// Returns null on success or a user-facing message; each early return happens before
    /// OnCreateOptionsChanged, so those paths leave the vertex cloud untouched.
    /// </summary>
    public string Compute(ComputeInformation computeInfo)
    {
        if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
        {
            return Strings.License_does_not_include_cloud_operations;
        }
        var cloudsAndNulls = GetInputBucket().GetSpecificChildToysAndDrillContainersOrdered<Cloud>();
        if (!cloudsAndNulls.Any())
        {
            ClearMesh();
            return Strings.Insufficient_Data; // Clear, and This is not a computation error
        }
        if (cloudsAndNulls.Any(cld => !cld.Valid))
        {
            ClearMesh();
            return Strings.Invalid_inputs; // Clear, but This is not a computation error
        }

        // Creates the Mesh child if absent so the output always exists, then empties it and marks
        // it invalid.
        void ClearMesh()
        {
            var mesh = GetMeshOrAdd();
            mesh.Clear();
            mesh.Valid = false;
        }
        // A non-null result is an error text, so the previous mesh is cleared rather than left
        // beside a failed compute.
        var result = MakeGeneralMesh(cloudsAndNulls, computeInfo.CancellationToken);
        if (result != null)
        {
            // And failure to create mesh is an error.
            ClearMesh();
        }

        // Runs after both success and mesh failure, so a failed mesh also leaves the vertex cloud
        // reset and invalid.
        OnCreateOptionsChanged(toyRemover: computeInfo.ToyRemover);
        return result;
    }

    /// <summary>
    /// Returning false asks for a full recompute; true means the move was absorbed by applying one
    /// shared transform to the mesh and, if present, the vertex cloud.
    /// </summary>
    public bool ComputeByOnlyTransformingIfPossible(ComputeInformation a,
        Dictionary<INTransform, NTransform> movingInstsAndDeltaTransforms)
    {
        var example = GetMesh();

        // GetMesh can return null here, which also requests a full recompute.
        if (example?.GetCommonTransformFromAllContributors(movingInstsAndDeltaTransforms) is not { } commonTransform)
        {
            return false;
        }

        logger.Info("Meshmaker compute by transforming!");
        var vertexCloud = GetVertexCloud();
        vertexCloud?.TransformToy(commonTransform);
        example.TransformToy(commonTransform);
        return true;
    }

    /// <summary>
    /// Acts only for the AncestorOf context; each input cloud either adds its own contributors
    /// (returns true) or is added itself. Always reports true.
    /// </summary>
    public override bool GatherContributors(HashSet<INTransform> set, PrescribedChildContext context)
    {
        if (context != PrescribedChildContext.AncestorOf) { return true; }

        var instruments = GetInputBucket().GetSpecificChildToysAndDrillContainersOrdered<Cloud>();
        foreach (var toy in instruments)
        {
            if (toy.GatherContributors(set, context)) { continue; }
            set.Add(toy);
        }
        return true;
    }

    public MeshMaker()
    {
    }

    /// <summary>
    /// Uses the same preconditions as CanDetermineSettingsFromData, then gathers all world-frame
    /// points and configures GeneratorSettings in place; cancellation is checked after each cloud
    /// and throws.
    /// </summary>
    public bool DetermineSettingsFromData(CancellationToken cancelToken)
    {
        if (!CanDetermineSettingsFromData())
        {
            return false;
        }

        var cloudsAndNulls = GetInputBucket().GetSpecificChildToysAndDrillContainersOrdered<Cloud>();
        var allPoints = new List<NVector3>();
        foreach (var cloud in cloudsAndNulls)
        {
            allPoints.AddRange(cloud.GetAllPointsInWorldFrame());
            cancelToken.ThrowIfCancellationRequested();
        }

        ProviderStubHub.MeshingOperations.UseDataToConfigureSettings(allPoints, Settings.GeneratorSettings);
        return true;
    }

    /// <summary>
    /// False when there are no input clouds, any is invalid, or every cloud is empty; for example,
    /// clouds with 0 and 500 points pass.
    /// </summary>
    public bool CanDetermineSettingsFromData()
    {
        var cloudsAndNulls = GetInputBucket().GetSpecificChildToysAndDrillContainersOrdered<Cloud>();
        if (!cloudsAndNulls.Any() ||
            cloudsAndNulls.Any(c => !c.Valid) ||
            cloudsAndNulls.All(c => c.PointCount == 0))
        {
            return false;
        }

        return true;
    }

    private string MakeGeneralMesh(ICollection<Cloud> clouds, CancellationToken cancelToken)
    {
        var allPoints = new List<NVector3>();
        // Stays null unless every cloud's metadata reports normals, in which case the generator
        // gets a direction per point in the same order as the points.
        var allDirections = default(List<NVector3f>?);

        var metadata = CloudMetadataHelper.GetCommonMetadata(
            clouds.Select(cld => cld.Metadata).ToList()
        );

        if (metadata.HasFlag(CloudMetadata.HasNormals))
        {
            allDirections = new List<NVector3f>();
        }

        var hasAnySimulatedClouds = false;
        foreach (var cloud in clouds)
        {
            // One simulated input is enough to mark the resulting mesh as simulated.
            if (cloud.Simulated)
                hasAnySimulatedClouds = true;
            allPoints.AddRange(cloud.GetAllPointsInWorldFrame());
            if (allDirections != null) { allDirections.AddRange(cloud.GetAllDirectionsInWorldFrame()); }
            cancelToken.ThrowIfCancellationRequested();
        }

        if (allPoints.Count < 1)
        {
            return Strings.Missing_cloud_data;
        }

        var generator = ProviderStubHub.MeshingOperations.CreateMeshGenerator();
        var errMsg = string.Empty;
        // Auto-configuration changes only settings still equal to the default profile, so user
        // edits are kept. The flag is cleared after any attempt that does not throw, so it happens
        // at most once; an exception returns early with the flag still set, so the next compute
        // tries again.
        if (_shouldDetermineSettingsFromDataNextCompute && CanDetermineSettingsFromData())
        {
            var defaultGenSettings = ProviderStubHub.MeshingOperations.CreateMeshGeneratorSettings();
            try
            {
                if (Settings.GeneratorSettings.IsProfileEqual(defaultGenSettings))
                {
                    // If the settings match the default profile, configure them automatically.
                    ProviderStubHub.MeshingOperations.UseDataToConfigureSettings(allPoints, Settings.GeneratorSettings);
                }
            }
            catch (Exception e)
            {
                logger.Error("MakeGeneralMesh caught exception attempting to Set from Data", e);
                return Strings.Insufficient_Data;
            }
            _shouldDetermineSettingsFromDataNextCompute = false;
        }

        // The generator reports failure by returning null and writing its reason into errMsg,
        // which is then returned as the compute error.
        var newMesh = generator.CreateGeneralMesh(allPoints, allDirections, Settings.GeneratorSettings, ref errMsg,
            cancelToken);
        if (newMesh == null)
        {
            return errMsg;
        }
        var outMesh = GetMeshOrAdd();
        outMesh.Simulated = hasAnySimulatedClouds;
        outMesh.SetMeshDataInWorld(newMesh);
        outMesh.Valid = true;
        return null;
        
    }

    public IReadOnlyList<PrescribedChild> GetPrescribedInputs() => PrescribedChildHelper.Inputs;

    public IReadOnlyList<PrescribedChild> GetPrescribedOutputs() => _prescribedOutputs;

    public HashSet<Toy> GetOutputs()
    {
        return this.DefaultComputedDependents();
    }

    public HashSet<Toy> GetInputs()
    {
        return this.DefaultInputs();
    }

    /// <summary>
    /// A direct cast, so a child of another type throws instead of yielding null; a missing child
    /// still yields null. The same holds for the getters below.
    /// </summary>
    public InputBucket GetInputBucket()
    {
        return (InputBucket)GetPrescribedChildsToy(PrescribedChild.Input);
    }

    public InputBucket GetInputBucketOrAdd()
    {
        return (InputBucket)GetPrescribedChildsToyOrAdd(PrescribedChild.Input);
    }

    public MeshToy GetMesh()
    {
        return (MeshToy)GetPrescribedChildsToy(PrescribedChild.Mesh);
    }

    public MeshToy GetMeshOrAdd()
    {
        return (MeshToy)GetPrescribedChildsToyOrAdd(PrescribedChild.Mesh);
    }

    public Cloud GetVertexCloud()
    {
        return (Cloud)GetPrescribedChildsToy(PrescribedChild.VertexCloud);
    }

    public Cloud GetVertexCloudOrAdd()
    {
        return (Cloud)GetPrescribedChildsToyOrAdd(PrescribedChild.VertexCloud);
    }

    private void DeleteVertexCloud(IRemoveFromBuilding toyRemover)
    {
        var example = GetVertexCloud();
        if (example == null)
        {
            return;
        }
        toyRemover.RemoveToys(example.Yield());
    }

    /// <summary>
    /// Input gets an InputBucket, Mesh a MeshToy and VertexCloud an empty-named vertex Cloud; other
    /// slots go to the base class.
    /// </summary>
    public override Cubby MakePrescribedChild(PrescribedChild pc)
    {
        switch (pc)
        {
            case PrescribedChild.Input:
                return AddPrescribedChild(new InputBucket(), pc);
            case PrescribedChild.Mesh:
                return AddPrescribedChild(new MeshToy(), pc);
            case PrescribedChild.VertexCloud:
                return AddPrescribedChild(new Cloud(String.Empty, CloudType.Vertex), pc);
            default:
                return base.MakePrescribedChild(pc);
        }
    }

    /// <summary>
    /// Only the input bucket is required; Compute and the settings helpers read it directly, while
    /// mesh and vertex cloud are created on demand.
    /// </summary>
    public override void MakeRequiredChildren()
    {
        GetInputBucketOrAdd();
    }

    Toy IComputable.GetPrescribedChildsToy(PrescribedChild pc)
    {
        return base.GetPrescribedChildsToy(pc);
    }

    Cubby IComputable.GetPrescribedChild(PrescribedChild pc)
    {
        return base.GetPrescribedChild(pc);
    }
}

/// <summary>
/// Schema 3 layout: the vertex-cloud flag followed by the generator settings object.
/// </summary>
[Blur("MeshMakerSettings", 3)]
public class MeshMakerSettings : IBlurSerializable
{
    public bool MakeVertexCloud;
    public readonly IMeshGeneratorSettings GeneratorSettings;

    public MeshMakerSettings()
    {
        // Every new instance starts from the meshing provider's default generator settings.
        GeneratorSettings = ProviderStubHub.MeshingOperations.CreateMeshGeneratorSettings();
    }

    public void Serialize(BlurSerializer s)
    {
        s.Write(MakeVertexCloud);
        s.Write(GeneratorSettings);
    }

    /// <summary>
    /// Schema 0 streams hold an int, the flag, a grid-settings object and an old general-settings
    /// object; the int and grid object are read and dropped.
    /// </summary>
    protected MeshMakerSettings(BlurSerializer s)
    {
        var schema = s.GetSavedSchema<MeshMakerSettings>(this);
        if (schema < 1)
        {
            s.ReadInt();
        }
        MakeVertexCloud = s.ReadBool(); // True if we should create a Vertex Cloud
        if (schema < 1)
        {
            s.ReadObject(); // Get rid of Stored Grid Settings
        }
        // Reading the schema change from MeshMakerGeneralSettings to IMeshGeneratorSettings
        if (schema < 2)
        {
            // For streams older than schema 2 only the smallest hole diameter carries over; every
            // other option keeps the provider default.
            var tempSettings = (MeshMakerGeneralSettings)s.ReadObject();
            GeneratorSettings = ProviderStubHub.MeshingOperations.CreateMeshGeneratorSettings();
            GeneratorSettings.SmallestHoleDiameter = tempSettings.SmallestHoleDiameter;
        }
        else if (schema == 2)
        {
            var tempSettings = (IMeshGeneratorSettings)s.ReadObject();
            GeneratorSettings = ProviderStubHub.MeshingOperations.CreateMeshGeneratorSettings();
            GeneratorSettings.AverageEdgeLength = tempSettings.AverageEdgeLength;
            GeneratorSettings.SmallestHoleDiameter = tempSettings.SmallestHoleDiameter;
            GeneratorSettings.IgnoreScanDirection = tempSettings.IgnoreScanDirection;
            // A stored profile that was not the factory default keeps its three copied values and
            // additionally gets these five fixed options.
            if (tempSettings.ProfileRole != SettingsProfileRole.FactoryDefault)
            {
                // Apply "Conservative" settings to reduce memory usage.
                GeneratorSettings.FillNonRegularHoles = MeshHoleFillMethod.Triangulation;
                GeneratorSettings.BorderImprovement = true;
                GeneratorSettings.Smoothing = 2;
                GeneratorSettings.Refine = true;
                GeneratorSettings.Reduce = true;
            }
        }
        else
        {
            // Schema 3 and later store the generator settings object directly.
            GeneratorSettings = (IMeshGeneratorSettings)s.ReadObject();
        }
    }
}

/// <summary>
/// Surface generation settings used to control the quality of the surface and the size of gaps it will fill.
/// A priori and coordinate measurement data will warrant different settings. 
/// </summary>
[Blur("MeshMakerGridSettings", 0)] [Obsolete]
#pragma warning disable CS0618
public class MeshMakerGridSettings : ISettingsProfile
#pragma warning restore CS0618
{
#pragma warning disable CS0618
    /// <summary>
    /// Not read from the stream, so each instance, loaded ones included, gets a fresh identifier.
    /// </summary>
    public Guid Id { get; } = Guid.NewGuid();

    public void Serialize(BlurSerializer s)
    {
        throw new InvalidOperationException();
    }
#pragma warning restore CS0618

#pragma warning disable CS0618
    /// <summary>
    /// Load-only: Serialize throws, and these four fields are read in their stored order.
    /// </summary>
    protected MeshMakerGridSettings(BlurSerializer s)
#pragma warning restore CS0618
    {
        AutoGridSize = s.ReadBool();
        GridSize = s.ReadDouble();
        SmoothStripes = s.ReadBool();
        Finalize = s.ReadBool();
    }

    /// <summary>
    /// Specifies an initial guess of the maximum gap size that the surface will fill. If
    /// not applicable, this will be ignored.
    /// </summary>
    public bool AutoGridSize;

    /// <summary>
    /// Size of the memory units used to store range data; a larger grid size decreases overall memory usage but limits resolution
    /// </summary>
    public double GridSize;

    public bool SmoothStripes;
    /// <summary>
    /// Specifies whether the initial surface generation settings are relevant. When the very first mesh is created, a
    /// geometry profile is created.
    /// If it is determined to be interrupted scanning, then the settings are automatically updated.
    /// If it is negligably interrupted, then the auto gridsize and smoothing will be applied
    /// If it is not interrupted, no auto settings will be applied.
    /// </summary>
    public bool Finalize;

    /// <summary>
    /// Defaults for a new instance: automatic grid size, a grid size of .020, stripe smoothing on
    /// and Finalize off.
    /// </summary>
    public MeshMakerGridSettings()
    {
        AutoGridSize = true;
        Finalize = false;
        GridSize = .020;
        SmoothStripes = true;
    }

    public MeshMakerGridSettings(MeshMakerGridSettings src)
    {
        Apply(src);
    }

#pragma warning disable 0618
    /// <summary>
    /// Returns this same instance rather than a new object.
    /// </summary>
    public ISettingsProfile CreateCopyForEdit()
#pragma warning restore 0618
    {
        return this;
    }

    public SettingsProfileRole ProfileRole { get; }
    public IReadOnlyList<ISettingsProfile> FactoryDefaults { get; }
    public void Apply(ISettingsProfile settings)
    {
    }

    /// <summary>
    /// Never reports equality with any profile.
    /// </summary>
    public bool IsProfileEqual(ISettingsProfile value)
    {
        return false;
    }

    public void ApplyActiveProfileFromRepository(ISettingsRepository repository)
    {
    }
}
    
// Load-only older settings type; MeshMakerSettings reads it from streams older than schema 2 and
// keeps only its SmallestHoleDiameter.
[Blur("MeshMakerGeneralSettings", 1)] [Obsolete]
#pragma warning disable CS0618
public class MeshMakerGeneralSettings : SettingsProfile<MeshMakerGeneralSettings>
#pragma warning restore CS0618
{
    /// <summary>
    /// Maximum Triangle size specifies the largest possible triangle on the surface and will usually be half of the
    /// width of the holes that need to be filled.
    /// </summary>
    public double MaxTriangleSize;

    /// <summary>
    /// This property is no longer used to determine the size of holes filled.
    /// See Metrology.IG3 MeshMaker.Setting.SmallestHoleDiameter instead.
    /// </summary>
    public double SmallestHoleDiameter;

    public bool Finalize;

#pragma warning disable CS0618
    public override void Serialize(BlurSerializer s)
#pragma warning restore CS0618
    {
        throw new InvalidOperationException();
    }

#pragma warning disable CS0618
    /// <summary>
    /// Restores the base profile data first, then the three fields in stored order.
    /// </summary>
    protected MeshMakerGeneralSettings(BlurSerializer s) : base(s)
#pragma warning restore CS0618
    {
        MaxTriangleSize = s.ReadDouble();
        SmallestHoleDiameter = s.ReadDouble();
        Finalize = s.ReadBool();
    }

    /// <summary>
    /// New instances are user-defined profiles with a maximum triangle size of .05 and a smallest
    /// hole diameter of .25.
    /// </summary>
    public MeshMakerGeneralSettings() : base(SettingsProfileRole.UserDefined)
    {
        Finalize = false;
        MaxTriangleSize = .05;
        SmallestHoleDiameter = .25;
    }

    public MeshMakerGeneralSettings(MeshMakerGeneralSettings src) : base(src)
    {
    }

#pragma warning disable CS0618
    public override IReadOnlyList<ISettingsProfile> FactoryDefaults { get; }

    public override void Apply(ISettingsProfile settings)
    {
    }

    /// <summary>
    /// Never reports equality with any profile.
    /// </summary>
    public override bool IsProfileEqual(ISettingsProfile value)
    {
        return false;
    }
#pragma warning restore
}
