/*
 * Models a metrology construction: a building toy that holds a ConstructionBehavior and a set of
 * prescribed child cubbies for inputs (point bucket, nominal, filter geometry) and outputs
 * (actual, computed nominal, extraction clouds and mesh, error vectors and colour cloud). Compute
 * resets the previous error data and frame contributors, empties or deletes each error output
 * according to the output settings, hands the input bucket to the behavior's BuildIt, then prunes
 * outputs the behavior disallows and updates the actual's Valid and Simulated flags. The
 * contributor sets that BuildIt fills by ref are saved, copied on clone, reported by
 * GatherContributors and used by ComputeByOnlyTransformingIfPossible to move outputs by one common
 * transform instead of recomputing. Output settings, criteria tolerances, residuals and
 * measurement targets are all delegated to the behavior, so it must be set before most other
 * members are used.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.Criteria;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Geometry;
using GARSALIA.Fitting;
using GARSALIA.Fitting.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GARSALIA.Data.Metrology
{
    [Blur("Construction", 10)]
    public partial class Construction : MetrologyBuildingToy, IComputableTransformable, IMeasurementTarget, IToyWithTolerancedCriteriaSet, INominalValueProvider, IResidualsLinearAndAngular, ICalloutTarget, IComputeRegionalValuesOutput, IBlurSerializableWithCallback, ISetupTolerances, IHaveColorizedOutputSettings, ISetToleranceDeviationProvider, IToyWithToleranceDeviation, IOverrideCriteriaNominals, IHaveCustomTolerancedCriteriaSet, IDuplicationPostProcessing
    {
        public override string DescriptiveName => Strings.Feature;

        /// <summary>
        /// Backing field for Behavior; the deserializing constructor assigns it directly, which
        /// skips OnBehaviorChanged, and does the parent wiring by hand.
        /// </summary>
        private ConstructionBehavior behavior;
        /// <summary>
        /// Setting null throws, because the parent link is written on the new value before anything
        /// else runs.
        /// </summary>
        public ConstructionBehavior Behavior
        {
            get => behavior;
            set
            {
                behavior = value;
                behavior.parentConstruction = this;
                // An AutoFeatureBehavior wraps a selected behavior, and both need the back link to
                // this construction, so the selected one is wired as well.
                if (behavior is AutoFeatureBehavior autoBehavior)
                {
                    autoBehavior.SelectedBehavior.parentConstruction = this;
                }
                OnBehaviorChanged();
            }
        }
        /// <summary>
        /// Runs on every Behavior assignment, including both public constructors, so a newly set
        /// behavior takes the building's active cloud extraction profile and its default
        /// tolerances.
        /// </summary>
        private void OnBehaviorChanged()
        {
            ApplyDefaultCloudExtractionSettings();
            ApplyDefaultTolerancesToToleranceSet();
        }
        private void ApplyDefaultCloudExtractionSettings()
        {
            // The property pattern matches only geometry construction settings that have non-null
            // CloudExtractionSettings; all other behaviors skip this step.
            if (behavior.Settings is GeometryConstructionBehaviorSettings { CloudExtractionSettings: { } cloudSettings })
            {
                // Keep setup-created constructions aligned with the currently selected building profile/preset.
                cloudSettings.ApplyActiveProfileFromRepository(GetMetrologyBuilding()?.SettingsBucket);
            }
        }
        /// <summary>
        /// Default tolerances come from the metrology building, so without one the tolerance set is
        /// left exactly as it was.
        /// </summary>
        private void ApplyDefaultTolerancesToToleranceSet()
        {
            if (GetMetrologyBuilding() == null)
            {
                return;
            }
            SetupDefaultTolerances(this, GetMetrologyBuilding());
        }

        #region Serialization
        /// <summary>
        /// The write order must match the read order in the BlurSerializer constructor below, which
        /// reads each later item only when the saved schema is new enough; the reader expects both
        /// contributor sets once the schema is above 9.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // The behavior is written first because the reader needs it early: GetLegacyTolerance
            // reads the behavior's criteria tolerances when no tolerance deviation was saved.
            s.Write(behavior);
            s.Write(Dirty);
            s.Write(_errorStatistics);
            s.Write(lastErrorSet);
            s.Write(InvalidComputationReason);

            // Read back only for schema 6 and later; schemas 2 to 5 hold a different list in this
            // slot.
            s.Write(_outputProjectionTask);

            //added in version 3
            s.Write(_toleranceDeviation);
            //added version 5 this is written elsewhere in versions 4,5
            s.WriteObjects(_customTolerancedCriteriaSet);

            //version 8
            s.Write(IsFrozen);

            //version 10
            s.WriteObjects(_nominalContributors);
            // The nominal set is written before the actual set, and the reader assigns them in
            // that same order.
            s.WriteObjects(_actualContributors);
        }

        /// <summary>
        /// Reads fields in the sequence Serialize writes them, skipping or substituting items
        /// according to the schema saved for this class. For example, a schema 2 stream carries a
        /// probe offset list that is discarded and no tolerance deviation, so one is rebuilt from
        /// the behavior; a schema 9 stream carries two contributor sets that are read and dropped.
        /// </summary>
        protected Construction(BlurSerializer s)
          : base(s)
        {
            int schema = s.GetSavedSchema<Construction>(this);

            // Assigned to the field rather than through the Behavior setter, so no building
            // defaults are applied over the settings and tolerances that were saved; the parent
            // links are set by hand instead.
            behavior = (ConstructionBehavior)s.ReadObject();
            behavior.parentConstruction = this;
            if (behavior is AutoFeatureBehavior autoBehavior)
            {
                autoBehavior.SelectedBehavior.parentConstruction = this;
            }

            // Streams below schema 7 carry an extra boolean before Dirty; it is read and dropped
            // only to keep the stream position aligned.
            if (schema < 7)
            {
                var _ = s.ReadBool();
            }
            Dirty = s.ReadBool();
            // Schema 0 stored an object in this slot that is read and discarded; from schema 1 on
            // it is the ErrorStatistics.
            if (schema < 1)
            {
                var _ = s.ReadObject();
            }
            else _errorStatistics = (ErrorStatistics)s.ReadObject();
            lastErrorSet = (ErrorSet)s.ReadObject();
            InvalidComputationReason = s.ReadString();
            // Below schema 9 one more object follows the invalid-computation reason and is
            // skipped.
            if (schema < 9)
            {
                var _ = s.ReadObject();
            }

            // Schemas 0 and 1 store nothing here, schemas 2 to 5 store a probe offset compensation
            // list that is discarded, and schema 6 and later store the projection task used by
            // GetDeltasForRegion.
            if (schema > 1)
            {
                if (schema < 6)
                {
                    _ = s.ReadObjectList<ProbeOffsetCompensationBundle>();
                }
                else
                    _outputProjectionTask = (ProjectionTask)s.ReadObject();
            }
            if (schema >= 3)
            {
                _toleranceDeviation = (SetToleranceDeviation)s.ReadObject();
            }
            else
            {
                // Without a saved deviation the value is rebuilt from the behavior read above,
                // which is why the behavior has to be read first.
                _toleranceDeviation = GetLegacyTolerance();
            }

            // At most one flag is true: schema 4 stores an obsolete wrapper whose CriteriaList is
            // taken, or null if the wrapper was null; schema 5 and later store the list itself.
            // Below schema 4 the field stays null and CustomTolerancedCriteriaSet creates an empty
            // list on first access.
            bool versionWithOnlyConstructionTolerancedCriteriaSet = schema >= 4 && schema < 5;
            bool versionWithCustomTolerancedCriteriaSet = schema >= 5;
            if (versionWithOnlyConstructionTolerancedCriteriaSet)
            {
                var saveList = (TolerancedCriteriaSet_obsolete)s.ReadObject();
                _customTolerancedCriteriaSet = saveList?.CriteriaList;
            }
            else if (versionWithCustomTolerancedCriteriaSet)
            {
                _customTolerancedCriteriaSet = s.ReadObjectList<ITolerancedCriteriaDouble>();
            }


            // The frozen flag exists from schema 8; older streams leave it false.
            if (schema >= 8)
            {
                IsFrozen = s.ReadBool();
            }
            // Schema 9 sets are consumed but not kept, so the loaded construction has null
            // contributor sets and cannot take the transform-only path until it computes again;
            // schema 10 and above restore both sets.
            if (schema == 9)
            {
                s.ReadObjectHashSet<INTransform>();
                s.ReadObjectHashSet<INTransform>();
            }
            else if (schema > 9)
            {
                _nominalContributors = s.ReadObjectHashSet<INTransform>();
                _actualContributors = s.ReadObjectHashSet<INTransform>();
            }
        }

        /// <summary>
        /// Persisted from schema 8 on and carried over by the copy constructor.
        /// </summary>
        public bool IsFrozen { get; set; }

        /// <summary>
        /// Saved and copied with the construction; Compute neither reads nor changes it.
        /// </summary>
        public bool Dirty { get; set; }

        /// <summary>
        /// When non-null, GetSecondaryDirections returns invalid directions, and Compute returns
        /// this text instead of BuildIt's result for a construction that runs without an input
        /// bucket.
        /// </summary>
        public string InvalidComputationReason { get; set; }

        /// <summary>
        /// Builds a tolerance compatible with the legacy construction tolerance for conciseness.
        /// </summary>
        private ISetToleranceDeviation GetLegacyTolerance()
        {
            //this will be valid for any tolerance saved after the changeover to CriteriaToleranceExtensions
            if (HasSerializedMaxFitErrorTolerance(out var serializedLegacyTolerance))
            {
                // A stored MaxFitError tolerance that already is a set tolerance deviation is
                // reused as is; any other kind keeps only its Upper limit, turned into a symmetric
                // deviation, so an upper of 0.02 gives a symmetric deviation of 0.02.
                if (serializedLegacyTolerance is ISetToleranceDeviation setToleranceDeviation)
                {
                    return setToleranceDeviation;
                }

                return SetToleranceDeviation.CreateSymmetric(serializedLegacyTolerance.Upper);
            }
            // With no MaxFitError entry at all, a symmetric deviation of 0.005 is used.
            return SetToleranceDeviation.CreateSymmetric(0.005);
        }

        /// <summary>
        /// False when the behavior has no criteria tolerance dictionary or the dictionary has no
        /// MaxFitError entry; the out value is null in the first case and whatever TryGetValue
        /// yields in the second.
        /// </summary>
        private bool HasSerializedMaxFitErrorTolerance(out ISetHighTolerance serializedLegacyTolerance)
        {
            serializedLegacyTolerance = null;
            var serializedCriteria = behavior.CriteriaTolerances;
            if (serializedCriteria == null)
            {
                return false;
            }

            return serializedCriteria.TryGetValue(Criteria.MaxFitError, out serializedLegacyTolerance);
        }
        #endregion Serialization

        /// <summary>
        /// Goes through the Behavior setter, so the parent link is wired and the building's default
        /// cloud settings and tolerances are applied when a metrology building is reachable.
        /// </summary>
        public Construction(ConstructionBehavior behavior)
        {
            Behavior = behavior;
            
        }

        /// <summary>
        /// The behavior and error data are copied through MakeCopy and assigned through the setter,
        /// so the copy also receives the building's defaults. The contributor sets go into new
        /// HashSet instances, so later changes to either construction's sets do not affect the
        /// other.
        /// </summary>
        public Construction(Construction other)
            : base(other)
        {
            Behavior = other.Behavior.MakeCopy();
            ErrorStatistics = other.ErrorStatistics.MakeCopy();
            LastErrorSet = other.LastErrorSet.MakeCopy();
            Dirty = other.Dirty;
            InvalidComputationReason = other.InvalidComputationReason;

            IsFrozen = other.IsFrozen;

            // A clone does not compute; seed the sets so the copy's outputs track
            // it by geometry until its first compute.
            if (other._nominalContributors != null)
            {
                _nominalContributors = new HashSet<INTransform>(other._nominalContributors);
            }
            if (other._actualContributors != null)
            {
                _actualContributors = new HashSet<INTransform>(other._actualContributors);
            }
        }

        #region Fields
        /// <summary>
        /// Returned by GetTolerance; set by SetupTolerances, or read or rebuilt from the behavior
        /// during deserialization.
        /// </summary>
        private ISetToleranceDeviation _toleranceDeviation;
        /// <summary>
        /// Null until a schema 4 or later read fills it or CustomTolerancedCriteriaSet first
        /// creates an empty list.
        /// </summary>
        private List<ITolerancedCriteriaDouble> _customTolerancedCriteriaSet;

        /// <summary>
        /// Cleared to null at the start of each Compute and saved with the construction.
        /// </summary>
        private ErrorStatistics _errorStatistics;
        public ErrorStatistics ErrorStatistics { get => _errorStatistics; set => _errorStatistics = value; }
        ErrorSet lastErrorSet;
        public ErrorSet LastErrorSet { get => lastErrorSet; set => lastErrorSet = value; }

        // Frame contributors captured while computing; saved with the construction.
        private HashSet<INTransform> _actualContributors;
        /// <summary>
        /// Both sets are set to null before BuildIt, which fills them by ref. A null actual set
        /// makes ComputeByOnlyTransformingIfPossible return false, and GatherContributors adds
        /// nothing for a null set.
        /// </summary>
        private HashSet<INTransform> _nominalContributors;

        #region Stored Outputs-not available via behavior
        /// <summary>
        /// Cached output toys handed out by GetOrMakeOutputToy, so a recreated output cubby
        /// receives the same toy instance; OnGraphDeserialized reconnects them to the loaded
        /// cubbies.
        /// </summary>
        VectorGroupToy _fitVgOutput,
        _axisCenterVgOutput, _centerCenterVgOutput;

        Cloud _fitCloudOutput;

        /// <summary>
        /// Projection of measured points onto the fit target, kept so GetDeltasForRegion can answer
        /// regional queries. It is dropped whenever fit error vectors are not requested or
        /// DeleteOutput runs for any output type.
        /// </summary>
        ProjectionTask _outputProjectionTask;

        #endregion

        public bool HasSingleInputBucket()
        {
            return Behavior.HasSingleInputBucket();
        }

        /// <summary>
        /// Input roles: the point bucket, the nominal and the filter geometry.
        /// </summary>
        private static readonly List<PrescribedChild> _prescribedInputs = new()
        {
            PrescribedChild.Points,
            PrescribedChild.Nominal,
            PrescribedChild.FilterGeometry,
        };

        /// <summary>
        /// Output roles offered by this construction; subclasses can expose a different list by
        /// overriding GetPrescribedOutputs.
        /// </summary>
        protected static readonly List<PrescribedChild> PrescribedOutputs = new()
        {
          PrescribedChild.Actual,
          PrescribedChild.ComputedNominal,
          PrescribedChild.FitErrorVectors,
          PrescribedChild.ExtractionCloud,
          PrescribedChild.ExtractionMesh,
          PrescribedChild.ExtractionCenterAxisVectors,
          PrescribedChild.ExtractionCenterCenterVectors,
          PrescribedChild.FilterCloud,
          PrescribedChild.ExtractionMeshTempOutput,
          PrescribedChild.ExtractionMeshTempColorOutput,
          PrescribedChild.FitColorCloud,
          PrescribedChild.SurfaceFilterCloud,
        };

        /// <summary>
        /// Outputs that carry per-item error colouring; all four roles are created and cached
        /// through GetOrMakeOutputToy.
        /// </summary>
        private static readonly List<PrescribedChild> _colorizedOutputTypes =
            new()
            {
              PrescribedChild.FitErrorVectors,
              PrescribedChild.ExtractionCenterAxisVectors,
              PrescribedChild.ExtractionCenterCenterVectors,
              PrescribedChild.FitColorCloud
            };

        public IReadOnlyList<PrescribedChild> GetPrescribedInputs()
        {
            return _prescribedInputs;
        }

        public virtual IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
        {
            return PrescribedOutputs;
        }

        Toy IComputable.GetPrescribedChildsToy(PrescribedChild pc) => GetPrescribedChildsToy(pc);
        Cubby IComputable.GetPrescribedChild(PrescribedChild pc)=>GetPrescribedChild(pc);

        public virtual HashSet<Toy> GetOutputs()
        {
            return this.DefaultComputedDependents();
        }

        public HashSet<Toy> GetInputs()
        {
            return this.DefaultInputs();
        }

        /// <summary>
        /// Runs one full computation and returns BuildIt's message, or null on success. A
        /// construction that is itself driven as another computable's output gets a null input
        /// bucket, and then a non-null InvalidComputationReason is returned in place of the BuildIt
        /// result. Otherwise, except for CAD behaviors, the actual's Valid flag records whether
        /// BuildIt succeeded. Simulated is refreshed in both cases.
        /// </summary>
        public virtual string Compute(ComputeInformation computeInfo)
        {
            // Reset before BuildIt so contributors from an earlier compute never survive into this
            // one.
            _nominalContributors = null;
            _actualContributors = null;

            ErrorStatistics = null;
            LastErrorSet = null;
            DeleteOrClearVectorGroup(PrescribedChild.FitErrorVectors);
            DeleteOrClearVectorGroup(PrescribedChild.ExtractionCenterAxisVectors);
            DeleteOrClearVectorGroup(PrescribedChild.ExtractionCenterCenterVectors);
            DeleteOrClearErrorCloud();
            GetFilteredCloud()?.Clear();

            // A non-null MyComputable means this construction is the output of another computable,
            // so BuildIt receives no input bucket.
            InputBucket inputBucket =
                this is ICanBeComputableOutput computableOutput && computableOutput.MyComputable != null
                    ? null
                    : GetInputBucket();

            string computeResult = Behavior.BuildIt(
                (MetrologyBuilding)computeInfo.Building,
                inputBucket,
                computeInfo.ToyRemover,
                computeInfo.CancellationToken,
                ref _nominalContributors,
                ref _actualContributors);
            // Runs after BuildIt so outputs the behavior does not permit are removed even if
            // BuildIt created them.
            ValidateOutputsAfterBuildIt();
            if (inputBucket == null)
            {
                if (InvalidComputationReason != null)
                    return InvalidComputationReason;
            }
            else if (!(Behavior is CADFeatureBehavior or CADCurveBehavior))
            {
                // GetActualOrAdd also replaces the actual when its runtime type no longer matches
                // the behavior's toy, so a behavior change shows up here before the flag is set.
                if (GetActualOrAdd() is PhysicalToy physicalActual)
                {
                    // Valid is true only when BuildIt returned null.
                    physicalActual.Valid = computeResult == null;
                }
            }
            var physicalToy = GetActualPhysicalToy();
            if (physicalToy != null)
            {
                // The flag is cleared first and then set from whether the actual depends on
                // simulated measurements.
                physicalToy.Simulated = false;
                physicalToy.Simulated = physicalToy.HasDependencyOnSimulatedMeasurements();
            }

            return computeResult;
        }

        /// <summary>
        /// Deletes each of the four colourised outputs the behavior disallows. Each DeleteOutput
        /// call also drops the stored projection task, even when the cubby does not exist.
        /// </summary>
        private void ValidateOutputsAfterBuildIt()
        {
            if (!Behavior.AllowOutputType(PrescribedChild.FitColorCloud))
            {
                DeleteOutput(PrescribedChild.FitColorCloud);
            }
            if (!Behavior.AllowOutputType(PrescribedChild.FitErrorVectors))
            {
                DeleteOutput(PrescribedChild.FitErrorVectors);
            }
            if (!Behavior.AllowOutputType(PrescribedChild.ExtractionCenterAxisVectors))
            {
                DeleteOutput(PrescribedChild.ExtractionCenterAxisVectors);
            }
            if (!Behavior.AllowOutputType(PrescribedChild.ExtractionCenterCenterVectors))
            {
                DeleteOutput(PrescribedChild.ExtractionCenterCenterVectors);
            }
        }

        /// <summary>
        /// Both directions start as NVector3.Invalid and stay so without a building, after a failed
        /// computation (non-null InvalidComputationReason), without an input bucket or without a
        /// behavior.
        /// </summary>
        public void GetSecondaryDirections(out NVector3 nominalSecondaryDirection, out NVector3 actualSecondaryDirection)
        {
            nominalSecondaryDirection = NVector3.Invalid;
            actualSecondaryDirection = NVector3.Invalid;

            if (GetBuilding() == null || InvalidComputationReason != null)
            {
                return;
            }

            var inputBucket = GetInputBucket();
            if (inputBucket == null)
            {
                return;
            }

            Behavior?.GetSecondaryDirections(inputBucket, this, out nominalSecondaryDirection, out actualSecondaryDirection);
        }

        /// <summary>
        /// Updates outputs after instruments move by applying a common transform instead of
        /// recomputing; false tells the caller a full compute is needed. It needs captured actual
        /// contributors and a common transform for the actual, plus one for the computed nominal if
        /// that exists. When input clouds are extracted with the nominal as filter geometry, moves
        /// above small limits also return false. On success the outputs are transformed,
        /// nominal-and-actual results are recomputed, and the fit vectors and filter geometry are
        /// moved.
        /// </summary>
        public virtual bool ComputeByOnlyTransformingIfPossible(ComputeInformation _, Dictionary<INTransform, NTransform> movingInstsAndDeltaTransforms)
        {
            var physicalToy = GetActualPhysicalToy();
            // Without the contributor set from the last compute, such as after loading a schema 9
            // stream or before any compute, nothing is known about what the actual depends on.
            if (_actualContributors == null)
            {
                return false;
            }

            //if we can't get a common transform from the actual, we can't assume anything
            var actualCommonTransform = physicalToy?.GetCommonTransformFromAllContributors(movingInstsAndDeltaTransforms);
            if (actualCommonTransform == null)
            {
                return false;
            }

            //We can only perform this for the computed nominal if the computed nominal is actually computed.
            //Physical nominals can not reach here by way of the solution moving the instrument.
            var nominal = GetComputedNominal();
            NScalingTransform nomCommonTransform = null;
            // A missing computed nominal is allowed; only a computed nominal that exists but has
            // no common transform forces a full compute.
            if (nominal != null)
            {
                nomCommonTransform = nominal.GetCommonTransformFromAllContributors(movingInstsAndDeltaTransforms);
                if (nomCommonTransform == null)
                {
                    return false;
                }
            }

            //When cloud extraction is filtered by the nominal, a move beyond small limits needs a full compute.
            var inputCloudsOrdered = GetInputBucket()?.GetSpecificChildToysAndDrillContainersOrdered<Cloud>();
            if (inputCloudsOrdered != null && inputCloudsOrdered.Any())
            {
                if (Behavior.DesiredConstructionMethod == ConstructionMethod.Auto
                    || Behavior.DesiredConstructionMethod == ConstructionMethod.ExtractFromCloud)
                {
                    var filtGeoms = GetFilterGeometryInOrderOfPreference();
                    // Applies only when the first filter geometry in preference order is the
                    // nominal itself and the method is Auto or ExtractFromCloud.
                    if (filtGeoms.Any() && filtGeoms[0] == GetNominal())
                    {
                        // Example: a translation of length 0.02 returns false, while 0.005 passes
                        // on to the rotation check, which rejects a squared rotation magnitude
                        // above 0.03.
                        if (actualCommonTransform.GetTranslation().Length() > 0.01)
                        {
                            return false;
                        }
                        if (actualCommonTransform.GetRotation().MagnitudeSquared() > 0.03)
                        {
                            return false;
                        }
                    }
                }
            }

            // ToList takes a snapshot of the outputs before any of them is transformed. Vector
            // groups are skipped here; only the fit error group is moved, after
            // ComputeResultsRequiringNominalAndActual.
            foreach (var output in GetOutputs().ToList())
            {
                if (output is VectorGroupToy)
                {
                    continue;
                }

                // The computed nominal gets its own common transform; every other building-toy
                // output gets the actual's.
                if (output == nominal)
                {
                    nominal.TransformToy(nomCommonTransform);
                }
                else if (output is MetrologyBuildingToy metBuildingToy)
                {
                    metBuildingToy.TransformToy(actualCommonTransform);
                }
            }

            // Runs after the outputs have been transformed, so it works from their moved
            // positions.
            ComputeResultsRequiringNominalAndActual();

            var fitVectors = GetVectorGroup();
            fitVectors?.TransformToy(actualCommonTransform);

            // Filter geometry is an input, not an output, so it is moved here explicitly with the
            // actual's transform.
            var filtGeom = GetFilterGeometry();
            filtGeom?.TransformToy(actualCommonTransform);

            return true;
        }

        #region Implement ISnappableStream

        /// <summary>
        /// When the base class reports contributors, its result is used and the stored sets are
        /// ignored. Otherwise the set captured during the last compute for the requested context is
        /// merged in. True is returned even when the stored set was null and nothing was added.
        /// </summary>
        public override bool GatherContributors(HashSet<INTransform> set, PrescribedChildContext context)
        {
            if (base.GatherContributors(set, context))
            {
                // stores the toys reference transforms
                return true;
            }

            switch (context)
            {
                case PrescribedChildContext.Actual:
                    if (_actualContributors != null)
                        set.UnionWith(_actualContributors);
                    break;
                case PrescribedChildContext.Nominal:
                    if (_nominalContributors != null)
                        set.UnionWith(_nominalContributors);
                    break;
                default:
                    // Only the Actual and Nominal contexts have stored sets; any other context
                    // throws.
                    throw new InvalidEnumArgumentException();
            }

            return true;
        }

        #endregion Implement ISnappableStream

        #region Prescribed Children Management
        /// <summary>
        /// Creates each colourised output toy once and reuses it afterwards, so deleting and
        /// recreating the cubby hands back the same instance. The toy is marked invalid each time
        /// until a compute fills it; other roles give null.
        /// </summary>
        MetrologyBuildingToy GetOrMakeOutputToy(PrescribedChild type)
        {
            switch (type)
            {
                case PrescribedChild.FitErrorVectors:
                    _fitVgOutput ??= new VectorGroupToy(type);
                    _fitVgOutput.Valid = false;
                    return _fitVgOutput;

                case PrescribedChild.ExtractionCenterAxisVectors:
                    _axisCenterVgOutput ??= new VectorGroupToy(type);
                    _axisCenterVgOutput.Valid = false;
                    return _axisCenterVgOutput;

                case PrescribedChild.ExtractionCenterCenterVectors:
                    _centerCenterVgOutput ??= new VectorGroupToy(type);
                    _centerCenterVgOutput.Valid = false;
                    return _centerCenterVgOutput;
                case PrescribedChild.FitColorCloud:
                    // The colour cloud is an Error-type cloud, unlike the Extraction-type clouds
                    // made in MakePrescribedChild.
                    _fitCloudOutput ??= new Cloud(string.Empty, CloudType.Error);
                    _fitCloudOutput.Valid = false;
                    return _fitCloudOutput;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates and attaches the child for a role: a new point bucket, cached colourised
        /// outputs, a behavior-made actual, empty cubbies for nominal, computed nominal, filter
        /// geometry and reporting frame, and fresh clouds or a mesh for the extraction roles. Roles
        /// not handled here fall through to the base class.
        /// </summary>
        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            switch (pc)
            {
                case PrescribedChild.Points:
                    {
                        var bucket = new InputBucket();
                        return AddPrescribedChild(bucket, pc, true);
                    }

                case PrescribedChild.FitErrorVectors:
                case PrescribedChild.FitColorCloud:
                case PrescribedChild.ExtractionCenterAxisVectors:
                case PrescribedChild.ExtractionCenterCenterVectors:
                    var vectorToy = GetOrMakeOutputToy(pc);
                    return AddPrescribedChild(vectorToy, pc, true);

                case PrescribedChild.Actual:
                    {
                        // The actual's toy type comes from the behavior; a physical actual starts
                        // invalid until a compute succeeds.
                        var toy = Behavior.MakeToy();
                        var container = AddPrescribedChild(toy, pc, true);
                        if (toy is PhysicalToy physicalActual)
                        {
                            physicalActual.Valid = false;
                        }
                        return container;
                    }

                case PrescribedChild.Nominal:
                case PrescribedChild.ComputedNominal:
                case PrescribedChild.FilterGeometry:
                    return AddEmptyPrescribedCubby(pc);

                case PrescribedChild.ExtractionCloud:
                case PrescribedChild.RingBandCloud:
                case PrescribedChild.BestFitPointsCloud:
                    return AddPrescribedChild(new Cloud(string.Empty, CloudType.Extraction), pc, true);
                case PrescribedChild.SurfaceFilterCloud:
                    return AddPrescribedChild(new Cloud(string.Empty, CloudType.Extraction), pc, true);
                case PrescribedChild.ExtractionMesh:
                    return AddPrescribedChild(new MeshToy(), pc, true);
                case PrescribedChild.FilterCloud:
                    return AddPrescribedChild(new Cloud(string.Empty, CloudType.Filter), pc, true);
                case PrescribedChild.ExtractionMeshTempOutput://cloud type is extraction since we are converting from mesh to cloud.
                case PrescribedChild.ExtractionMeshTempColorOutput:
                    return AddPrescribedChild(new Cloud(string.Empty, CloudType.Extraction), pc, true);
                case PrescribedChild.ReportingFrame:
                    return AddEmptyPrescribedCubby(pc);
                default:
                    return base.MakePrescribedChild(pc);
            }
        }

        /// <summary>
        /// For example, a construction named "Plane 1" gets "Plane 1 " followed by the localized
        /// fit error vectors label; every other role uses the base naming.
        /// </summary>
        public override string GetDefaultNameForPrescribedChild(PrescribedChild pc)
        {
            if (pc == PrescribedChild.FitErrorVectors)
            {
                return Name + " " + Strings.Fit_Error_Vectors;
            }
            else return base.GetDefaultNameForPrescribedChild(pc);
        }

        /// <summary>
        /// The behavior creates its own input containers first; an actual is then added unless the
        /// behavior is CAD-based, which matches Compute skipping the Valid update for those
        /// behaviors.
        /// </summary>
        public override void MakeRequiredChildren()
        {
            Behavior?.MakeInputContainers(this);
            if (!(Behavior is CADFeatureBehavior or CADCurveBehavior))
            {
                MakePrescribedChild(PrescribedChild.Actual);
            }
        }

        #endregion

        /// <summary>
        /// The source is cast to Construction, so a source of another type throws; the behavior
        /// then post-processes against the source's behavior with the source-to-target lookup and
        /// options.
        /// </summary>
        public void DuplicationPostProcessing(MetrologyBuildingToy sourceToy, Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup,
            GarsaliaDuplicationUserInfo duplicationOptions)
        {
            var source = (Construction)sourceToy;
            Behavior.DuplicationPostProcessing(
                source.Behavior,
                sourceToTargetLookup,
                duplicationOptions
            );
        }

        /// <summary>
        /// Unwraps an AutoFeatureBehavior to the behavior it selected; any other behavior is
        /// returned unchanged.
        /// </summary>
        public ConstructionBehavior GetActualBehavior()
        {
            ConstructionBehavior behavior = Behavior;
            if (behavior is AutoFeatureBehavior autoBehavior)
            {
                behavior = autoBehavior.SelectedBehavior;
            }
            return behavior;
        }
        /// <summary>
        /// The input bucket is the Points cubby's toy; the direct cast throws if that cubby holds a
        /// toy of another type, and null is returned when there is none.
        /// </summary>
        public InputBucket GetInputBucket()
        {
            return (InputBucket)GetPrescribedChildsToy(PrescribedChild.Points);
        }

        public InputBucket GetInputBucketOrAdd()
        {
            return (InputBucket)GetPrescribedChildsToyOrAdd(PrescribedChild.Points);
        }

        public PhysicalToy GetActualPhysicalToy()
        {
            return GetActual() as PhysicalToy;
        }

        public MetrologyBuildingToy GetActual()
        {
            return GetPrescribedChildsToy(PrescribedChild.Actual) as MetrologyBuildingToy;
        }

        public PhysicalToy GetActualPhysicalToyOrAdd()
        {
            return GetActualOrAdd() as PhysicalToy;
        }

        /// <summary>
        /// Fetches or adds the Actual cubby and keeps its toy if its runtime type matches a fresh
        /// toy from the behavior. Otherwise the fresh toy replaces it while keeping the holders, is
        /// named after the construction, marked invalid and, when it can be a computable output,
        /// linked back to this construction.
        /// </summary>
        public MetrologyBuildingToy GetActualOrAdd()
        {
            var actualCubby = GetPrescribedChildOrAdd(PrescribedChild.Actual);

            // Made on every call, even when the existing actual is kept; it then only supplies the
            // expected runtime type.
            var actualType = Behavior.MakeToy();

            var actual = actualCubby.GetToy();
            if (actual != null && actual.GetType() == actualType.GetType())
            {
                return actual as MetrologyBuildingToy;
            }

            actualType.Name = Name + " " + Strings.Actual;
            actualCubby.ReplaceToyKeepingExistingHolders(actualType);
            if (actualType is PhysicalToy physicalActual)
            {
                physicalActual.Valid = false;
            }

            if (actualType is ICanBeComputableOutput outputToThisConstruction)
            {
                outputToThisConstruction.MyComputable = this;
            }
            return actualType;
        }

        public PhysicalToy GetNominal()
        {
            return GetPrescribedChildsToy(PrescribedChild.Nominal) as PhysicalToy;
        }

        public Cubby GetNominalCubby()
        {
            return GetPrescribedChild(PrescribedChild.Nominal);
        }

        /// <summary>
        /// Uses the unwrapped behavior so an auto behavior yields a toy of its selected type; null
        /// when there is no behavior or the toy is not physical.
        /// </summary>
        public PhysicalToy MakeNewNominal()
        {
            return GetActualBehavior()?.MakeToy() as PhysicalToy;
        }

        /// <summary>
        /// A null nominal removes the nominal cubby and returns null. Otherwise the toy replaces
        /// any existing nominal while keeping holders, and the building, when present, runs
        /// RenameToyAugmentIfNeeded on its name.
        /// </summary>
        public Cubby SetNominal(PhysicalToy nominal)
        {
            if (nominal == null)
            {
                RemoveNominal();
                return null;
            }

            var cubby = GetPrescribedChildOrAdd(PrescribedChild.Nominal);
            cubby.ReplaceToyKeepingExistingHolders(nominal);

            // The default nominal name is given only when this cubby is the toy's only holder; a
            // toy held elsewhere keeps its own name.
            if (nominal.WhoHoldsMe.Count == 1)
            {
                nominal.Name = GetDefaultNameForPrescribedChild(PrescribedChild.Nominal);
            }

            var bld = GetBuilding();
            if (bld == null)
            {
                return cubby;
            }
            bld.RenameToyAugmentIfNeeded(nominal, nominal.Name);

            return cubby;
        }

        /// <summary>
        /// False when there is no nominal cubby; true otherwise, even without a building, in which
        /// case nothing is removed.
        /// </summary>
        public bool RemoveNominal()
        {
            var cubby = GetPrescribedChild(PrescribedChild.Nominal);
            if (cubby == null)
            {
                return false;
            }

            GetBuilding()?.RemoveCubby(cubby);
            return true;
        }

        /// <summary>
        /// Preference is filter geometry, then nominal, skipping missing ones. If the actual has
        /// contributors and every one is an aligned instrument, the order is reversed: with both
        /// present and two aligned instruments the result is [nominal, filter]; with one unaligned
        /// instrument it stays [filter, nominal].
        /// </summary>
        public List<PhysicalToy> GetFilterGeometryInOrderOfPreference()
        {
            var toyList = new List<PhysicalToy>();
            var filtGeom = GetFilterGeometry();
            if (filtGeom != null)
            {
                toyList.Add(filtGeom);
            }
            var geom = GetNominal();
            if (geom != null)
            {
                toyList.Add(geom);
            }

            var actualContribs = GetActualPhysicalToy()?.GetContributors();
            if (actualContribs != null && actualContribs.Any())
            {
                //if the actual is aligned to something we might be wanting a different pick.
                if (actualContribs.All(contrib => contrib is Instrument { HasBeenAligned: true }))
                {
                    toyList.Reverse();
                }
            }

            return toyList;
        }

        public PhysicalToy GetFilterGeometry()
        {
            return GetPrescribedChildsToy(PrescribedChild.FilterGeometry) as PhysicalToy;
        }

        /// <summary>
        /// Works like SetNominal, except that with a building present the cubby is also marked
        /// dirty so dependent computations run again.
        /// </summary>
        public Cubby SetFilterGeometry(PhysicalToy filterGeom)
        {
            if (filterGeom == null)
            {
                RemoveFilterGeometry();
                return null;
            }

            var cubby = GetPrescribedChildOrAdd(PrescribedChild.FilterGeometry);
            cubby.ReplaceToyKeepingExistingHolders(filterGeom);
            if (filterGeom.WhoHoldsMe.Count == 1)
            {
                filterGeom.Name = GetDefaultNameForPrescribedChild(PrescribedChild.FilterGeometry);
            }

            var bld = GetBuilding();
            if (bld != null)
            {
                bld.RenameToyAugmentIfNeeded(filterGeom, filterGeom.Name);
                bld.ComputeEngine.MarkDirty(cubby);
            }

            return cubby;
        }

        public bool RemoveFilterGeometry()
        {
            var cubby = GetPrescribedChild(PrescribedChild.FilterGeometry);
            if (cubby == null)
            {
                return false;
            }

            GetBuilding()?.RemoveCubby(cubby);
            return true;
        }

        /// <summary>
        /// Looks only at the bucket's direct children and returns the pair only when exactly one
        /// holds a PlaneToy, so zero planes or two or more give null.
        /// </summary>
        public CubbyToyPair GetSingleInputPlane()
        {
            var inputBucket = GetInputBucket();
            if (inputBucket == null)
            {
                return null;
            }

            var planes = new List<CubbyToyPair>();
            foreach (var cubby in inputBucket.GetChildren())
            {
                if (cubby.GetToy() is not PlaneToy plane)
                {
                    continue;
                }

                planes.Add(new() { cubby = cubby, toy = plane });
            }

            if (planes.Count != 1)
            {
                return null;
            }

            return planes[0];
        }

        public PlaneToy GetSingleInputPlaneToy()
        {
            return GetSingleInputPlane()?.toy as PlaneToy;
        }

        /// <summary>
        /// Needs an existing input bucket and returns null without one. With no single plane a new
        /// cubby is added to the bucket; with exactly one, that cubby's toy is swapped; the cubby
        /// is marked dirty when a building exists.
        /// </summary>
        public Cubby SetSingleInputPlane(PlaneToy inputPlane)
        {
            if (inputPlane == null)
            {
                RemoveSingleInputPlane();
                return null;
            }

            var inputBucket = GetInputBucket();
            if (inputBucket == null)
            {
                return null;
            }

            // If the bucket already holds two or more planes this is null, so a further plane
            // cubby is added.
            var cubbyToyPairHolder = GetSingleInputPlane();
            Cubby cubby;
            if (cubbyToyPairHolder == null)
            {
                cubby = new Cubby(inputPlane);
                inputBucket.AddChildAugmentToyNameIfNeeded(cubby);
            }
            else
            {
                cubby = cubbyToyPairHolder.cubby;
                cubby.DetachToy(true);
                cubby.AttachToy(inputPlane);
            }

            GetBuilding()?.ComputeEngine.MarkDirty(cubby);
            return cubby;
        }

        /// <summary>
        /// False when there is no single plane or no building; otherwise the plane's cubby is
        /// removed.
        /// </summary>
        public bool RemoveSingleInputPlane()
        {
            var cubbyToyPairHolder = GetSingleInputPlane();
            if (cubbyToyPairHolder == null)
            {
                return false;
            }

            var bld = GetBuilding();
            if (bld == null)
            {
                return false;
            }

            bld.RemoveCubby(cubbyToyPairHolder.cubby);
            return true;
        }

        public PhysicalToy GetComputedNominal()
        {
            return GetPrescribedChildsToy(PrescribedChild.ComputedNominal) as PhysicalToy;
        }

        /// <summary>
        /// A null toy deletes the current computed nominal through the remover. With
        /// setCurrentToyIfSameType and an existing computed nominal of the same runtime type, only
        /// physical properties are copied into the existing toy, which keeps its identity and
        /// holders. Otherwise the new toy replaces it, linked to this construction and renamed
        /// through bld, which must then be non-null.
        /// </summary>
        public Cubby SetComputedNominal(
            MetrologyBuilding bld,
            PhysicalToy computedNominal,
            bool setCurrentToyIfSameType,
            IRemoveFromBuilding toyRemover)
        {
            if (computedNominal == null)
            {
                DeleteComputedNominal(toyRemover);
                return null;
            }

            var cubby = GetPrescribedChildOrAdd(PrescribedChild.ComputedNominal);

            var oldComputedNominal = GetComputedNominal();
            if (setCurrentToyIfSameType &&
                oldComputedNominal?.GetType() == computedNominal.GetType())
            {
                oldComputedNominal.SetPhysicalProperties(computedNominal);
            }
            else
            {
                computedNominal.MyComputable = this;
                cubby.ReplaceToyKeepingExistingHolders(computedNominal);
                bld.RenameToyAugmentIfNeeded(
                    computedNominal,
                    GetDefaultNameForPrescribedChild(PrescribedChild.ComputedNominal)
                );
            }
            return cubby;
        }

        public void DeleteComputedNominal(IRemoveFromBuilding toyRemover)
        {
            var computedNominal = GetComputedNominal();
            if (computedNominal != null)
            {
                toyRemover.RemoveToys(computedNominal.Yield());
            }
        }

        /// <summary>
        /// A user-set nominal takes precedence over the computed one.
        /// </summary>
        public PhysicalToy GetNominalOrComputedNominal()
        {
            PhysicalToy nominal = GetNominal();
            if (nominal != null) return nominal;

            return GetComputedNominal();
        }

        public IOutputSettings OutputSettings => Behavior.Settings;

        /// <summary>
        /// When the settings ask for the output, it is requested through GetVectorGroupOrAdd and
        /// the construction is marked dirty so the next compute fills it; otherwise the output is
        /// deleted.
        /// </summary>
        public void OnOutputSettingsChanged(Building bld, PrescribedChild type)
        {
            if (OutputSettings.GetMakeOutput(type))
            {
                GetVectorGroupOrAdd(type);
                bld.ComputeEngine.MarkDirty(this);
            }
            else
            {
                DeleteOutput(type);
            }
        }

        public IHaveColorizableData GetColorizableOutput(PrescribedChild role)
        {
            return GetPrescribedChildsToy(role) as IHaveColorizableData;
        }

        public List<PrescribedChild> ColorizedOutputTypes => _colorizedOutputTypes;

        public VectorGroupToy GetVectorGroup(PrescribedChild type = PrescribedChild.FitErrorVectors)
        {
            return GetPrescribedChildsToy(type) as VectorGroupToy;
        }

        /// <summary>
        /// Always makes a new child through MakePrescribedChild; type must be one of the three
        /// vector-group roles, since FitColorCloud yields a Cloud and the cast throws.
        /// </summary>
        public VectorGroupToy AddVectorGroup(PrescribedChild type)
        {
            return (VectorGroupToy)MakePrescribedChild(type).GetToy();
        }

        public VectorGroupToy GetVectorGroupOrAdd(PrescribedChild type)
        {
            return GetPrescribedChildOrAdd(type)?.GetToy() as VectorGroupToy;
        }

        /// <summary>
        /// When fit error vectors are not requested the stored projection task is dropped and
        /// nothing is built; otherwise each vector's source entity is the measured point it came
        /// from.
        /// </summary>
        public void MakeVectorGroupForFitToPointsIfNeeded(List<PointToy> measuredPoints, IProjectionTarget projTarget)
        {
            if (!OutputSettings.GetMakeOutput(PrescribedChild.FitErrorVectors))
            {
                _outputProjectionTask = null;
                return;
            }

            MakeVectorGroupForFitToPointsIfNeededInternal(measuredPoints, null, projTarget);
        }

        /// <summary>
        /// Replaces the stored projection task with one for the single target and projects all
        /// measured points. Each result becomes a vector from the projected point to the
        /// compensated point with its signed distance, then the fit error vector group is filled
        /// and marked valid.
        /// </summary>
        private void MakeVectorGroupForFitToPointsIfNeededInternal(List<PointToy> measuredPts, List<object> sourceEntities, IProjectionTarget projTgt)
        {
            _outputProjectionTask = new(new List<IProjectionTarget> { projTgt });
            _outputProjectionTask.DoProjection(null, null, measuredPts, null, null, default);

            var vecs = new VectorGroupItem[_outputProjectionTask.Results.Count];

            // Each iteration writes only its own slot, so the array keeps the order of the
            // projection results.
            Parallel.For(0, _outputProjectionTask.Results.Count, i =>
            {
                var res = _outputProjectionTask.Results[i];
                var vec = new VectorGroupItem(res.ProjectedPoint, _outputProjectionTask.GetCompensatedPoint(res), res.SignedDistance);
                // A non-null entry of sourceEntities at the result index wins; otherwise the
                // source is the measured point at the result's ProjectionSourceIndex.
                vec.SourceEntity = sourceEntities?[i] ?? measuredPts[res.ProjectionSourceIndex];
                vecs[i] = vec;
            });

            var vgt = GetVectorGroupOrAdd(PrescribedChild.FitErrorVectors);
            vgt.SetVectors(vecs);
            vgt.Valid = true;
        }

        /// <summary>
        /// Makes a vector group from fit points. These can be more than just what we measured with points.
        /// </summary>
        public void MakeVectorGroupForFitToPointsIfNeeded(List<FitPoint> fitPoints, GeometryBase geom)
        {
            if (!OutputSettings.GetMakeOutput(PrescribedChild.FitErrorVectors))
            {
                _outputProjectionTask = null;
                return;
            }
            //make points from fit points because we don't want source entity and other weird link ups
            var measuredPts = fitPoints.Select(fitPt =>
                {
                    // Each fit point becomes a bare PointToy carrying only its position and
                    // offsets.
                    var pt = new PointToy() { Point = fitPt.pt };
                    pt.SetTargetOffsets(new TargetOffsets(fitPt.offset, fitPt.offsetRadial));
                    return pt;
                }
            ).ToList();
            // Source entities stay aligned with the points by index, one per fit point.
            var sourceEntities = fitPoints.Select(fitPt => fitPt.sourceEntity).ToList();
            MakeVectorGroupForFitToPointsIfNeededInternal(measuredPts, sourceEntities, geom);
        }

        /// <summary>
        /// Deletes the output when the settings no longer request it; otherwise fetches or creates
        /// it and empties it, so a compute starts from an empty group.
        /// </summary>
        void DeleteOrClearVectorGroup(PrescribedChild type)
        {
            if (!OutputSettings.GetMakeOutput(type))
            {
                DeleteOutput(type);
                return;
            }

            var vecGroup = GetVectorGroupOrAdd(type);
            vecGroup.Clear();
        }

        /// <summary>
        /// The projection task is dropped first, even when the cubby is absent. Deletion goes
        /// through the metrology building so triggered deletions run and the update is announced;
        /// without a metrology building the cubby stays.
        /// </summary>
        void DeleteOutput(PrescribedChild type)
        {
            _outputProjectionTask = null;

            var cubby = GetPrescribedChild(type);
            if (cubby == null)
            {
                return;
            }

            var msr = GetMetrologyBuilding();
            if (msr != null)
            {
                msr.PerformDeletionOfOutputsAndTriggeredDeletions(cubby.Yield());
                msr.OnToyUpdate(this);
            }
        }

        /// <summary>
        /// Same rule as DeleteOrClearVectorGroup, applied to the colour cloud.
        /// </summary>
        void DeleteOrClearErrorCloud()
        {
            if (OutputSettings.GetMakeOutput(PrescribedChild.FitColorCloud))
            {
                var fitCloud = GetErrorCloudOrAdd();
                fitCloud.Clear();
            }
            else
            {
                DeleteOutput(PrescribedChild.FitColorCloud);
            }
        }

        public Cloud GetColoredCloud()
        {
            return GetPrescribedChild(PrescribedChild.FitColorCloud)?.GetToy() as Cloud;
        }

        public Cloud GetErrorCloudOrAdd()
        {
            return (Cloud)GetPrescribedChildOrAdd(PrescribedChild.FitColorCloud).GetToy();
        }

        /// <summary>
        /// Empty when no projection task is stored; otherwise only the projection results inside
        /// the sphere around center with the given radius are used, each turned into its delta
        /// vector.
        /// </summary>
        public List<NVector3> GetDeltasForRegion(NVector3 center, double radius)
        {
            if (_outputProjectionTask == null)
            {
                return new List<NVector3>();
            }

            return _outputProjectionTask.GetProjectionDataInsideSphere(center, radius).Select(res => _outputProjectionTask.GetDelta(res)).ToList();
        }

        /// <summary>
        /// Behaviors that do not implement IComputeRegionalValuesOutput report all three axes in
        /// use.
        /// </summary>
        public (bool X, bool Y, bool Z) GetComponentsInUse()
        {
            return (behavior as IComputeRegionalValuesOutput)?.GetComponentsInUse() ?? (true, true, true);
        }

        //feature extraction clouds and temporary output clouds, similar purpose but different wiring for access in regions.
        public Cloud GetFeatureExtractionCloud(PrescribedChild pcID = PrescribedChild.ExtractionCloud)
        {
            return (Cloud)GetPrescribedChildsToy(pcID);
        }

        public Cloud GetFeatureExtractionCloudOrAdd(PrescribedChild pcID = PrescribedChild.ExtractionCloud, string nameSuffix = null)
        {
            return (Cloud)GetPrescribedChildOrAdd(pcID).GetToy();
        }

        public void DeleteFeatureExtractionCloud(PrescribedChild pcID, IRemoveFromBuilding toyRemover)
        {
            var cloud = GetFeatureExtractionCloud(pcID);
            if (cloud == null)
                return;

            toyRemover.RemoveToys(cloud.YieldList());
        }

        public Cloud GetSurfaceFilterCloud(PrescribedChild pcID = PrescribedChild.SurfaceFilterCloud)
        {
            return (Cloud)GetPrescribedChildsToy(pcID);
        }

        public Cloud GetSurfaceFilterCloudOrAdd(PrescribedChild pcID = PrescribedChild.SurfaceFilterCloud, string nameSuffix = null)
        {
            return (Cloud)GetPrescribedChildOrAdd(pcID).GetToy();
        }

        public void DeleteSurfaceFilterCloud(PrescribedChild pcID, IRemoveFromBuilding toyRemover)
        {
            var cloud = GetSurfaceFilterCloud(pcID);
            if (cloud == null)
                return;

            toyRemover.RemoveToys(cloud.YieldList());
        }

        public MeshToy GetFeatureExtractionMesh()
        {
            return (MeshToy)GetPrescribedChildsToy(PrescribedChild.ExtractionMesh);
        }

        public MeshToy GetFeatureExtractionMeshOrAdd()
        {
            return (MeshToy)GetPrescribedChildOrAdd(PrescribedChild.ExtractionMesh).GetToy();
        }

        public void DeleteFeatureExtractionMesh(IRemoveFromBuilding toyRemover)
        {
            var mesh = GetFeatureExtractionMesh();
            if (mesh == null)
                return;

            toyRemover.RemoveToys(mesh.YieldList());
        }

        public Cloud GetFilteredCloud()
        {
            return (Cloud)GetPrescribedChildsToy(PrescribedChild.FilterCloud);
        }

        public Cloud GetFilteredCloudOrAdd()
        {
            return (Cloud)GetPrescribedChildOrAdd(PrescribedChild.FilterCloud).GetToy();
        }

        public void DeleteFilteredCloud(IRemoveFromBuilding toyRemover)
        {
            var cloud = GetFilteredCloud();
            if (cloud == null)
                return;

            toyRemover.RemoveToys(cloud.Yield());
        }

        /// <summary>
        /// Falls back to the input bucket, creating it if needed, when there is no behavior or it
        /// supplies no target.
        /// </summary>
        public MetrologyBuildingToy GetMeasurementTarget()
        {
            return Behavior?.GetMeasurementTarget(this) ?? GetInputBucketOrAdd();
        }

        public HashSet<MetrologyBuildingToy> GetMeasuredToys()
        {
            return GetMeasuredToysInternal();
        }

        public virtual bool CanUseTargets => true;
        public virtual bool CanUseClouds => true;
        public virtual bool SinglePointMeasurement => Behavior.SinglePointMeasurement;
        /// <summary>
        /// Clouds take precedence over targets: clouds of 100 and 250 points give 350 even if
        /// targets are also present. Without clouds the TargetToy count is used, and without a
        /// bucket the result is 0.
        /// </summary>
        public int GetMeasurementCount()
        {
            var inputBucket = GetInputBucket();
            if (inputBucket == null) return 0;

            var inputChildren = inputBucket.GetChildToysAndDrillContainers();

            var clouds = inputChildren.OfType<Cloud>().ToList();
            if (clouds.Any()) return clouds.Sum(cloud => cloud.PointCount);

            return inputChildren.GetSpecificToys<TargetToy>()?.Count ?? 0;
        }

        /// <summary>
        /// If we have specified a geom, and we have run compute, and compute produced a valid result, and since compute
        /// we have changed the inputs to increase the number we have, there is a feature we could try with
        /// that indicates it is reasonable to think an auto jump would be worth running(with the limited information we have here)
        /// </summary>
        public bool IsSolidEnoughToConsiderAutoJump()
        {
            var actual = GetActualPhysicalToy();
            var geom = actual?.GetGeometry();
            if (geom == null) return false;

            if (!actual.Valid) return false;//If we haven't computed, don't auto jump

            var bucket = GetInputBucket();
            if (bucket == null) return false;

            // Point toys are counted through drilled containers, not only the bucket's direct
            // children.
            var points = bucket.GetChildToysOfTypeAndDrillContainers<PointToy>();
            if (points.Count < 1) return false;

            // The fit type follows the actual's geometry, and its required point count plus one is
            // the threshold: a fit needing 3 points passes only with at least 4 point toys.
            var fit = GeometryFit.MakeProperFitType(geom);
            if (fit == null) return false;

            var requiredPointsForOneFit = fit.GetRequiredPointCount();

            //A single fit has a deterministic solution, so we require one more point than the original fit needs.
            requiredPointsForOneFit++;

            return points.Count >= requiredPointsForOneFit;
        }

        /// <summary>
        /// Returns false with a zero distance when the actual has no geometry; otherwise the result
        /// and signed distance come from projecting onto that geometry with the actual's offset for
        /// the given target offsets.
        /// </summary>
        public bool GetProximityToMeasuredFeature(NVector3 testPt, TargetOffsets offset, out double signedProximity)
        {
            signedProximity = 0;
            var actual = GetActualPhysicalToy();
            var geom = actual?.GetGeometry();
            if (geom == null) return false;

            var plane = GetSingleInputPlaneToy();
            if (plane != null && plane.Valid)
            {
                // A valid single input plane first flattens the test point onto that plane, so
                // proximity is measured within it.
                testPt = plane.BoundedPlaneGeom.ProjectPointToPlane(testPt);
            }
            var offsetDist = actual.GetAppropriateOffset(offset);
            return geom.ProjectPointToPrimitiveAndGetSignedDistance(testPt, offsetDist, out signedProximity);
        }

        /// <summary>
        /// Null when there is no nominal or the nominal is invalid; the computed nominal is not
        /// consulted here.
        /// </summary>
        public double? GetProximityToNominalFeature(TargetToy tgt)
        {
            var nominal = GetNominal();
            if (nominal != null && !nominal.Valid)
            {
                return null;
            }
            else if (nominal == null)
                return null;

            return nominal.GetProximityToFeature(tgt);
        }

        /// <summary>
        /// Falls back to the computed nominal only when no user nominal exists; an invalid user
        /// nominal gives null without trying the computed one.
        /// </summary>
        public Ray GetGuidanceVectorToNominalOrComputedNominal(TargetToy tgt)
        {
            var nominal = GetNominalOrComputedNominal();
            if (nominal == null || !nominal.Valid)
            {
                return null;
            }

            return nominal.GetGuidanceVectorToNominal(tgt);
        }

        #endregion

        #region Construction specific IResiduals

        public double[] GetEResiduals(IResidualsWeights weights)
        {
            return Behavior.GetEResiduals(weights);
        }

        public void TransformResidualContributor(NScalingTransform deltaTransform)
        {
            Behavior.TransformResidualContributor(deltaTransform);
        }

        public Tuple<double[], double[], double> GetLinearAndAngularErrors()
        {
            return Behavior.GetLinearAndAngularErrors();
        }

        #endregion

        #region ICalloutTarget

        /// <summary>
        /// After loading, reconnects the cached output fields to the toys now held in their
        /// cubbies, so GetOrMakeOutputToy reuses them instead of creating new ones.
        /// </summary>
        public void OnGraphDeserialized(BlurSerializer s)
        {
            _fitVgOutput = GetVectorGroup();
            _centerCenterVgOutput = GetVectorGroup(PrescribedChild.ExtractionCenterCenterVectors);
            _axisCenterVgOutput = GetVectorGroup(PrescribedChild.ExtractionCenterAxisVectors);
            _fitCloudOutput = GetColoredCloud();
        }

        public void OnPostGraphDeserialized(BlurSerializer s) { }

        /// <summary>
        /// The same dictionary GetLegacyTolerance searches for the MaxFitError entry.
        /// </summary>
        public GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> CriteriaTolerances => Behavior.CriteriaTolerances;

        public CharacteristicsIdSettings CharacteristicsIdSettings => Behavior.CharacteristicsIdSettings;
        /// <summary>
        /// Reads and writes go straight to the current behavior, so replacing the behavior replaces
        /// these overrides as well.
        /// </summary>
        public Dictionary<CriteriaId, double> CriteriaNominalOverrides
        {
            get => Behavior.CriteriaNominalOverrides;
            set => Behavior.CriteriaNominalOverrides = value;
        }

        public List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfRef)
        {
            return Behavior.GetCriteriaSetInFrame(frameOfRef);
        }

        #endregion

        #region ICriteriaSetContainer and Reporting Frame
        /// <summary>
        /// Null when there is no reporting frame cubby; the direct cast throws if that cubby holds
        /// another kind of toy.
        /// </summary>
        public FrameToy ReportingFrame => (FrameToy)GetPrescribedChild(PrescribedChild.ReportingFrame)?.GetToy();

        /// <summary>
        /// Null removes the reporting frame cubby. Otherwise the frame replaces the current toy
        /// while the cubby keeps holding its children, and the cubby is marked dirty.
        /// </summary>
        public void SetReportingFrameOfReference(FrameToy frameOfRef)
        {
            if (frameOfRef == null)
            {
                RemoveReportingFrameOfReference();
                return;
            }

            var cubby = GetPrescribedChildOrAdd(PrescribedChild.ReportingFrame);
            cubby.ReplaceToy(frameOfRef, toySwapChildrenAction: ToySwapChildrenAction.KeepHoldingChildren);
            cubby.MarkDirty();
        }

        private void RemoveReportingFrameOfReference()
        {
            var cubby = GetPrescribedChild(PrescribedChild.ReportingFrame);
            if(cubby == null)
            {
                return;
            }

            GetBuilding()?.RemoveCubby(cubby);
        }


        #endregion

        #region IToleranceProvider<ISetToleranceDeviation>

        /// <summary>
        /// The explicit ISetHighTolerance implementation below returns this same object.
        /// </summary>
        public ISetToleranceDeviation GetTolerance()
        {
            return _toleranceDeviation;
        }
        ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
        {
            return GetTolerance();
        }

        /// <summary>
        /// Stores the MakeCopy result of the defaults' FeatureFit, then lets the behavior
        /// initialize its criteria tolerance set from the same defaults.
        /// </summary>
        public void SetupTolerances(IDefaultTolerances defaultTolerances)
        {
            _toleranceDeviation = defaultTolerances.FeatureFit.MakeCopy();
            Behavior.InitializeToleranceSet(defaultTolerances);
        }

        #endregion IToleranceProvider

        #region INominalValueProvider

        public double? GetNominalValue() => NominalValueHelper.GetNominalValue(this);

        #endregion INominalValueProvider

        #region IHaveCustomTolerancedCriteriaSet

        /// <summary>
        /// Created empty on first read, so callers never get null and any entries they add are
        /// written by Serialize.
        /// </summary>
        public List<ITolerancedCriteriaDouble> CustomTolerancedCriteriaSet => _customTolerancedCriteriaSet ??= [];

        #endregion IHaveCustomTolerancedCriteriaSet
    }
}
