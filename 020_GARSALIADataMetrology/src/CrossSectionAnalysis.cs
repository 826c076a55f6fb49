/*
 * Maintains a cross-section analysis that pairs each input plane with an output section-cut toy,
 * keeps those pairs as result items and saves them. Compute first deletes cuts whose plane is no
 * longer an input. It then walks the input planes in order and, for each, reuses the stored pair,
 * adopts an existing cut under the output node, or adds a new cut. Only after that does it check
 * the measurement clouds. The projection task is built lazily from the CAD inputs and is dropped
 * when Compute gets past those checks. Settings, tolerances and colorizing are handed on to
 * CrossSectionAnalysisSettings and to the section cuts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Geometry;
using Strings = GARSALIA.Data.Metrology.Strings;

namespace GARSALIA.Data.Metrology
{
    [Blur(1)]
    public class CrossSectionAnalysis : MetrologyBuildingToy, IComputableTransformable, IComputable, IDirtManagement, IBlurSerializable, ISetupTolerances, IHaveColorizedOutput, IToyWithToleranceDeviation, ISetToleranceDeviationProvider, ISetToleranceProvider, IToleranceProvider<ISetHighTolerance>, IToleranceProvider<ISetToleranceDeviation>, IToyWithTolerance, IExposeToy, IExposeToy<Toy>, IHaveColorizableData, IDuplicationPostProcessing
    {
        /// <summary>
        /// Input roles reported by GetPrescribedInputs; MakeRequiredChildren creates a child for
        /// each of these and for the output role.
        /// </summary>
        private static readonly List<PrescribedChild> _prescribedInputs = new List<PrescribedChild>
        {
            PrescribedChild.Input_CAD,
            PrescribedChild.Input_Measurement,
            PrescribedChild.Input_SectionPlane,
        };

        private static readonly List<PrescribedChild> _prescribedOutputs = new List<PrescribedChild>
        {
            PrescribedChild.Output_SectionCut
        };

        public CrossSectionAnalysisSettings Settings;
        private ProjectionTask _projTask;

        public override string DescriptiveName => Strings.Cross_Section_Analysis;

        /// <summary>
        /// Plane-to-cut pairs from the last Compute, kept in input-plane order. Compute replaces
        /// the whole list, while DuplicationPostProcessing replaces its contents in place.
        /// </summary>
        private GarsaliaThreadSafeList<CrossSectionAnalysisResultItem> lastResults = new GarsaliaThreadSafeList<CrossSectionAnalysisResultItem>();

        public CrossSectionAnalysis()
        {
            Settings = new CrossSectionAnalysisSettings();
        }

        public override void OnToyAttachedToBuilding(Building building)
        {
            base.OnToyAttachedToBuilding(building);

            // A negative voxel size means "not set" (the settings constructor uses -1), so the
            // building's default is filled in on attach. A zero or positive value is kept as it
            // is.
            if (Settings.SectionVoxelSize < 0)
            {
                Settings.SectionVoxelSize = ((MetrologyBuilding)building).SettingsBucket.DefaultVoxelSize;
            }
        }

        /// <summary>
        /// The write order must match the read order in the protected constructor: settings, frozen
        /// flag, invalid reason, dirty flag, results.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Settings);
            s.Write(IsFrozen);
            s.Write(InvalidComputationReason);
            s.Write(Dirty);
            s.WriteObjects(lastResults);
        }

        protected CrossSectionAnalysis(BlurSerializer s)
            : base(s)
        {
            int schema = s.GetSavedSchema(typeof(CrossSectionAnalysis));
            Settings = (CrossSectionAnalysisSettings)s.ReadObject();
            // Saves with a schema below 1 stored the frozen flag with the opposite sense, so the
            // bool is negated on read.
            if (schema >= 1)
                IsFrozen = s.ReadBool();
            else
                IsFrozen = !(s.ReadBool());
            // Those older saves also hold one more bool after the flag; it is read and discarded
            // only to keep the stream aligned.
            if (schema <= 0)
                s.ReadBool();
            InvalidComputationReason = s.ReadString();
            Dirty = s.ReadBool();
            lastResults = s.ReadGarsaliaThreadSafeObjectList<CrossSectionAnalysisResultItem>();
        }

        public bool Dirty { get; set; }

        public string InvalidComputationReason { get; set; }

        public bool IsFrozen { get; set; }

        /// <summary>
        /// Always returns true, and adds nothing when the context is None. Otherwise each input
        /// plane and measurement cloud that does not gather its own contributors (returns false) is
        /// added to the set. CAD inputs are not visited.
        /// </summary>
        public override bool GatherContributors(HashSet<INTransform> set, PrescribedChildContext context)
        {
            if (context == PrescribedChildContext.None) return true;
            foreach (PlaneToy pt in GetInputPlanes())
            {
                if (!pt.GatherContributors(set, context))
                    set.Add(pt);
            }

            foreach (Cloud c in GetMeasurementInputBucket().GetSpecificChildToysAndDrillContainersOrdered<Cloud>())
            {
                if (!c.GatherContributors(set, context))
                    set.Add(c);
            }
            return true;
        }

        public GarsaliaThreadSafeList<CrossSectionAnalysisResultItem> Results => lastResults;

        public List<CrossSectionCutToy> GetSectionCutsOrdered()
        {
            return GetSectionCutBucket()?.GetSpecificChildToysAndDrillContainersOrdered<CrossSectionCutToy>() ?? new List<CrossSectionCutToy>();
        }

        /// <summary>
        /// Searches the stored results, not the output node, and returns null when the plane has no
        /// pair.
        /// </summary>
        public CrossSectionCutToy FindCutToyForSectionPlane(PlaneToy inputPlane)
        {
            return Results.FirstOrDefault(item => item.SectionPlane == inputPlane)?.SectionCut;
        }

        /// <summary>
        /// Only CAD toys among the nominal inputs contribute models; other physical toys are
        /// skipped.
        /// </summary>
        public List<CADModel> Nominals => GetInputNominals().OfType<CADToy>().Select(ct => ct.Model).ToList();

        public override void MakeRequiredChildren()
        {
            GetPrescribedChildsToyOrAdd(PrescribedChild.Input_CAD);
            GetPrescribedChildsToyOrAdd(PrescribedChild.Input_Measurement);
            GetPrescribedChildsToyOrAdd(PrescribedChild.Input_SectionPlane);
            GetPrescribedChildsToyOrAdd(PrescribedChild.Output_SectionCut);
        }

        List<PlaneToy> GetInputPlanes()
        {
            return GetSectionPlaneInputBucket().GetSpecificChildToysAndDrillContainersOrdered<PlaneToy>();
        }

        public HashSet<PhysicalToy> GetInputNominals()
        {
            return GetNominalInputBucket().GetChildToysOfTypeAndDrillContainers<PhysicalToy>();
        }

        public InputBucket GetNominalInputBucket()
        {
            return (InputBucket)GetPrescribedChildsToy(PrescribedChild.Input_CAD);
        }

        public InputBucket GetMeasurementInputBucket()
        {
            return (InputBucket)GetPrescribedChildsToy(PrescribedChild.Input_Measurement);
        }

        public InputBucket GetSectionPlaneInputBucket()
        {
            return (InputBucket)GetPrescribedChildsToy(PrescribedChild.Input_SectionPlane);
        }

        /// <summary>
        /// Returns the cubby that holds the given plane, or null when the plane is not in the
        /// section-plane input bucket.
        /// </summary>
        public Cubby GetPlaneInputCubbyForPlaneToy(PlaneToy toy)
        {
            return GetSectionPlaneInputBucket().GetSpecificChildToysAndDrillContainersForCubbyToyPairs<PlaneToy>().FirstOrDefault(i => i.toy == toy)?.cubby;
        }

        Node GetSectionCutBucket()
        {
            return (Node)GetPrescribedChildsToy(PrescribedChild.Output_SectionCut);
        }

        /// <summary>
        /// Returns null on success and a message string on failure.
        /// </summary>
        public string Compute(ComputeInformation computeInfo)
        {
            MetrologyBuilding building = (MetrologyBuilding)computeInfo.Building;
            TransformShortcutToApplyThisIteration = null;
            // This check comes before any cleanup, so a blocked entitlement leaves earlier results
            // and cuts untouched.
            if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
            {
                return Strings.License_does_not_include_cloud_operations;
            }

            //Clean up from before, if input planes changed.
            List<PlaneToy> inputPlanes = GetInputPlanes();
            // Example: with results for planes A, B and C and current inputs A and C, badResults
            // is [cut of B]. That cut is deleted from the building and removed from downstream
            // computation.
            List<CrossSectionCutToy> badResults = Results.Where(i => !inputPlanes.Contains(i.SectionPlane)).Select(i => i.SectionCut).ToList();
            if (badResults.Any())
            {
                building.PerformDeletionOfOutputsAndTriggeredDeletions(badResults);
                computeInfo.DownstreamComputablesToRemove.UnionWith(badResults);
            }

            GarsaliaThreadSafeList<CrossSectionAnalysisResultItem> newResults = new GarsaliaThreadSafeList<CrossSectionAnalysisResultItem>();
            Node outputBox = GetSectionCutBucket();
            List<CrossSectionCutToy> outputs = outputBox.GetDirectChildToys().OfType<CrossSectionCutToy>().ToList();
            for (int i = 0; i < inputPlanes.Count; i++)
            {
                PlaneToy thisPlane = inputPlanes[i];
                CrossSectionAnalysisResultItem item = Results.FirstOrDefault(item => item.SectionPlane == thisPlane);
                if (item == null)
                {
                    CrossSectionCutToy cutToy = null;
                    // Falls back to a cut that already sits directly under the output node for
                    // this plane, so a plane with no stored pair does not get a second cut.
                    foreach (CrossSectionCutToy toy in outputs) if (toy.PlaneToyObject == thisPlane)
                        {
                            cutToy = toy;
                            break;
                        }
                    if (cutToy == null)
                    {
                        cutToy = new CrossSectionCutToy
                        {
                            MyComputable = this,
                            PlaneToyObject = thisPlane,
                        };
                        // The plane's index i is passed along with the name built by
                        // GetDefaultNameForSection.
                        building.AddToy(outputBox, GetDefaultNameForSection(thisPlane), cutToy, i, true);
                    }

                    newResults.Add(new CrossSectionAnalysisResultItem(thisPlane, cutToy));
                }
                else
                {
                    newResults.Add(item);
                    // Existing pairs are kept, but their intersection results are cleared so the
                    // cut is recomputed against the current inputs.
                    item.SectionCut.PlaneModelIntersectResults = null; //needs rerunning
                }
            }
            // Results read inside the loop above are still the previous list, because the swap
            // happens only here.
            lastResults = newResults;  //do last because invalid data triggers graphics in other places.

            List<Cloud> measurements = GetMeasurementInputBucket().GetSpecificChildToysAndDrillContainersOrdered<Cloud>();
            // The plane and cut bookkeeping above runs even when the measurements are missing or
            // invalid; only at this point does Compute fail with a message.
            if (!measurements.Any())
                return Strings.Insufficient_Data;

            if (measurements.Any(cld => !cld.Valid))
                return Strings.Invalid_inputs;
            // Clearing the cache makes GetProjectionTask rebuild the task from the current CAD
            // inputs and settings on its next use.
            _projTask = null;

            return null;
        }

        public string GetDefaultNameForSection(PlaneToy planeToy)
        {
            // Example: a plane named P1 gives the localized section word, a space, then P1.
            return "" + Strings.Section + " " + planeToy.Name;
        }

        public NTransform TransformShortcutToApplyThisIteration { get; private set; }

        /// <summary>
        /// The shortcut is refused whenever any nominal input is present. With no cuts, the stored
        /// transform is cleared and false is returned. Otherwise the first cut's cloud slice
        /// supplies the transform shared by the moving contributors, and the result is true only
        /// when that transform is not null.
        /// </summary>
        public bool ComputeByOnlyTransformingIfPossible(ComputeInformation computeInfo, Dictionary<INTransform, NTransform> movingInstsAndDeltaTransforms)
        {
            if (GetInputNominals().Count != 0) return false;

            CrossSectionCutToy first = GetSectionCutsOrdered().FirstOrDefault();
            if (first == null)
            {
                TransformShortcutToApplyThisIteration = null;
            }
            else
            {
                Cloud cloud = first.GetCloudSlice();
                TransformShortcutToApplyThisIteration = cloud.GetCommonTransformFromAllContributors(movingInstsAndDeltaTransforms);
            }
            return TransformShortcutToApplyThisIteration != null;
        }

        public IReadOnlyList<PrescribedChild> GetPrescribedInputs()
        {
            return _prescribedInputs;
        }

        public IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
        {
            return _prescribedOutputs;
        }

        public HashSet<Toy> GetOutputs()
        {
            return this.DefaultComputedDependents();
        }

        public HashSet<Toy> GetInputs()
        {
            return this.DefaultInputs();
        }

        /// <summary>
        /// Built once and cached until Compute clears it. IgnoreEdgeProjections is the only setting
        /// passed through; the other arguments are zero. Only CAD toys among the nominals become
        /// targets.
        /// </summary>
        public ProjectionTask GetProjectionTask()
        {
            if (_projTask == null)
            {
                ProjectionSettings settings = new ProjectionSettings(0, 0, Settings.IgnoreEdgeProjections, 0.0, 0);
                List<IProjectionTarget> targets = new List<IProjectionTarget>(GetInputNominals().OfType<CADToy>());
                _projTask = new ProjectionTask(targets, settings);
            }
            return _projTask;
        }

        /// <summary>
        /// The three input roles become input buckets and the section-cut output becomes a Node
        /// constructed with true; any other role goes to the base class.
        /// </summary>
        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            switch (pc)
            {
                case PrescribedChild.Input_CAD:
                case PrescribedChild.Input_Measurement:
                case PrescribedChild.Input_SectionPlane:
                    return AddPrescribedChild(new InputBucket(), pc);

                case PrescribedChild.Output_SectionCut:
                    return AddPrescribedChild(new Node(true), pc);
            }
            return base.MakePrescribedChild(pc);
        }

        /// <summary>
        /// The section-plane input has no case here, so its name comes from the base class.
        /// </summary>
        public override string GetDefaultNameForPrescribedChild(PrescribedChild pc)
        {
            switch (pc)
            {
                case PrescribedChild.Input_CAD:
                    return Strings.CAD_Model;
                case PrescribedChild.Input_Measurement:
                    return Strings.Measurements;
                case PrescribedChild.Output_SectionCut:
                    return Strings.Sections;
            }
            return base.GetDefaultNameForPrescribedChild(pc);
        }
        /// <summary>
        /// Rebuilds the pairs from the source toy. Each plane is swapped for its copy when one
        /// exists in the lookup, otherwise the original plane is kept. The cut is always read
        /// through the indexer, which throws KeyNotFoundException if the cut has no copy.
        /// </summary>
        public void DuplicationPostProcessing(MetrologyBuildingToy sourceToy, Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup, GarsaliaDuplicationUserInfo duplicationOptions)
        {
            CrossSectionAnalysis source = (CrossSectionAnalysis)sourceToy;

            List<CrossSectionAnalysisResultItem> newResults = new List<CrossSectionAnalysisResultItem>();
            foreach (CrossSectionAnalysisResultItem item in source.Results)
            {
                PlaneToy plane = sourceToTargetLookup.ContainsKey(item.SectionPlane) ?
                    (PlaneToy)sourceToTargetLookup[item.SectionPlane] : item.SectionPlane;
                CrossSectionCutToy cut = (CrossSectionCutToy)sourceToTargetLookup[item.SectionCut];
                newResults.Add(new CrossSectionAnalysisResultItem(plane, cut));
            }
            // Replaces the list's contents in place instead of assigning a new lastResults.
            Results.ReplaceWith(newResults);
        }

        #region Color and Tolerance
        public ISetToleranceDeviation GetTolerance()
        {
            return Settings.GetTolerance();
        }
        /// <summary>
        /// Returns the same deviation tolerance through the ISetHighTolerance interface.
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
        /// Returns this toy for every specifier; NONE is the only declared colorized output type.
        /// </summary>
        public IHaveColorizableData GetColorizableOutput(PrescribedChild optionalSpecifier = PrescribedChild.NONE)
        {
            return this;
        }

        public List<PrescribedChild> ColorizedOutputTypes => new List<PrescribedChild>() { PrescribedChild.NONE };

        /// <summary>
        /// Values from each section cut's vector group, flattened in cut order.
        /// </summary>
        public List<double> GetAllValuesToColorize()
        {
            return GetSectionCutsOrdered().SelectMany(cut => cut.GetVectorGroup().GetAllValuesToColorize()).ToList();
        }
        #endregion Color and Tolerance
    }

    /// <summary>
    /// Pairs one input plane with its section cut. The statistics properties read the cut's global
    /// error stats each time they are called.
    /// </summary>
    [Blur(0)]
    public class CrossSectionAnalysisResultItem : IBlurSerializable
    {
        public readonly PlaneToy SectionPlane;
        public readonly CrossSectionCutToy SectionCut;
        /// <summary>
        /// References are written in the same order the protected constructor reads them.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(SectionPlane);
            s.Write(SectionCut);
        }

        protected CrossSectionAnalysisResultItem(BlurSerializer s)
        {
            SectionPlane = (PlaneToy)s.ReadObject();
            SectionCut = (CrossSectionCutToy)s.ReadObject();
        }
        public CrossSectionAnalysisResultItem(PlaneToy plane, CrossSectionCutToy cutToy)
        {
            SectionPlane = plane;
            SectionCut = cutToy;
        }

        public string Name => SectionPlane.Name;

        public bool Valid => SectionCut.InvalidComputationReason == null;

        /// <summary>
        /// With no stats yet, the count is 0 and the min and max errors are null.
        /// </summary>
        public int PointCount => SectionCut.GlobalErrorStats?.Count ?? 0;
        public double? MinError => SectionCut.GlobalErrorStats?.MinMagnitude;
        public double? MaxError => SectionCut.GlobalErrorStats?.MaxMagnitude;
        public override string ToString()
        {
            return $"Cross Result: {Name}, valid = {Valid}, pts = {PointCount}, max error = {MaxError}";
        }

    }
}
