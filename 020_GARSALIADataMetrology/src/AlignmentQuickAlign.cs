using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

[Blur("AlignmentQuickAlign", 1)]
public class AlignmentQuickAlign : AlignmentBehavior
{
    public override string DescriptiveName => Strings.Quick_Alignment;

    #region Serialization

    protected AlignmentQuickAlign(BlurSerializer s) : base(s)
    {
        // Files saved at schema 0 hold an extra bool that is read and dropped to keep the stream
        // aligned.
        if (s.GetSavedSchema(typeof(AlignmentQuickAlign)) < 1)
            _ = s.ReadBool();
    }

    #endregion

    public AlignmentQuickAlign()
    {
        Settings = new AlignmentQuickAlignSettings();
    }

    public AlignmentQuickAlignSettings TypedSettings => (AlignmentQuickAlignSettings)Settings;

    /// <summary>
    /// Fits the measured points of the actual bucket onto the nominal surface: each hard point
    /// (a point construction) onto the tangent plane of its nominal point and normal when
    /// AllowPointNormalNominalsInsteadOfProjection is set, otherwise every measured point onto the
    /// CAD model or mesh of the nominal bucket. Target offsets are compensated along the surface
    /// normal. The nominal points of the hard points give the starting placement.
    /// </summary>
    public override (NScalingTransform, Dictionary<Instrument, NTransform>, string) PerformAlignment(ComputeInformation computeInfo, Alignment align)
    {
        // Every run starts without residuals, so an early return never leaves old vectors current.
        errorVectors.Clear();

        var bld = (MetrologyBuilding)computeInfo.Building;
        align.EnsureCompleteSavedSnapshotIsPresent(bld);

        var actualBucket = align.GetActualInputBucket();
        if (actualBucket == null)
            return (null, null, Strings.Invalid_inputs);

        bool usePointAndNormal = TypedSettings.AllowPointNormalNominalsInsteadOfProjection;
        var nominalToys = align.GetNominalInputBucket()?.GetChildToysOfTypeAndDrillContainers<PhysicalToy>()
                                .Where(toy => toy is CADToy or MeshToy).ToList() ?? new List<PhysicalToy>();
        // Projecting needs one CAD model or mesh to project onto.
        if (!usePointAndNormal && nominalToys.Count != 1)
            return (null, null, Strings.Invalid_nominal_data);

        // Hard points carry their nominal point and normal; the other measured points of the bucket
        // (the additional point group) can only be projected.
        var measured = new List<(Toy source, PointToy actual, PointToy nominal)>();
        foreach (var construction in actualBucket.GetDirectChildToysOfType<Construction>())
            measured.Add((construction, construction.GetActualPhysicalToy() as PointToy, construction.GetNominalOrComputedNominal() as PointToy));
        if (!usePointAndNormal)
        {
            foreach (var point in actualBucket.GetChildToysOfTypeAndDrillContainers<PointToy>())
                measured.Add((point, point, null));
        }
        measured.RemoveAll(m => m.actual is not { Valid: true }
                                || (usePointAndNormal && !(m.nominal is { Valid: true } && m.nominal.Point.IsValid() && m.nominal.Normal.IsValid())));
        if (measured.Count == 0)
            return (null, null, Strings.Insufficient_Data);

        var nominals = new List<PhysicalToy>(nominalToys);
        nominals.AddRange(measured.Where(m => m.nominal != null).Select(m => m.nominal));
        align.VerifyIntegrityAndInitializeSnapshots(bld, nominals, measured.Select(m => (PhysicalToy)m.actual).ToList(), out bool needToAbortCompute, out var instrumentTransforms);
        if (needToAbortCompute)
            return (null, null, Strings.Failed_to_compute_alignment);

        var fitPoints = new List<ObjFitPoint>();
        var guess = new BestFitPointsToPoints();
        foreach (var (source, actual, nominal) in measured)
        {
            NVector3 point = actual.Point;
            // A point measured by an instrument that has moved since the snapshot is taken back to
            // where the snapshot has it.
            var inst = actual.GetContributors().OfType<Instrument>().FirstOrDefault();
            if (inst != null && instrumentTransforms != null && instrumentTransforms.TryGetValue(inst, out var instDelta))
                point = instDelta * point;

            bool hasPointAndNormal = nominal is { Valid: true } && nominal.Point.IsValid() && nominal.Normal.IsValid();
            fitPoints.Add(new ObjFitPoint
            {
                point = point,
                offset = actual.GetTargetOffset(),
                name = source.Name,
                sourceEntity = source,
                nominalPtAndNormal = hasPointAndNormal ? new PointAndNormal(nominal.Point, nominal.Normal) : null
            });
            if (hasPointAndNormal)
                guess.points.Add(new BestFitPoint(source.Name, nominal.Point, point));
        }

        var fit = new FitPointsToObjects(fitPoints, usePointAndNormal ? null : (IProjectionTarget)nominalToys[0])
        {
            VaryScale = Settings.VaryScale,
            UsePointAndNormalInsteadOfProjection = usePointAndNormal
        };
        if (guess.Guess())
            fit.FitTrans = guess.trans.MakeCopy();

        if (!fit.RunFit(computeInfo.CancellationToken))
            return (null, null, Strings.Failed_to_compute_alignment);

        align.LastFitResults = fit.GetStatistics();
        align.LastErrorSet = BestFitPointsHelper.GetErrorSetFromFit(fit);
        // Each residual runs from the surface to the compensated probe point, signed by its side.
        errorVectors = fitPoints.Where(p => p.probeOffsetResult != null)
                                .Select(p => new VectorGroupItem(p.probeOffsetResult) { SourceEntity = p.sourceEntity })
                                .ToList();
        MakeVectorGroupIfNeeded(align);

        return (fit.FitTrans.MakeCopy(), instrumentTransforms, null);
    }

    public override void OnVectorGroupOptionEnabled(Alignment align)
    {
        // A non-null but empty error vector set makes no vector group; a null set still lets one
        // be made.
        if (errorVectors != null && !errorVectors.Any())
            return;

        MakeVectorGroupIfNeeded(align);
    }
}

[Blur("AlignmentQuickAlignSettings", 0)]
public class AlignmentQuickAlignSettings : AlignmentSettingsBase
{
    public bool AllowPointNormalNominalsInsteadOfProjection;

    /// <summary>
    /// Write order must match the serializing constructor, after the base fields.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(AllowPointNormalNominalsInsteadOfProjection);
    }

    #region Serialization

    protected AlignmentQuickAlignSettings(BlurSerializer s) : base(s)
    {
        AllowPointNormalNominalsInsteadOfProjection = s.ReadBool();
    }

    #endregion

    public AlignmentQuickAlignSettings()
    {
    }

    public AlignmentQuickAlignSettings(AlignmentQuickAlignSettings source)
    {
        Set(source);
    }

    /// <summary>
    /// The base settings and AllowPointNormalNominalsInsteadOfProjection are copied.
    /// </summary>
    private void Set(AlignmentQuickAlignSettings source)
    {
        base.Set(source);
        AllowPointNormalNominalsInsteadOfProjection = source.AllowPointNormalNominalsInsteadOfProjection;
    }
}
