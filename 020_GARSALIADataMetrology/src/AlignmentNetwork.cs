/*
 * Aligns several instruments to each other through the points they measured in common. It then
 * optionally best-fits the solved composite points onto nominal points. Compute feeds each
 * instrument and its XYZ observations of targets in the listed point groups into a
 * NetworkAlignmentSolver. It then checks integrity, correlates and solves, publishes per-point
 * errors, and with at least three nominal points fits the composite to them. The resulting global
 * transform is premultiplied onto each instrument's delta. Non-identity changes are checked
 * against rigid bodies, then applied to instruments, written into the composite group output and
 * queued as a compute batch. Each failure message returns through ComputationFailed, which clears
 * results and composite outputs.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;
using GARSALIA.Logging;
using GARSALIA.Optimization;

namespace GARSALIA.Data.Metrology;

[Blur("AlignmentNetwork", 0)]
public class AlignmentNetwork : Alignment
{
    #region Member Variables

    /// <summary>
    /// Inputs this alignment owns: the initial transform, the point-group bucket and the
    /// nominal-point bucket.
    /// </summary>
    private static readonly List<GARSALIA.Data.Framework.PrescribedChild> _prescribedInputs = new List<GARSALIA.Data.Framework.PrescribedChild> {
        GARSALIA.Data.Framework.PrescribedChild.Primary_Initial_Transform,
        GARSALIA.Data.Framework.PrescribedChild.Point_Groups,
        GARSALIA.Data.Framework.PrescribedChild.Nominal_Points
    };
    /// <summary>
    /// The only prescribed output is the composite point group filled by UpdateCompositeGroup.
    /// </summary>
    private static readonly List<GARSALIA.Data.Framework.PrescribedChild> _prescribedOutputs = new List<GARSALIA.Data.Framework.PrescribedChild> { GARSALIA.Data.Framework.PrescribedChild.Composite_Group };

    #endregion

    #region Serialization

private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(AlignmentNetwork));

    /// <summary>
    /// Holds the scaling change applied to each instrument by the latest Compute that moved
    /// instruments; it is cleared before each refill.
    /// </summary>
    private readonly Dictionary<Instrument, NScalingTransform> _lastDeltaTransforms = new Dictionary<Instrument, NScalingTransform>();

    /// <summary>
    /// Write order here must match the read order in the serialization constructor: fit results
    /// first, then the error set.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(nominalFitResults);
        s.Write(nominalErrorSet);
    }

    protected AlignmentNetwork(BlurSerializer s) : base(s)
    {
        nominalFitResults = (FitResults)s.ReadObject();
        nominalErrorSet = (ErrorSet)s.ReadObject();
    }

    private FitResults nominalFitResults;

    public FitResults NominalFitResults
    {
        get => nominalFitResults;
        set => nominalFitResults = value;
    }

    private ErrorSet nominalErrorSet;

    public ErrorSet NominalErrorSet
    {
        get => nominalErrorSet;
        set => nominalErrorSet = value;
    }

    #endregion

    /// <summary>
    /// The behavior attached here supplies NetworkAlignmentSettings.
    /// </summary>
    public AlignmentNetwork() : base(new AlignmentNetworkBehavior())
    {
    }

    #region Child Toys

    /// <summary>
    /// Returns null when the point-group bucket does not exist; otherwise collects groups from
    /// nested containers too.
    /// </summary>
    public HashSet<PointGroupToy> GetPointGroups()
    {
        var pgSource = GetPointGroupsBucket();
        return pgSource?.GetChildToysOfTypeAndDrillContainers<PointGroupToy>();
    }
    /// <summary>
    /// The as cast yields null when the prescribed child is missing or is not an InputBucket.
    /// </summary>
    public InputBucket GetPointGroupsBucket()
    {
        return GetPrescribedChildsToy(GARSALIA.Data.Framework.PrescribedChild.Point_Groups) as InputBucket;
    }

    public InputBucket GetPointGroupsBucketOrAdd()
    {
        return GetPrescribedChildsToyOrAdd(GARSALIA.Data.Framework.PrescribedChild.Point_Groups) as InputBucket;
    }

    /// <summary>
    /// Returns null when the nominal-point bucket is missing.
    /// </summary>
    public HashSet<PointToy> GetNominalPoints()
    {
        var group = GetNominalPointsBucket();
        return group?.GetChildToysOfTypeAndDrillContainers<PointToy>();
    }

    public InputBucket GetNominalPointsBucket()
    {
        return GetPrescribedChildsToy(GARSALIA.Data.Framework.PrescribedChild.Nominal_Points) as InputBucket;
    }

    public InputBucket GetNominalPointsBucketOrAdd()
    {
        return GetPrescribedChildsToyOrAdd(GARSALIA.Data.Framework.PrescribedChild.Nominal_Points) as InputBucket;
    }

    public PointGroupToy GetCompositeGroup()
    {
        return GetPrescribedChildsToy(GARSALIA.Data.Framework.PrescribedChild.Composite_Group) as PointGroupToy;
    }

    public PointGroupToy GetCompositeGroupOrAdd()
    {
        return GetPrescribedChildsToyOrAdd(GARSALIA.Data.Framework.PrescribedChild.Composite_Group) as PointGroupToy;
    }

    #endregion

    #region Thing Overrides

    /// <summary>
    /// The composite group is not created here; GetCompositeGroupOrAdd creates it when results are
    /// first written.
    /// </summary>
    public override void MakeRequiredChildren()
    {
        GetInstrumentsBucketOrAdd();
        GetPointGroupsBucketOrAdd();
        GetNominalPointsBucketOrAdd();
    }

    /// <summary>
    /// Returns null on success or the failure message. State is reset to Valid on entry and changed
    /// only when a move would break a rigid body.
    /// </summary>
    public override string Compute(ComputeInformation computeInfo)
    {
        State = AlignmentState.Valid;

        // The list order matters: solver instruments are added in this order and are later matched
        // by index.
        var instruments = GetInstruments().ToList();
        if (instruments.Count < 1)
            return ComputationFailed(Strings.Missing_instruments, computeInfo);

        //Check if there are any conflicts with other alignments
        if (((MetrologyBuilding)computeInfo.Building).GetActiveAlignmentsThatConflict(this).Any())
            return ComputationFailed(Strings.ConflictWithOtherAlignments, computeInfo);

        var groups = GetPointGroups();

        var net = new NetworkAlignmentSolver();
        var nominalPoints = new List<PhysicalToy>();

        // Every instrument becomes a solver instrument, even one with no usable measurements.
        foreach (var inst in instruments)
        {
            var instrCountAsPointSource = new NetworkAlignmentInstrument(net, inst.Name, inst.InstTrans, inst.UncertaintyProfile, inst);
            if (inst.UncertaintyProfile != null)
                logger.Info($"{inst.Name}, Uncertainty {inst.UncertaintyProfile}");
            var measurements = GetMeasurements(inst);
            foreach (var mt in measurements)
            {
                var target = mt.GetTarget();
                var pointGroup = target?.GetPointGroup();
                // Observations are skipped when their target has no point group or the group is
                // not in the Point_Groups bucket. If that bucket is missing, every observation is
                // skipped.
                if (pointGroup == null || groups?.Contains(pointGroup) != true)
                    continue;

                // This list collects the measured targets; they are the actual movers in the
                // integrity check below.
                nominalPoints.Add(target);
                instrCountAsPointSource.AddMeasurement(target.Name, mt.Measurement, target);
            }

            net.Instruments.Add(instrCountAsPointSource);
        }
        var priors = GetNominalPoints().ToList();

        //check for rigidity of nominal points and actual measured points before the alignment
        bool verificationFailed;
        Dictionary<Instrument, NTransform> snapshots;
        // Nominal points stand on the nominal side and measured targets on the actual side of the
        // rigidity check.
        VerifyIntegrityAndInitializeSnapshots((MetrologyBuilding)computeInfo.Building, priors.Cast<PhysicalToy>().ToList(), nominalPoints, out verificationFailed, out snapshots);
        if (verificationFailed)
            return ComputationFailed(Strings.Failed_to_compute_alignment, computeInfo);

        if (!net.CorrelatePoints())
            return ComputationFailed(Strings.Point_Group_Inputs_Must_Be_Measured, computeInfo);

        // Fewer than three correlated points cannot fix the relative instrument positions, so the
        // computation stops.
        if (net.Points.Count < 3)
            return ComputationFailed(Strings.Requires_3_points_with_matching_names, computeInfo);

        // Initial transforms are guessed before solving; solving observes the compute's
        // cancellation token.
        net.GuessInitialTransforms();
        if (!net.SolveNetwork(computeInfo.CancellationToken))
            return ComputationFailed(Strings.Failed_to_compute_alignment, computeInfo);

        //Publish the results and error vectors
        HarvestErrorsFromNetworkSolver(net);

        //Create the composite points
        var compositePoints = GetCompositePoints(net);

        //Best fit a composite set of points to the nominal set of points to get a global transform
        NScalingTransform nominalAlignTrans = null;
        // The nominal fit runs only with at least three priors; with fewer the network
        // result stands alone and old nominal results are cleared.
        if (priors.Count >= 3)
        {
            // Pairs are matched by name. Item1 indexes priors and Item2 indexes compositePoints.
            // For example, priors A, B, C, D against composites A, B, X give two pairs and fail.
            var nameMatchWorked = BestFitPointsHelper.NameMatchPointSets(priors, compositePoints, out var redundants, false);
            if (redundants || nameMatchWorked.Count < 3)
            {
                logger.Error($@"No fit match: matchups = {nameMatchWorked.Count}, redundant = {redundants}");
                return ComputationFailed(Strings.Nominal_fit_requires_3_points_with_matching_names, computeInfo);
            }
            var bfps = nameMatchWorked.Select(match => new BestFitPoint
            {
                name = priors[match.Item1].Name,
                nominal = priors[match.Item1].GetReduciblePoint(),
                actual = compositePoints[match.Item2].GetReduciblePoint()
            }).ToList();
            var fitToNominal = new BestFitPointsToPoints
            {
                points = bfps
            };
            // Guess must succeed before RunFit; either failing aborts with a nominal-alignment
            // message.
            if (!fitToNominal.Guess() || !fitToNominal.RunFit(default))
                return ComputationFailed(Strings.Failed_to_compute_nominal_alignment, computeInfo);

            NominalFitResults = fitToNominal.GetStatistics();
            NominalErrorSet = BestFitPointsHelper.GetErrorSetFromFit(fitToNominal);
            nominalAlignTrans = fitToNominal.trans;
        }
        else
        {
            NominalFitResults = null;
            NominalErrorSet = null;
        }

        var noMove = nominalAlignTrans == null;

        //Compute the transforms and get the change
        var changes = new Dictionary<INTransform, NTransform>();
        // Without a nominal fit, index 0 is skipped, so the first instrument gets no change and
        // keeps its transform. With a fit, every instrument gets nominal times its delta. For
        // example, with three instruments and two priors, i runs 1 to 2. Indexes rely on solver
        // instruments being in the same order as instruments.
        for (var i = noMove ? 1 : 0; i < instruments.Count; i++)
        {
            var inst = instruments[i];
            var srcInst = net.Instruments[i];
            NScalingTransform trans;
            if (nominalAlignTrans == null)
            {
                trans = srcInst.DeltaTrans;
            }
            else
            {
                // The nominal transform goes on the left so it maps the network result into the
                // nominal frame; Normalize follows the product.
                trans = nominalAlignTrans * srcInst.DeltaTrans;
                trans.Normalize();
            }
            changes.Add(inst, trans);
        }

        // If every change is the identity, nothing is applied, the composite group is left as it
        // was, and the method still succeeds.
        if (changes.Any(entry => !entry.Value.IsIdentity()))
        {
            //would these changes cause any rigid bodies in the building to move that should not move?
            var bldg = (MetrologyBuilding)computeInfo.Building;
            // The rigid-body check runs before any instrument is changed, so a refusal leaves all
            // instruments untouched.
            if (bldg.WillMovementBreakRigidBodies(changes, out var errorMsg))
            {
                State = AlignmentState.WouldBreakPhysicalToy;
                return ComputationFailed(errorMsg, computeInfo);
            }

            // The composite group receives the solved points, mapped by the nominal transform when
            // there is one.
            UpdateCompositeGroup(net, nominalAlignTrans, computeInfo.ToyRemover);
            _lastDeltaTransforms.Clear();
            // Apply the computed transformations to the instruments to correct according to the best fit
            foreach (var pair in changes)
            {
                var inst = (Instrument)pair.Key;
                var trans = pair.Value.ToScalingTransform();
                // IndexOf recovers the position shared with net.Instruments, which finds the
                // matching solver instrument.
                var deltaIndex = instruments.IndexOf(inst);
                var srcInst = net.Instruments[deltaIndex];

                _lastDeltaTransforms.Add(inst, trans);

                if (nominalAlignTrans == null)
                {
                    // The instrument's new placement is the solver's instrument-to-world
                    // transform, premultiplied by the nominal fit when present.
                    inst.InstTrans = srcInst.InstrumentToWorld;
                }
                else
                {
                    inst.InstTrans = nominalAlignTrans * srcInst.InstrumentToWorld;
                    inst.InstTrans.Normalize();
                }

                // Instruments are notified with the delta, not the absolute transform.
                inst.OnInstrumentMoved(trans);
                _lastDeltaTransforms.TryGetValue(inst, out _);
                inst.HasBeenAligned = true;
            }

            // The same changes dictionary is queued so dependent data can follow the instrument
            // moves.
            computeInfo.SpawnedBatches.Add(new GARSALIA.Data.Metrology.Data_Framework.ComputeBatchInstrumentTransform(changes, this));
        }

        return null;
    }

    /// <summary>
    /// Clears base results, nominal results and composite points, then hands back the message for
    /// Compute to return.
    /// </summary>
    private string ComputationFailed(string error, ComputeInformation computeInfo)
    {
        ClearResults();
        NominalFitResults = null;
        NominalErrorSet = null;
        ClearCompositeGroup(computeInfo.ToyRemover);
        return error;
    }

    #endregion

    #region Prescribed Children

    public override IReadOnlyList<GARSALIA.Data.Framework.PrescribedChild> GetPrescribedInputs()
    {
        return _prescribedInputs;
    }
    public override IReadOnlyList<GARSALIA.Data.Framework.PrescribedChild> GetPrescribedOutputs()
    {
        return _prescribedOutputs;
    }

    #endregion

    #region Alignment

    /// <summary>
    /// Builds one error item per solver point. The item's value is the point's largest error, and
    /// its children hold one entry per measurement, named by source instrument, with that component
    /// error's length. ComponentErrors is read at the same index as Measurements. No points gives a
    /// null error set.
    /// </summary>
    private void HarvestErrorsFromNetworkSolver(NetworkAlignmentSolver solver)
    {
        var errorItems = new List<ErrorItem>();
        foreach (var pt in solver.Points)
        {
            var item = new ErrorItemWithItems { Name = pt.Name };
            // Supporting orphaned data causes the ComponentErrors to be null for orphaned points
            if (pt.ComponentErrors != null)
            {
                item.Value = pt.GetMaxError();

                for (var i = 0; i < pt.Measurements.Count; i++)
                {
                    var measurement = pt.Measurements[i];
                    var err = pt.ComponentErrors[i];
                    item.ErrorList.Add(new ErrorItem()
                    {
                        Name = measurement.SourceInstrument.Name,
                        Value = err.Length(),
                        SourceEntity = measurement.SourceMeasurementObject,
                    });
                }
            }
            errorItems.Add(item);
        }
        if (errorItems.Count < 1)
            LastErrorSet = null;
        else
        {
            LastErrorSet = new ErrorSet();
            LastErrorSet.ErrorList.AddRange(errorItems);
        }

        LastFitResults = solver.GetFitResults();
    }

    /// <summary>
    /// Only XYZ observations take part in the network.
    /// </summary>
    private List<ObservationXyz> GetMeasurements(GARSALIA.Data.Metrology.Instrument inst)
    {
        return inst.GetAllObservations().OfType<ObservationXyz>().ToList();
    }

    /// <summary>
    /// Produces detached point toys named like the solver points at their computed world positions;
    /// they are not added to the building here.
    /// </summary>
    private List<PointToy> GetCompositePoints(NetworkAlignmentSolver net)
    {
        var compositePoints = new List<PointToy>();
        foreach (var alignedPoint in net.Points)
        {
            var c = new PointToy { Name = alignedPoint.Name, Point = alignedPoint.ComputedPointInWorld };
            compositePoints.Add(c);
        }

        return compositePoints;
    }

    /// <summary>
    /// Reuses existing composite toys by name so references to them survive recomputation, adds
    /// toys for new names, and removes toys that no longer match.
    /// </summary>
    private void UpdateCompositeGroup(NetworkAlignmentSolver net, NScalingTransform nominalAlignTrans, GARSALIA.Data.Framework.Interfaces.IRemoveFromBuilding toyRemover)
    {
        var compositePoints = GetCompositePoints(net);

        //Clean up composite group by finding pairings in existing output and reusing toys with the same name and adding and new results
        var composite = GetCompositeGroupOrAdd();
        var currentCompositeOutputs = new HashSet<PointToy>();
        foreach (var pt in compositePoints)
        {
            // Only the first direct child with a name is reused; later duplicates are not in
            // currentCompositeOutputs and are removed.
            var existing = composite.GetFirstDirectChildToyOfTypeOrDefault<PointToy>(t => t.Name == pt.Name);
            if (existing == null)
            {
                existing = new PointToy();
                composite.AddChildAugmentToyNameIfNeeded(new Cubby(existing));
            }

            existing.Name = pt.Name;
            existing.Point = nominalAlignTrans == null ? pt.Point : (NTransform)nominalAlignTrans * pt.Point;
            currentCompositeOutputs.Add(existing);
        }

        //Now remove any left-over toys in the existing composite group and use the toy-factory to remove the toys from the project;
        var toysToRemove = composite.GetDirectChildToys().Where(t => !currentCompositeOutputs.Contains(t));
        toyRemover.RemoveToys(toysToRemove);

    }

    /// <summary>
    /// Removes the group's points, including those in nested containers, but keeps the group
    /// itself.
    /// </summary>
    private void ClearCompositeGroup(GARSALIA.Data.Framework.Interfaces.IRemoveFromBuilding toyRemover)
    {
        //if there were composite outputs, clean them up
        var composite = GetCompositeGroup();
        if (composite == null) return;

        var existingGroupPoints = composite.GetChildToysOfTypeAndDrillContainers<PointToy>();
        toyRemover.RemoveToys(existingGroupPoints);
    }

    #endregion

    #region Prescribed Points

    /// <summary>
    /// Point_Groups and Nominal_Points become input buckets and Composite_Group becomes a point
    /// group; other children, such as Primary_Initial_Transform, go to the base.
    /// </summary>
    public override Cubby MakePrescribedChild(GARSALIA.Data.Framework.PrescribedChild pc)
    {
        switch (pc)
        {
            case GARSALIA.Data.Framework.PrescribedChild.Nominal_Points:
            case GARSALIA.Data.Framework.PrescribedChild.Point_Groups:
                return AddPrescribedChild(new InputBucket(), pc, true);
            case GARSALIA.Data.Framework.PrescribedChild.Composite_Group:
                return AddPrescribedChild(new PointGroupToy(), pc, true);
        }
        return base.MakePrescribedChild(pc);
    }

    /// <summary>
    /// Unlisted children take the base default name.
    /// </summary>
    public override string GetDefaultNameForPrescribedChild(GARSALIA.Data.Framework.PrescribedChild pc)
    {
        return pc switch
        {
            GARSALIA.Data.Framework.PrescribedChild.Point_Groups => Strings.Point_Groups,
            GARSALIA.Data.Framework.PrescribedChild.Nominal_Points => Strings.Nominal_Points,
            GARSALIA.Data.Framework.PrescribedChild.Composite_Group => Strings.Composite_Group,
            _ => base.GetDefaultNameForPrescribedChild(pc)
        };
    }

    #endregion
}
