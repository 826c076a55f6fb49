/*
 * Compares measured data against reference geometry and publishes the result as signed errors,
 * statistics, high and low points and one output toy. The output toy is a vector group, an error
 * cloud or a coloured mesh. Compute clears the cached contributors and points, picks and creates
 * the output, and then runs ComputeWorker. ComputeWorker checks the reference and measurement
 * buckets, harvests points or cloud data, and runs a ProjectionTask onto the reference targets.
 * UpdateOutput then maps each projection through the frame of reference into SignedErrorList,
 * Statistics, the high/low point features and the output toy. _projectionTask and SignedErrorList
 * are the state shared by these steps. Serialize and the deserializing constructor must read and
 * write fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Data;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Geometry;
using Strings = GARSALIA.Data.Metrology.Strings;
using GARSALIA.Fitting;
using GARSALIA.CADAlignment;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Holds three input roles and six output roles; of the vector, cloud and mesh outputs, one
    /// cubby is normally present and is retagged when the output mode changes.
    /// </summary>
    [Blur("ComparisonToy", 4)]
    public class ComparisonToy : MetrologyBuildingToy, IComputable, IMeasurementTarget, IComputeRegionalValuesOutput,
        IDeleteOutlierPoints, IResiduals, IToyWithToleranceDeviation, ISetupTolerances, IHaveColorizedOutputSettings, IDisposable
    {
        /// <summary>
        /// Measurement holds the actual data, CoordinateSystem is read as the reference bucket of
        /// projection targets, and InputReferenceFrame is an optional frame used when only some
        /// axes are compared.
        /// </summary>
        private static readonly List<PrescribedChild> _prescribedInputs = new List<PrescribedChild>
        {
            PrescribedChild.Measurement,
            PrescribedChild.CoordinateSystem,
            PrescribedChild.InputReferenceFrame,
        };

        /// <summary>
        /// TwoPointVectorBucket is the role that carries the coloured MeshToy output; HighPoint and
        /// LowPoint live under the NodeOutput node rather than directly on this toy.
        /// </summary>
        static readonly List<PrescribedChild> _prescribedOutputs = new List<PrescribedChild>
        {
            PrescribedChild.VectorOutput, PrescribedChild.CloudOutput, PrescribedChild.TwoPointVectorBucket, PrescribedChild.NodeOutput,
            PrescribedChild.HighPoint, PrescribedChild.LowPoint
        };

        /// <summary>
        /// Set when the toy is attached to a building; it undoes the working-frame subscription on
        /// detach or Dispose.
        /// </summary>
        Action _removeEventSubscription;

        /// <summary>
        /// Both sets stay null until a computation gets far enough to fill them, and
        /// GatherContributors adds nothing while they are null.
        /// </summary>
        HashSet<INTransform> _nominalContributors = null;
        HashSet<INTransform> _actualContributors = null;
        /// <summary>
        /// Drives the output mode, the compared axes, the projection offsets and the point and
        /// vector limits; the deserializing constructor replaces it with the saved instance.
        /// </summary>
        ComparisonSettings settings = new ComparisonSettings();
        VectorErrorStatistics statistics = new VectorErrorStatistics();

        /// <summary>
        /// Null before the first successful projection or after a failed one; UpdateOutput then
        /// only marks the toy dirty, and GetDeltasForRegion returns an empty list.
        /// </summary>
        ProjectionTask _projectionTask;

        /// <summary>
        /// Filled by HarvestInputs only when there are no input clouds; in the cloud case it stays
        /// null after Compute resets it.
        /// </summary>
        List<PointToy> _points;
        /// <summary>
        /// Maps points that come from geometry features back to their feature, so that projection
        /// results can report the feature as their source.
        /// </summary>
        Dictionary<PointToy, GeometryConstruction> _pointFeatures;

        /// <summary>
        /// Holds one signed error per projection result, in the same order as
        /// _projectionTask.Results, and is negated in place when ReverseErrors is set.
        /// </summary>
        double[] SignedErrorList;

        /// <summary>
        /// These caches let GetOrMakeOutputToy hand back the same toy instance when the output mode
        /// is switched away and back again.
        /// </summary>
        VectorGroupToy _vectorGroupForOutput;
        Cloud _cloudForOutput;
        MeshToy _meshForOutput;



        public ComparisonToy()
            : base()
        {
        }


        /// <summary>
        /// The write order here must match the read order in the deserializing constructor exactly.
        /// The output caches are not written; they are looked up again from the structure after
        /// loading.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.WriteDictionaryObOb(_pointFeatures);
            s.WriteObjects(_points);
            s.Write(IsFrozen);
            s.Write(Dirty);
            s.Write(InvalidComputationReason);
            s.Write(settings);
            s.Write(SignedErrorList);
            s.Write(statistics);
            s.Write(_projectionTask);

            s.WriteObjects(_nominalContributors);
            s.WriteObjects(_actualContributors);
        }

        protected ComparisonToy(BlurSerializer s)
            : base(s)
        {
            // The saved schema value selects which legacy fields are present in the stream, so it
            // must be read before any field.
            var schema = s.GetSavedSchema(typeof (ComparisonToy));
            // The output caches are found through prescribed children, so the lookup is deferred
            // until the whole structure has been deserialized.
            s.OnDeserializationComplete(() =>
            {
                _vectorGroupForOutput = GetVectorGroup();
                _cloudForOutput = GetColoredCloud();
                _meshForOutput = GetColoredMesh();
            });
            _pointFeatures = s.ReadDictionaryObOb<PointToy, GeometryConstruction>();
            _points = s.ReadObjectList<PointToy>();
            // Schemas below 3 stored the inverse flag, so it is negated on load; for example, a
            // saved true loads as IsFrozen false.
            IsFrozen = (schema < 3) ? !s.ReadBool() : s.ReadBool(); //LOCK INVERTED (renamed IfNecessarySetNotDirty)!
            // The extra bool stored by older schemas is read and discarded so that the following
            // fields line up.
            if (schema < 3)
                s.ReadBool(); //AutoUpdate
            Dirty = s.ReadBool();
            InvalidComputationReason = s.ReadString();
            s.OnDeserializationComplete(() =>
            {
                var bld = GetBuilding();
                //Forcibly update outputs for older comparison toys.
                //This is necessary because otherwise we still have output toys that calculated against the old sources B subset.
                //Not forcing an update would cause the member list to have missing values because the new measurement list isn't applied to the output toys.
                //THIS WOULD COMPLETELY INVALIDATE THE STATISTICS WHERE IT IS USED IN THE SERIALIZED DOCUMENT (as the measurement names do not match)
                //This cannot be done immediately after deserialization, because it involves structure observation consensus,
                //and at that point in time the structure is NOT complete!
                if (schema < 1)
                    UpdateOutput(bld);
            });
            // The settings follow InvalidComputationReason in the stream even though two callbacks
            // were registered in between; the callbacks run later and do not consume any data.
            settings = (ComparisonSettings)s.ReadObject();
            SignedErrorList = s.ReadArray<double>();
            // Schemas below 4 held one extra object between SignedErrorList and statistics; it is
            // read and dropped to keep the stream position.
            if (schema < 4)
                s.ReadObject(); //useTwoPointVector
            statistics = (VectorErrorStatistics)s.ReadObject();
            // Schema 2 and later store the projection task. Schema 1 stored a list of
            // ProbeOffsetCompensationBundle in this slot, which is read and dropped. Schema 0 has
            // neither, so _projectionTask stays null and the deferred UpdateOutput call for schema
            // below 1 only marks the toy dirty and requests a sweep.
            if (schema > 1)
                _projectionTask = (ProjectionTask)s.ReadObject();
            else if (schema == 1)
                s.ReadObjectList<ProbeOffsetCompensationBundle>();
            if (schema >= 4)
            {
                // Contributor sets exist only from schema 4 on; for older files they remain null
                // until the next Compute.
                _nominalContributors = s.ReadObjectHashSet<INTransform>();
                _actualContributors = s.ReadObjectHashSet<INTransform>();
            }
        }

        //This class is distinctly different from all other MetrologyToys, other tolerance definition handlers need to watch this!
        public override void OnToyAttachedToBuilding(Building building)
        {
            // The lambda captures this building, so the handler is later removed from the same
            // converter it was added to.
            base.OnToyAttachedToBuilding(building);
            ((MetrologyBuilding)building).Converter.OnWorkingFrameChanged += OnWorkingFrameChanged;
            _removeEventSubscription = () => ((MetrologyBuilding)building).Converter.OnWorkingFrameChanged -= OnWorkingFrameChanged;
        }

        /// <summary>
        /// IsFrozen makes UpdateOutput return without touching any output; Dirty and
        /// InvalidComputationReason are only carried through serialization here.
        /// </summary>
        public bool Dirty { get; set; }
        public string InvalidComputationReason { get; set; }
        public bool IsFrozen { get; set; }

        //This class is distinctly different from all other MetrologyToys, other tolerance definition handlers need to watch this!
        public override void OnToyWillDetachFromBuilding()
        {
            // Clearing the action after invoking it prevents a second removal on a repeated
            // detach.
            _removeEventSubscription?.Invoke();
            _removeEventSubscription = null;
            base.OnToyWillDetachFromBuilding();
        }

        /// <summary>
        /// Adds the contributor set cached for the given context. A null set adds nothing, and an
        /// unknown context throws. Every accepted context returns true.
        /// </summary>
        public override bool GatherContributors(HashSet<INTransform> runningList, PrescribedChildContext context)
        {
            switch (context)
            {
                case PrescribedChildContext.Nominal when (_nominalContributors != null):
                    runningList.UnionWith(_nominalContributors);
                    break;
                case PrescribedChildContext.Actual when (_actualContributors != null):
                    runningList.UnionWith(_actualContributors);
                    break;
                case PrescribedChildContext.Nominal:
                case PrescribedChildContext.Actual:
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }
            return true;
        }

        /// <summary>
        /// The working frame matters only when some axis is disabled and no explicit frame is set,
        /// because the mapping falls back to the working frame in that case. Otherwise the change
        /// is ignored.
        /// </summary>
        private void OnWorkingFrameChanged(FrameToy? oldFrame, FrameToy? __)
        {
            //If we have specified XYZ, we don't particularly care what the frame is somewhere else
            if (Settings.UseX && Settings.UseY && Settings.UseZ)
                return;
            //If we are reported in an explicit frame, we don't particularly care about the working frame changing
            if (GetFrameOfReference() != null)
                return;

            var bld = GetBuilding();
            if (bld == null)
                return;

            // Called outside Compute, so UpdateOutput also marks this toy dirty, requests a sweep
            // and raises OnToyUpdate.
            UpdateOutput(bld);
        }

        /// <summary>
        /// OutputSettings exposes the same settings object through the output-settings interface.
        /// </summary>
        public ComparisonSettings Settings => settings;
        public IOutputSettings OutputSettings => Settings;

        public VectorErrorStatistics Statistics
        {
            get => statistics;
            set => statistics = value;
        }

        /// <summary>
        /// Returns null until errors exist. Source entities are attached only when a vector group
        /// output is present, so cloud or mesh output yields errors without sources.
        /// </summary>
        public ErrorSet GetErrorSet()
        {
            if (SignedErrorList == null)
                return null;

            var errorSet = new ErrorSet(SignedErrorList);

            var vecGroup = GetVectorGroup();
            if (vecGroup != null)
            {
                var sourceEntities = vecGroup.GetSourceEntities();
                errorSet.SetSourceEntities(sourceEntities);
            }

            return errorSet;
        }

        /// <summary>
        /// Takes only the projection results inside the sphere and requests deltas alone, so no
        /// errors or compensated points are computed. When the frame is not identity and an axis is
        /// disabled, the deltas are expressed in the reference frame.
        /// </summary>
        public List<NVector3> GetDeltasForRegion(NVector3 center, double radius)
        {
            if (_projectionTask == null)
                return new List<NVector3>();
            var data = _projectionTask.GetProjectionDataInsideSphere(center, radius);
            var (_, _, deltas) = MapToReferenceFrameZeroThenMapBackToWorld(data, _projectionTask, false, false, true);
            return deltas;
        }

        public (bool X, bool Y, bool Z) GetComponentsInUse() =>
            (Settings.UseX, Settings.UseY, Settings.UseZ);

        /// <summary>
        /// The output mode is chosen automatically unless the user set it: any input cloud selects
        /// Cloud output, and otherwise VectorGroup is used. A computable output toy is spawned as
        /// its own compute batch so that it is computed after this one. A non-null result is an
        /// error message and wipes all outputs.
        /// </summary>
        public string Compute(ComputeInformation computeInfo)
        {
            _nominalContributors = null;
            _actualContributors = null;
            _points = null;
            _pointFeatures = null;
            if (!Settings.DesiredOutputSetByUser)
                Settings.DesiredOutput = GetInputClouds().Any() ? ComparisonSettings.OutputMode.Cloud : ComparisonSettings.OutputMode.VectorGroup;

            var output = CreateAppropriateOutput();
            if (output is not null)
                computeInfo.SpawnedBatches.Add(new ComputeBatch(new HashSet<Thing> { (Toy)output }, this));

            var result = ComputeWorker(computeInfo);
            if (result is not null)
                InvalidateComputation(computeInfo.Building);
            return result;
        }

        /// <summary>
        /// Resets the statistics and errors and clears all three output kinds, but marks only the
        /// output of the current mode invalid. It then invalidates the actual and nominal toys of
        /// both the high and low point features. GetOutputPointFeature creates those features if
        /// they are missing, so they always exist here.
        /// </summary>
        void InvalidateComputation(Building bld)
        {
            Statistics = new VectorErrorStatistics();
            GetVectorGroup()?.Clear();
            GetColoredCloud()?.Clear();
            GetColoredMesh()?.Clear();
            SignedErrorList = null;
            if (Settings.DesiredOutput == ComparisonSettings.OutputMode.Cloud)
            {
                var cloud = GetColoredCloud();
                if (cloud != null)
                    cloud.Valid = false;
            }
            else if (Settings.DesiredOutput == ComparisonSettings.OutputMode.Mesh)
            {
                var mesh = GetColoredMesh();
                if (mesh != null)
                    mesh.Valid = false;
            }
            else if (Settings.DesiredOutput == ComparisonSettings.OutputMode.VectorGroup)
            {
                var vectorGroup = GetVectorGroup();
                if (vectorGroup != null)
                    vectorGroup.Valid = false;
            }

            {
                // A ToyCleaned notification is queued for each nominal so that the building
                // refreshes whatever depends on it.
                var high = GetOutputPointFeature(PrescribedChild.HighPoint);
                var highToy = high.GetActualPhysicalToy();
                highToy.Valid = false;
                var nominal = high.GetNominal();
                nominal.Valid = false;
                bld.AddNotificationToQueue(new ToyCleaned(nominal));
            }

            {
                var low = GetOutputPointFeature(PrescribedChild.LowPoint);
                var lowToy = low.GetActualPhysicalToy();
                lowToy.Valid = false;
                var nominal = low.GetNominal();
                nominal.Valid = false;
                bld.AddNotificationToQueue(new ToyCleaned(nominal));
            }


        }

        /// <summary>
        /// Passing null removes an existing frame cubby. A non-null frame is placed in the cubby,
        /// creating it on demand, and the cubby is marked dirty for recomputation.
        /// </summary>
        public void SetFrameOfReference(FrameToy newFrameOfRef)
        {
            var existing = GetPrescribedChild(PrescribedChild.InputReferenceFrame);
            var bld = GetBuilding();

            if (existing != null && newFrameOfRef == null)
            {
                bld?.RemoveCubby(existing);
            }
            else if (newFrameOfRef != null)
            {
                existing ??= GetPrescribedChildOrAdd(PrescribedChild.InputReferenceFrame);
                existing.ReplaceToy(newFrameOfRef, true, ToySwapChildrenAction.HolderConnectionOnlyFirstChild);
                bld?.ComputeEngine.MarkDirty(existing, false);
            }
        }

        public FrameToy GetFrameOfReference()
        {
            return (FrameToy)GetPrescribedChildsToy(PrescribedChild.InputReferenceFrame);
        }

        public IReadOnlyList<PrescribedChild> GetPrescribedInputs() => _prescribedInputs;
        public IReadOnlyList<PrescribedChild> GetPrescribedOutputs() => _prescribedOutputs;
        public HashSet<Toy> GetOutputs() => this.DefaultComputedDependents();
        public HashSet<Toy> GetInputs() => this.DefaultInputs();

        /// <summary>
        /// Checks run in a fixed order: reference targets exist and are valid, output settings fit
        /// the targets, and then inputs are harvested. Each failure returns a user-facing message
        /// before any projection is done.
        /// </summary>
        string ComputeWorker(ComputeInformation computeInfo)
        {
            InputBucket refBucket = GetReferenceBucket();
            // All physical toys are used for the validity and contributor checks, but only those
            // that implement IProjectionTarget are projected onto.
            var projTargets = refBucket.GetChildToysOfTypeAndDrillContainers<PhysicalToy>();
            var projTargetsList = projTargets.OfType<IProjectionTarget>().ToList();
            if (projTargetsList.Count < 1)
                return Strings.Nothing_to_project_to;
            if (refBucket.AreAnyPhysicalInputsInvalid(projTargets))
                return Strings.Reference_input_invalid;

            var outputValidError = ValidateOutputSettings(projTargetsList);
            if (outputValidError != null)
                return outputValidError;

            var harvestTest = HarvestInputs(out var cloudData);
            if (harvestTest != null)
                return harvestTest;

            // The nominal contributors are filled only after every validation has passed; on an
            // early return they stay null, as Compute left them.
            _nominalContributors = new HashSet<INTransform>();
            foreach (var ptBucket in projTargets) //ref bucket, i.e. the nominal parent thing for this computed thing
                _nominalContributors.UnionWith(ptBucket.GetContributors());


            // Passing 0 as the outlier tolerance turns outlier rejection off in the projection.
            var projectionSettings = new ProjectionSettings(Settings.SurfaceOffset, Settings.RejectOutliers ? Settings.OutlierRejectionTolerance : 0);
            _projectionTask = new ProjectionTask(projTargetsList, projectionSettings, null);
            // HarvestInputs leaves either _points or cloudData null, so the projection works on
            // exactly one kind of input.
            if (!_projectionTask.DoProjection(null, null, _points, null, cloudData, computeInfo.CancellationToken))
            {
                _projectionTask = null;
                return Strings.Point_Projection_Failed;
            }
            // Throws OperationCanceledException if cancellation was requested during the
            // projection, before any results are used.
            computeInfo.CancellationToken.ThrowIfCancellationRequested();

            var results = _projectionTask.Results;
            // Source references are resolved only when some points came from geometry features.
            if (_pointFeatures.HasElements())
            {
                var nominalsChanged = new HashSet<Thing>();

                //Threaded set of the references; this is expensive so do it threaded!
                Parallel.For(0, results.Count, i =>
                {
                    ProjectionData data = results[i];
                    data.ProjectionSourceData = GetSourceEntityFromPointToy(_pointFeatures, (PointToy)data.ProjectionSourcePoint);
                    ProjectionData.SetSourceReferencesThreaded(data, nominalsChanged);
                    results[i] = data;
                });

                // Nominals whose references changed are recomputed in a follow-up batch spawned
                // after this toy.
                if (nominalsChanged.Any())
                    computeInfo.SpawnedBatches.Add(new ComputeBatch(nominalsChanged, this));
            }

            // Edge projections are removed after source references are set and before errors are
            // derived, so they affect neither the statistics nor the outputs.
            if (Settings.IgnoreEdgeProjections)
                _projectionTask.RemoveEdgeProjections();

            // Passing true keeps UpdateOutput from marking this toy dirty again while it is being
            // computed.
            return UpdateOutput(computeInfo.Building, true, cancelToken: computeInfo.CancellationToken);
        }

        /// <summary>
        /// Clouds take precedence: if any input cloud exists, point inputs are ignored. The cloud
        /// subset is capped at MaxPointCount across all clouds. Without clouds, points and
        /// feature-derived points are extracted in order. _actualContributors is rebuilt on every
        /// call.
        /// </summary>
        string HarvestInputs(out CloudDataset cloudData)
        {
            cloudData = null;

            InputBucket inputBucket = GetInputBucket();
            var inputClouds = inputBucket.GetSpecificChildToysAndDrillContainersOrdered<Cloud>();
            _actualContributors = new HashSet<INTransform>();
            if (inputClouds.Any())
            {
                // The entitlement check applies only to the cloud path; point inputs never hit it.
                if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
                    return Strings.License_does_not_include_cloud_operations;

                cloudData = Cloud.GetSubsetFromMultipleCloudsInWorld(inputClouds, Settings.MaxPointCount, true, false, true);
                foreach (var cloud in inputClouds)
                    _actualContributors.UnionWith(cloud.GetContributors());
            }
            else
            {
                var allInputs = inputBucket.GetChildToysAndDrillContainersOrdered();
                if (inputBucket.AreAnyPhysicalInputsInvalid(allInputs.OfType<PhysicalToy>()))
                    return Strings.Invalid_inputs;

                _points = DataExtractionHelpers.ExtractPointsOrReduciblePointsOrdered(allInputs);
                _pointFeatures = DataExtractionHelpers.ExtractPointFeatures(allInputs);

                // Only valid feature points are appended, after the plain points, so the results
                // keep that order.
                if (_pointFeatures.Any())
                    _points.AddRange(_pointFeatures.Keys.Where(p => p.Valid));

                foreach (var pt in _points)
                    _actualContributors.UnionWith(pt.GetContributors());

                _points.GetLimitedSubset(Settings.MaxPointCount);
                cloudData = null;
            }
            return null;
        }

        /// <summary>
        /// Mesh output needs at least one CAD or mesh target. When any axis is disabled, an
        /// explicit frame must be valid; with no frame set, the check passes and the working frame
        /// is used later.
        /// </summary>
        string ValidateOutputSettings(ICollection<IProjectionTarget> projTargets)
        {
            //Validate Mesh comparison
            if (Settings.DesiredOutput == ComparisonSettings.OutputMode.Mesh)
            {
                IEnumerable<CADToy> cads = projTargets.OfType<CADToy>();
                IEnumerable<MeshToy> meshes = projTargets.OfType<MeshToy>();

                if (!cads.Any() && !meshes.Any())
                    return Strings.Requires_CAD_or_mesh;
            }

            //Validate frame of reference
            if (!Settings.UseX || !Settings.UseY || !Settings.UseZ)
            {
                var referenceFrame = GetFrameOfReference();
                //If we have a working frame, use that as given, not the root frame
                if (referenceFrame != null && !referenceFrame.Valid)
                    return Strings.Invalid_frame_definition;
            }

            return null;
        }

        /// <summary>
        /// Returns null or a validation message. Returns early with no change when frozen, or when
        /// no projection exists, in which case it only schedules a recompute.
        /// </summary>
        public string UpdateOutput(Building bld, bool calledFromComputeMethod = false, CancellationToken cancelToken = default)
        {
            ComputeEngine computer = bld.ComputeEngine;

            //If we have a LOCK, do not update the output.
            if (IsFrozen)
                return null;

            //If we don't have a projection, then mark for later and requesting computation.  
            //If we are calling as a result of a compute method, then this does nothing significant, but allows us to call it from anywhere.
            if (_projectionTask == null)
            {
                computer.MarkDirty(this, false);
                computer.RequestSweep(cancelToken);
                return null;
            }

            List<NVector3> deltas = null;
            // Compensated probe points are requested only in VectorGroup mode, which is the only
            // branch below that reads deltas.
            var mapResults = Settings.DesiredOutput == ComparisonSettings.OutputMode.VectorGroup
                ? MapToReferenceFrameZeroThenMapBackToWorld(_projectionTask.Results, _projectionTask, true, true, false)
                : MapToReferenceFrameZeroThenMapBackToWorld(_projectionTask.Results, _projectionTask, true);
            SignedErrorList = mapResults.Errors;
            deltas = mapResults.ModifiedProbeSurfacePoints;

            // Negation happens before the statistics, the high/low points and the outputs are
            // built, so all of them see the reversed sign.
            if (Settings.ReverseErrors)
                Parallel.For(0, SignedErrorList.Length, (i) => SignedErrorList[i] *= -1);

            {
                var statTest = new VectorErrorStatistics(SignedErrorList);
                Statistics = statTest;
            }


            // High and low points are found from the full error list, before any output subset is
            // taken.
            ComputeOutputPoints(bld);

            // Makes sure the output cubby matches the current mode; this may retag an existing
            // cubby after a change of settings.
            CreateAppropriateOutput();
            var projTargets = GetReferenceBucket().GetChildToysOfTypeAndDrillContainers<IProjectionTarget>();
            if (Settings.DesiredOutput == ComparisonSettings.OutputMode.VectorGroup)
            {
                var vecGroup = GetVectorGroup();
                var results = new List<ProjectionData>(_projectionTask.Results);
                // Results, deltas and errors start with one entry per projection result and are
                // cut with the same limit, so item i is built from matching entries.
                results.GetLimitedSubset(Settings.MaxVectorCount);
                deltas.GetLimitedSubset(Settings.MaxVectorCount);
                var errorSubset = new List<double>(SignedErrorList);
                errorSubset.GetLimitedSubset(Settings.MaxVectorCount);
                List<VectorGroupItem> resultList = new List<VectorGroupItem>(results.Count);

                for (int i = 0; i < results.Count; i++)
                {
                    VectorGroupItem newMember = new VectorGroupItem();

                    ProjectionData datum = results[i];
                    PointToy sourceEntity = datum.ProjectionSourcePoint as PointToy;
                    newMember.SourceEntity = datum.ProjectionSourceData;

                    // With ReverseErrors set, the projected point and the compensated point swap
                    // places as the two ends of the vector.
                    if (Settings.ReverseErrors)
                        newMember.Set(deltas[i], results[i].ProjectedPoint, errorSubset[i]);
                    else
                        newMember.Set(results[i].ProjectedPoint, deltas[i], errorSubset[i]);


                    resultList.Add(newMember);
                }
                vecGroup.SetVectors(resultList);
                vecGroup.Valid = true;
            }
            else if (Settings.DesiredOutput == ComparisonSettings.OutputMode.Cloud)
            {
                // Colours the error cloud with one signed error per projection result, using the
                // desired projection mode.
                Cloud.FillColoredCloudWithErrors(GetColoredCloud(), _projectionTask.Results, SignedErrorList, Settings.DesiredProjectionMode);
            }
            else if (Settings.DesiredOutput == ComparisonSettings.OutputMode.Mesh)
            {
                // The reference mesh comes from CAD targets, tessellated with MeshMaxEdgeLength,
                // and falls back to mesh targets only when there is no CAD. Several targets are
                // appended into one mesh.
                var mesh = GetColoredMesh();
                var cads = projTargets.OfType<CADToy>().ToList();
                var meshes = projTargets.OfType<MeshToy>().ToList();

                // Get reference mesh: Either from comparison CAD model 
                NMesh referenceMesh = null;
                if (cads.Count > 0)
                {
                    referenceMesh = new NMesh();
                    foreach (var cad in cads)
                    {
                        var refMeshWasReparied = false;
                        var refMesh = ProviderStubHub.MeshingOperations.MakeMeshFromCAD(cad.Model, GetBuildingUnits(), Settings.MeshMaxEdgeLength, out refMeshWasReparied, cancelToken);
                        referenceMesh.Append(refMesh);
                    }
                }
                else if (meshes.Count > 0)
                {
                    referenceMesh = new NMesh();
                    foreach (var RefMesh in meshes)
                        referenceMesh.Append(RefMesh.GetMeshDataInWorld(true));

                }
                if (referenceMesh != null)
                {
                    mesh.SetMeshDataInWorld(new NValueMesh(referenceMesh));
                    mesh.Valid = true;
                    if (cads.HasElements())
                        mesh.WasExtractedFromCad = true;
                }

                //run comparison
                if (mesh.Valid)
                {
                    var pointsToCompare = _projectionTask.Results.Select(pd => pd.ProjectedPoint).ToList();
                    mesh.EnterReadLock();
                    GARSALIA.Meshing.CreateMeshResult comparisonResult;
                    try
                    {
                        var referenceMeshForComparison = (NValueMesh)mesh.GetMeshDataInWorld(true);
                        comparisonResult = ProviderStubHub.MeshingOperations.ComparePointsAndMeshMakeColorMesh(referenceMeshForComparison, pointsToCompare, cancelToken, SignedErrorList);
                    }
                    finally
                    {
                        mesh.ExitReadLock();
                    }
                    if (!comparisonResult.Successful)
                        mesh.Valid = false;
                    else
                        mesh.SetMeshDataInWorld(comparisonResult.MeshResult);
                }
            }

            //Do validation with the projection targets for our output
            //We might have broken the output at this point
            var outputValidError = ValidateOutputSettings(projTargets);
            if (outputValidError != null)
            {
                InvalidateComputation(bld);
                //Make us dirty again since the computation has disappeared
                bld.ComputeEngine.MarkDirty(this, false);
            }

            // Outside Compute the engine has not scheduled this toy, so it is marked dirty, a
            // sweep is requested and listeners are told of the update.
            if (!calledFromComputeMethod)
            {
                bld.ComputeEngine.MarkDirty(this);
                bld.ComputeEngine.RequestSweep(cancelToken);
                bld.OnToyUpdate(this);
            }
            return outputValidError;
        }

        (double[] Errors, List<NVector3> ModifiedProbeSurfacePoints, List<NVector3> Deltas) MapToReferenceFrameZeroThenMapBackToWorld(IList<ProjectionData> toMap, ProjectionTask projTask, bool getErrors,
            bool getModifiedProbeSurfacePoints = false, bool getDeltas = false)
        {

            // Each requested list holds one slot per projection, and lists that were not requested
            // are returned as null. Work is split into three cases: all axes on, a frame equal to
            // the identity, and a general frame.
            double[] signedErrors = getErrors ? new double[toMap.Count] : null;
            List<NVector3> modifiedProbeSurfacePoints = getModifiedProbeSurfacePoints ? ListExtensions.CreateListWithSize<NVector3>(toMap.Count) : null;
            List<NVector3> deltas = getDeltas ?ListExtensions.CreateListWithSize<NVector3>(toMap.Count) : null;
            // With every axis on, no frame is involved. The error is DistanceFromSource when the
            // axis is undefined or the mode is Total, and the axis value otherwise. The Total
            // delta is the projected point minus the original point.
            if (Settings.UseX && Settings.UseY && Settings.UseZ)
            {
                Parallel.For(0, toMap.Count, (i) =>
                {
                    var pd = toMap[i];
                    if (getErrors)
                        signedErrors[i] = projTask.Axis == ProjectionData.ProjectionDirection.Undefined || Settings.DesiredProjectionMode == ProjectionOutput.ProjectionModeOutputType.Total
                            ? pd.DistanceFromSource
                            : pd.GetAxisValue(projTask, Settings.DesiredProjectionMode);
                    if (getModifiedProbeSurfacePoints)
                        modifiedProbeSurfacePoints[i] = projTask.GetCompensatedPoint(pd);
                    if (getDeltas)
                        deltas[i] = Settings.DesiredProjectionMode == ProjectionOutput.ProjectionModeOutputType.Total
                            ? pd.ProjectedPoint - pd.PointToProject
                            : pd.GetDeltaVectorInCartesianSpaceButProjectedToAxisIfNecessary(projTask, Settings.DesiredProjectionMode);
                });
                return (signedErrors, modifiedProbeSurfacePoints, deltas);
            }

            // An explicit reference frame wins; otherwise the building's current working frame is
            // used.
            NTransform referenceToWorld = GetFrameOfReference()?.Transform ?? GetMetrologyBuilding().Converter.WorkingFrame;
            // With the identity frame the delta is used as is, once disabled components are
            // zeroed. Example: a delta of (0.3, 0.4, -1.2) with UseX off becomes (0, 0.4, -1.2),
            // whose magnitude is about 1.265, and the negative z gives an error of about -1.265.
            if (referenceToWorld.IsIdentity())
            {
                Parallel.For(0, toMap.Count, (i) =>
                {
                    ProjectionData pd = toMap[i];
                    NVector3 delta = Settings.DesiredProjectionMode == ProjectionOutput.ProjectionModeOutputType.Total
                        ? pd.ProjectedPoint - pd.PointToProject
                        : pd.GetDeltaVectorInCartesianSpaceButProjectedToAxisIfNecessary(projTask, Settings.DesiredProjectionMode);
                    ZeroOutComponents(ref delta);

                    if (getDeltas)
                        deltas[i] = delta;
                    if (getErrors)
                        signedErrors[i] = delta.MagnitudeXYZ() * Math.Sign(delta.z);
                    if (getModifiedProbeSurfacePoints)
                        modifiedProbeSurfacePoints[i] = pd.PointToProject + delta;
                });
                return (signedErrors, modifiedProbeSurfacePoints, deltas);
            }

            //Invert the transform for output (delta vector)
            //We are creating the frame of reference to comparison frame, but we have the projected basis in the comparison frame,
            //and we will need to run it back _through_ the frame of reference for our output units/scale/whatnot!
            var worldToReference = referenceToWorld.MakeCopy();
            worldToReference.Invert();

            Parallel.For(0, toMap.Count, (i) =>
            {
                ProjectionData pd = toMap[i];
                //We need to compute the delta from the point _projected_ not the _initial_ point!
                //Because the projection might have offset the point and yet we actually are interested in the movement needed along the surface normal
                //In order to get from our target surface to the normal

                NVector3 delta = Settings.DesiredProjectionMode == ProjectionOutput.ProjectionModeOutputType.Total
                        ? pd.ProjectedPoint - pd.PointToProject
                        : (pd.GetDeltaVectorInCartesianSpaceButProjectedToAxisIfNecessary(projTask, Settings.DesiredProjectionMode));
                // Disabled components are zeroed in world axes before the delta is rotated into
                // the reference frame.
                ZeroOutComponents(ref delta);
                NVector delta2 = delta; //This form is required to do the matrix multiplication
                worldToReference.TransformVector(ref delta2);
                delta = delta2;

                if (getDeltas)
                    deltas[i] = delta;

                // The error takes its sign from the z component in the reference frame, not in
                // world space.
                if (getErrors)
                {
                    var refErrorMag = delta.MagnitudeXYZ();
                    //If refError were zero, the if above would have exited early
                    //This is the case where we have tons of rounding error when transforming between frames
                    //so that we have a non-zero result where zero would be expected
                    if (refErrorMag == 0)
                        signedErrors[i] = 0;
                    else
                        signedErrors[i] = refErrorMag * Math.Sign(delta.z);
                }

                // The compensated point round-trips the probe point through the reference frame.
                // It zeroes the delta again in reference axes, converts it back to world and adds
                // it to the point.
                if (getModifiedProbeSurfacePoints)
                {
                    //This is NOT the same as taking the projected point and the delta!
                    //(to do so would be to work in the wrong frame!
                    NVector3 ptToProjInRefFrame = pd.PointToProject;
                    worldToReference.TransformPointRobust(ref ptToProjInRefFrame);
                    referenceToWorld.TransformPointRobust(ref ptToProjInRefFrame);
                    ZeroOutComponents(ref delta);
                    NVector delta3 = delta;
                    referenceToWorld.TransformVector(ref delta3);
                    delta = delta3;
                    modifiedProbeSurfacePoints[i] = ptToProjInRefFrame + delta;
                }

            });
            return (signedErrors, modifiedProbeSurfacePoints, deltas);
        }

        /// <summary>
        /// Builds a new vector rather than editing fields; for example, (1, 2, 3) with UseY off
        /// becomes (1, 0, 3).
        /// </summary>
        private void ZeroOutComponents(ref NVector3 vec)
        {
            double x = vec.x;
            double y = vec.y;
            double z = vec.z;
            if (!Settings.UseX)
                x = 0;
            if (!Settings.UseY)
                y = 0;
            if (!Settings.UseZ)
                z = 0;
            vec = new NVector3(x, y, z);
        }

        /// <summary>
        /// Returns the feature that produced the point when one is mapped, otherwise the point
        /// itself, and null when either argument is null.
        /// </summary>
        private static object GetSourceEntityFromPointToy(IReadOnlyDictionary<PointToy, GeometryConstruction> ptsToFeatDict, PointToy ptToy)
        {
            if (ptsToFeatDict == null || ptToy == null) return null;
            return ptsToFeatDict.TryGetValue(ptToy, out var feat) ? feat : ptToy;
        }

        /// <summary>
        /// The frame role gets an empty cubby, which SetFrameOfReference fills later. Output roles
        /// reuse the cached toys, and the point node is created for the high and low features.
        /// </summary>
        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            return pc switch
            {
                PrescribedChild.Measurement or PrescribedChild.Reference => AddPrescribedChild(new InputBucket(), pc),
                PrescribedChild.InputReferenceFrame => AddEmptyPrescribedCubby(pc),
                PrescribedChild.VectorOutput or PrescribedChild.TwoPointVectorBucket or PrescribedChild.CloudOutput => AddPrescribedChild(GetOrMakeOutputToy(pc), pc),
                PrescribedChild.NodeOutput => AddPrescribedChild(new Node(true), pc),
                _ => base.MakePrescribedChild(pc)
            };
        }

        /// <summary>
        /// The output names embed this toy's Name in the same patterns that UpdateOutputNames
        /// applies after a rename.
        /// </summary>
        public override string GetDefaultNameForPrescribedChild(PrescribedChild pc)
        {
            return pc switch
            {
                PrescribedChild.Measurement => Strings.Actuals,
                PrescribedChild.NodeOutput => Strings.Points,
                PrescribedChild.VectorOutput => $"{Strings.Vector_Group} ({Name})",
                PrescribedChild.CloudOutput => $"{Strings.Error_Cloud} ({Name})",
                PrescribedChild.TwoPointVectorBucket => $"{Strings.Error_Mesh} ({Name})",
                _ => base.GetDefaultNameForPrescribedChild(pc)
            };
        }

        /// <summary>
        /// A cached toy is created once and reused, but it is marked invalid each time it is handed
        /// out until UpdateOutput fills it. Roles other than the three outputs return null.
        /// </summary>
        MetrologyBuildingToy GetOrMakeOutputToy(PrescribedChild type)
        {
            switch (type)
            {
                case PrescribedChild.VectorOutput:
                    _vectorGroupForOutput ??= new VectorGroupToy(type);
                    _vectorGroupForOutput.Valid = false;
                    return _vectorGroupForOutput;
                case PrescribedChild.TwoPointVectorBucket:
                    _meshForOutput ??= new MeshToy();
                    _meshForOutput.Valid = false;
                    return _meshForOutput;
                case PrescribedChild.CloudOutput:
                    _cloudForOutput ??= new Cloud(string.Empty,global::CloudType.Error);
                    _cloudForOutput.Valid = false;
                    return _cloudForOutput;
            }
            return null;
        }

        public Node GetPointsBucketOrAdd()
        {
            return GetPrescribedChildsToyOrAdd(PrescribedChild.NodeOutput) as Node;
        }

        /// <summary>
        /// Creates the point node and the requested feature on first use, so callers always receive
        /// a feature.
        /// </summary>
        public GeometryConstruction GetOutputPointFeature(PrescribedChild highOrLowPoint)
        {
            var prescribed = GetPointsBucketOrAdd();
            var holder = prescribed.GetPrescribedChild(highOrLowPoint);
            if (holder != null)
                return (GeometryConstruction)holder.GetToy();

            return MakeOutputPointFeature(highOrLowPoint, prescribed);
        }

        /// <summary>
        /// The feature is a single-point construction owned by this toy and placed in a cubby
        /// tagged with the requested role. Any role other than HighPoint or LowPoint throws.
        /// </summary>
        GeometryConstruction MakeOutputPointFeature(PrescribedChild prescribedChild, Thing parentNode)
        {
            var name = prescribedChild switch
            {
                PrescribedChild.HighPoint => Strings.High_Point,
                PrescribedChild.LowPoint => Strings.Low_Point,
                _ => throw new InvalidOperationException()
            };
            var hpFeat = new GeometryConstruction(new PointBehavior())
            {
                Name = name, MyComputable = this,
                TypedBehavior = { LastConstructionMethod = ConstructionMethod.SinglePoint },
                Behavior = { DesiredConstructionMethod = ConstructionMethod.SinglePoint }
            };
            var holderHigh = new Cubby(hpFeat, prescribedChild);
            parentNode.AddChild(holderHigh, true, true);
            hpFeat.MakeRequiredChildren();
            var old = hpFeat.GetPrescribedChild(PrescribedChild.Nominal);
            //Remove old nominal from the structure; otherwise consensus may fail and we will lose our outputs
            hpFeat.RemoveChild(old, true);
            // The new nominal starts invalid and belongs to this toy; UpdateFeature sets its point
            // and normal.
            var hpToy = new PointToy();
            hpToy.MyComputable = this;
            hpToy.Valid = false;
            hpFeat.SetNominal(hpToy);
            return hpFeat;
        }

        /// <summary>
        /// A single linear scan finds the first index of the largest and the smallest error, since
        /// ties do not replace. NaN entries never win a comparison. Example: errors [0.2, -0.5,
        /// 0.7, -0.5] give high index 2 and low index 1. An empty list leaves both indices at -1.
        /// </summary>
        void ComputeOutputPoints(Building bld)
        {
            int indexForHighest = -1;
            int indexForLowest = -1;
            double highestMax = double.MinValue;
            double lowestMax = double.MaxValue;
            for (int i = 0; i < SignedErrorList.Length; i++)
            {
                var err = SignedErrorList[i];
                if (err > highestMax)
                {
                    highestMax = err;
                    indexForHighest = i;
                }

                if (err < lowestMax)
                {
                    lowestMax = err;
                    indexForLowest = i;
                }
            }

            UpdateFeature(bld, indexForHighest, GetOutputPointFeature(PrescribedChild.HighPoint));
            UpdateFeature(bld, indexForLowest, GetOutputPointFeature(PrescribedChild.LowPoint));
        }

        /// <summary>
        /// A valid index puts the probe point, with its planar and radial offsets, on the actual
        /// toy, and the projected point and normal on the nominal. An index of -1 marks both
        /// invalid with an insufficient-data reason. A notification is queued in both cases.
        /// </summary>
        void UpdateFeature(Building bld, int idx, GeometryConstruction feature)
        {
            var featureToy = (PointToy)feature.GetActualPhysicalToy();
            var nominalToy = (PointToy)feature.GetNominal();

            if (idx >= 0)
            {
                feature.InvalidComputationReason = null;
                var res = _projectionTask.Results[idx];
                NVector3 probePt = res.PointToProject;
                double planarOffset = _projectionTask.GetPlanarOffset(res),
                    radialOffset = _projectionTask.GetRadialOffset(res);
                featureToy.Point = probePt;
                featureToy.SetTargetOffsets(new TargetOffsets(planarOffset, radialOffset));
                featureToy.Valid = true;
                nominalToy.Point = res.ProjectedPoint;
                nominalToy.Normal = res.Normal;
                nominalToy.Valid = true;
                //Need to notify the building to update the angles.
                bld.AddNotificationToQueue(new ToyCleaned(nominalToy));
            }
            else
            {
                feature.InvalidComputationReason = Strings.Insufficient_Data;
                featureToy.Valid = false;
                nominalToy.Valid = false;
                //Need to notify the building to update the angles.
                bld.AddNotificationToQueue(new ToyCleaned(nominalToy));
            }
        }

        /// <summary>
        /// The reference and measurement buckets are created before the high/low features and the
        /// output for the current mode.
        /// </summary>
        public override void MakeRequiredChildren()
        {
            MakePrescribedChild(PrescribedChild.CoordinateSystem);
            MakePrescribedChild(PrescribedChild.Measurement);
            GetOutputPointFeature(PrescribedChild.HighPoint);
            GetOutputPointFeature(PrescribedChild.LowPoint);
            CreateAppropriateOutput();
        }

        public InputBucket GetInputBucket()
        {
            return (InputBucket)GetPrescribedChildsToy(PrescribedChild.Measurement);
        }

        public InputBucket GetReferenceBucket()
        {
            return (InputBucket)GetPrescribedChildsToy(PrescribedChild.CoordinateSystem);
        }

        /// <summary>
        /// Returns whichever output cubby exists, searched in vector, cloud, mesh order, or null.
        /// </summary>
        public MetrologyBuildingToy GetOutputToy()
        {
            return (MetrologyBuildingToy)GetOutputCubby()?.Data;
        }

        public void UpdateOutputNames()
        {
            if (GetVectorGroup() != null)
                GetVectorGroup().Name = $"{Strings.Vector_Group} ({Name})"; ;
            if (GetColoredCloud() != null)
                GetColoredCloud().Name = $"{Strings.Error_Cloud} ({Name})";
            if (GetColoredMesh() != null)
                GetColoredMesh().Name = $"{Strings.Error_Mesh} ({Name})";
        }

        private Cubby GetOutputCubby()
        {
            var ret = GetPrescribedChild(PrescribedChild.VectorOutput);
            ret ??= GetPrescribedChild(PrescribedChild.CloudOutput);
            ret ??= GetPrescribedChild(PrescribedChild.TwoPointVectorBucket);
            return ret;
        }

        /// <summary>
        /// Retagging the existing cubby and swapping its toy keeps the holders that point at the
        /// output. A role with no output toy leaves the cubby unchanged.
        /// </summary>
        private void SwapOutputToy(Cubby outputHolder, PrescribedChild outputType)
        {
            if (outputHolder.ChildTag == outputType)
                return; //nothing to do: we are already the correct type

            var newOutputToy = GetOrMakeOutputToy(outputType);
            if (newOutputToy != null)
            {
                newOutputToy.Name = GetDefaultNameForPrescribedChild(outputType);
                ((ICanBeComputableOutput)newOutputToy).MyComputable = this;
                outputHolder.ChildTag = outputType;
                outputHolder.ReplaceToyKeepingExistingHolders(newOutputToy);
            }
        }

        public void OnOutputSettingsChanged(Building building, PrescribedChild role = PrescribedChild.VectorOutput)
        {
            //Nothing to do
        }

        /// <summary>
        /// The role is ignored; the current output is returned as colourisable, or null when there
        /// is none.
        /// </summary>
        public IHaveColorizableData? GetColorizableOutput(PrescribedChild role)
        {
            var root = GetOutputToy();
            return (root as VectorGroupToy) ?? (IHaveColorizableData)(root as Cloud) ??
                   root as MeshToy;
        }

        public List<PrescribedChild> ColorizedOutputTypes
            => new List<PrescribedChild>() { PrescribedChild.Generic };

        public VectorGroupToy GetVectorGroup(PrescribedChild vectorType = PrescribedChild.VectorOutput)
        {
            return (VectorGroupToy?)GetPrescribedChildsToy(vectorType);
        }

        /// <summary>
        /// With no output cubby, one is added for the role and its toy is returned if computable.
        /// Otherwise the cubby is swapped to the role, and the new toy is returned only when the
        /// old toy was not IComputable. Compute spawns a batch for whatever comes back.
        /// </summary>
        IComputable GetOrAddSpecificOutput(PrescribedChild outputType)
        {
            var output = GetOutputCubby();
            if (output == null)
            {
                output = GetPrescribedChildOrAdd(outputType);
                return output.GetToy() as IComputable;
            }

            var oldToy = output.GetToy();
            SwapOutputToy(output, outputType);
            //We need to call replace toy.
            var newToy = output.GetToy();
            return oldToy is IComputable ? null : newToy as IComputable;
        }

        /// <summary>
        /// Deletes the vector group through the building so that deletions triggered by it also
        /// run; the default branch of CreateAppropriateOutput calls it.
        /// </summary>
        void DeleteVectorGroup()
        {
            var vecGroup = GetVectorGroup();
            if (vecGroup == null)
                return;
            var bld = GetMetrologyBuilding();
            bld?.PerformDeletionOfOutputsAndTriggeredDeletions(vecGroup.Yield());
        }

        public Cloud GetColoredCloud()
        {
            return (Cloud?)GetPrescribedChildsToy(PrescribedChild.CloudOutput);
        }

        void DeleteColoredCloud()
        {
            var cloud = GetColoredCloud();
            if (cloud == null)
                return;
            var bld = GetMetrologyBuilding();
            bld?.PerformDeletionOfOutputsAndTriggeredDeletions(cloud.Yield());
        }

        public MeshToy GetColoredMesh()
        {
            return GetPrescribedChildsToy(PrescribedChild.TwoPointVectorBucket) as MeshToy;
        }

        void DeleteColoredMesh()
        {
            var mesh = GetColoredMesh();
            if (mesh == null)
                return;
            var bld = GetMetrologyBuilding();
            bld?.PerformDeletionOfOutputsAndTriggeredDeletions(mesh.Yield());
        }

        /// <summary>
        /// Maps each output mode to its prescribed role. Any other mode deletes the vector group,
        /// error cloud and coloured mesh and returns null.
        /// </summary>
        IComputable CreateAppropriateOutput()
        {
            switch (Settings.DesiredOutput)
            {
                case ComparisonSettings.OutputMode.VectorGroup:
                    return GetOrAddSpecificOutput(PrescribedChild.VectorOutput);

                case ComparisonSettings.OutputMode.Cloud:
                    return GetOrAddSpecificOutput(PrescribedChild.CloudOutput);

                case ComparisonSettings.OutputMode.Mesh:
                    return GetOrAddSpecificOutput(PrescribedChild.TwoPointVectorBucket);

                default:
                    DeleteVectorGroup();
                    DeleteColoredCloud();
                    DeleteColoredMesh();
                    return null;
            }
        }

        /// <summary>
        /// The weights are not applied, and the stored array itself is returned rather than a copy.
        /// </summary>
        public double[] GetEResiduals(IResidualsWeights weights)
        {
            if (SignedErrorList == null)
                return null;
            return SignedErrorList;
        }

        /// <summary>
        /// Re-harvests the inputs and applies the transform to the harvested point toys or to the
        /// cloud dataset. It then re-projects with the existing task and recomputes only
        /// SignedErrorList; the statistics and outputs are left as they were.
        /// </summary>
        public void TransformResidualContributor(NScalingTransform deltaTransform)
        {
            if (_projectionTask == null)
                return;

            var harvestResult = HarvestInputs(out var cloudData);

            if (_points != null)
            {
                foreach (var point in _points)
                {
                    point.TransformToy(deltaTransform);
                }
            }
            cloudData?.Transform(deltaTransform);

            _projectionTask.DoProjection(null, null, _points, null, cloudData);
            if (Settings.IgnoreEdgeProjections)
                _projectionTask.RemoveEdgeProjections();

            var results = MapToReferenceFrameZeroThenMapBackToWorld(_projectionTask.Results, _projectionTask, true);
            SignedErrorList = results.Errors;

            if (Settings.ReverseErrors)
                Parallel.For(0, SignedErrorList.Length, (i) => SignedErrorList[i] *= -1);
        }


        public MetrologyBuildingToy GetMeasurementTarget() => GetInputBucket();

        public HashSet<MetrologyBuildingToy> GetMeasuredToys() => GetMeasuredToysInternal();

        /// <summary>
        /// Counts TargetToy descendants at any depth of the measurement bucket, or 0 when the
        /// bucket is missing.
        /// </summary>
        public int GetMeasurementCount()
        {
            var bucket = GetInputBucket();
            if (bucket == null)
                return 0;

            return bucket.GetDescendentToysOfType<TargetToy>().Count;
        }
        public bool SinglePointMeasurement => false;
        public bool CanUseTargets => true;
        public bool CanUseClouds => true;

        /// <summary>
        /// Compute reads this list to choose Cloud output by default.
        /// </summary>
        public List<Cloud> GetInputClouds()
        {
            return GetInputBucket().GetSpecificChildToysAndDrillContainersOrdered<Cloud>();
        }

        /// <summary>
        /// Outliers are judged against the reference targets, with the same surface offset the
        /// projection uses.
        /// </summary>
        public List<List<int>> GetOutlierIndices(MetrologyBuilding bld, List<Cloud> inputClouds, double outlierThreshold)
        {
            var referenceChildren = GetReferenceBucket().GetChildToysOfTypeAndDrillContainers<IProjectionTarget>();
            return ProjectionTask.GetOutlierIndices(inputClouds, referenceChildren, outlierThreshold, Settings.SurfaceOffset);
        }

        public ISetToleranceDeviation GetTolerance()
        {
            return Settings.GetTolerance();
        }

        /// <summary>
        /// The interface version returns the same object as the public GetTolerance.
        /// </summary>
        ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
        {
            return GetTolerance();
        }

        public void SetupTolerances(IDefaultTolerances defaultTolerances)
        {
            Settings.SetupTolerances(defaultTolerances);
        }


        /// <summary>
        /// Frees resources!
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool _disposed;

        /// <summary>
        /// Frees resources!
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // The flag is set before any work, so repeated calls do nothing; a call with disposing
            // false only sets the flag.
            if (_disposed)
                return;

            _disposed = true;

            if (!disposing)
                return;

            // Removes the working-frame handler so that a disposed toy no longer reacts to frame
            // changes.
            _removeEventSubscription?.Invoke();
        }
    }
}
