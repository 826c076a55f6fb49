/*
 * Holds one cut of a parent cross-section analysis. Compute clears its two prescribed children, a
 * slice cloud and a vector group, then checks the parent, the cut plane and the input clouds. It
 * caches the intersection of the plane with the CAD nominals and collects input points lying
 * between two planes set half the section thickness either side of the cut. It thins, projects and
 * filters those points, then fills the slice and the vector group with whiskers flattened onto the
 * plane. The parent analysis, reached by casting MyComputable, is this toy's only input and the
 * toy updated after a batch; Serialize and the protected constructor must keep the same field
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using GARSALIA.CAD;
using GARSALIA.CADAlignment;
using GARSALIA.CloudOperations;
using GARSALIA.Core;
using GARSALIA.Core.Octrees;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// The schema number here is what the deserializing constructor compares against; data saved
    /// with a schema below 1 is read with the older layout.
    /// </summary>
    [Blur("CrossSectionCutToy", 1)]
    public class CrossSectionCutToy : MetrologyBuildingToy, IComputableTransformable, IComputable, IDirtManagement, ICanBeComputableOutput, ITriggerToyUpdate, IDuplicationPostProcessing
    {
        /// <summary>
        /// Compute does not read this; it takes its plane from the parent analysis result. The
        /// field is serialized and remapped when the toy is duplicated.
        /// </summary>
        public PlaneToy PlaneToyObject;
        /// <summary>
        /// Filled by Compute only while it is null and CAD nominals exist, so a stored intersection
        /// is reused on later computes; nothing in this class sets it back to null.
        /// </summary>
        public PlaneModelIntersectBundle PlaneModelIntersectResults;
        /// <summary>
        /// Increased by one each time Compute stores a new intersection.
        /// </summary>
        public long PlaneModelIntersectResultsRevisionLevel;

        public CrossSectionCutToy() { }

        /// <summary>
        /// The write order here must match the read order in the protected constructor below, or
        /// loading shifts every later field.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(MyComputable);
            s.Write(PlaneModelIntersectResults);
            s.Write(PlaneModelIntersectResultsRevisionLevel);
            s.Write(PlaneToyObject);
            s.Write(_globalErrorStats);
            s.Write(Dirty);
            s.Write(InvalidComputationReason);
        }

        /// <summary>
        /// Schema 0 data carries a leading long and, after the error stats, an extra object; both
        /// are read and discarded. Its saved dirty flag is also read and dropped, Dirty is forced
        /// to false and the invalid reason is cleared.
        /// </summary>
        protected CrossSectionCutToy(BlurSerializer s) : base(s)
        {
            var schema = s.GetSavedSchema(typeof(CrossSectionCutToy));
            // v0 definitions:
            if (schema < 1)
            {
                s.ReadLong();
            }

            MyComputable = (IComputable)s.ReadObject();
            PlaneModelIntersectResults = (PlaneModelIntersectBundle)s.ReadObject();
            PlaneModelIntersectResultsRevisionLevel = s.ReadLong();
            PlaneToyObject = (PlaneToy)s.ReadObject();
            _globalErrorStats = (VectorErrorStatistics)s.ReadObject();
            if (schema < 1)
            {
                s.ReadObject();
                s.ReadBool();//dirty
                Dirty = false;
                InvalidComputationReason = null;
                return;
            }

            Dirty = s.ReadBool();
            InvalidComputationReason = s.ReadString();
        }

        public override string DescriptiveName
        {
            get { return Strings.Cross_Section_Cut; }
        }

        public VectorErrorStatistics GlobalErrorStats
        {
            get { return _globalErrorStats; }
        }

        public IComputable MyComputable { get; set; }

        public List<double> SignedMagnitudes
        {
            // Null when there is no vector group child; otherwise one signed magnitude per
            // whisker, in vector order.
            get { return GetVectorGroup()?.Vectors.Select(w => w.GetSignedMagnitude()).ToList(); }
        }

        /// <summary>
        /// A single pass tracks the lowest and highest signed magnitude. Strict comparisons mean
        /// ties keep the earliest whisker, and a single whisker is returned as both Min and Max.
        /// Returns null when there are no whiskers.
        /// </summary>
        public (VectorGroupItem Min, VectorGroupItem Max)? GetMinMaxWhiskers()
        {
            var whiskers = GetVectorGroup()?.Vectors;
            if (whiskers == null || whiskers.Count < 1) return null;

            VectorGroupItem whiskerMin = null;
            VectorGroupItem whiskerMax = null;
            foreach (var whisker in whiskers)
            {
                if (whiskerMin == null) whiskerMin = whisker;
                else if (whisker.GetSignedMagnitude() < whiskerMin.GetSignedMagnitude()) whiskerMin = whisker;
                if (whiskerMax == null) whiskerMax = whisker;
                else if (whisker.GetSignedMagnitude() > whiskerMax.GetSignedMagnitude()) whiskerMax = whisker;
            }

            return (whiskerMin, whiskerMax);
        }

        /// <summary>
        /// The cast throws if MyComputable holds anything other than a CrossSectionAnalysis.
        /// </summary>
        public CrossSectionAnalysis GetParentCrossSectionAnalysis() { return (CrossSectionAnalysis)MyComputable; }

        public Cloud GetCloudSlice() { return (Cloud)GetPrescribedChildsToy(PrescribedChild.CrossSectionCutCloudSlice); }

        public VectorGroupToy GetVectorGroup() { return (VectorGroupToy)GetPrescribedChildsToy(PrescribedChild.CrossSectionCutVectorGroups); }

        /// <summary>
        /// Creates both outputs that Compute clears and fills: the slice cloud and the vector
        /// group.
        /// </summary>
        public override void MakeRequiredChildren()
        {
            MakePrescribedChild(PrescribedChild.CrossSectionCutCloudSlice);
            MakePrescribedChild(PrescribedChild.CrossSectionCutVectorGroups);
        }

        /// <summary>
        /// Any other prescribed child is handled by the base class.
        /// </summary>
        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            switch (pc)
            {
                case PrescribedChild.CrossSectionCutCloudSlice:
                    return AddPrescribedChild(new Cloud(String.Empty, CloudType.CrossSectionSlice), pc, true);
                case PrescribedChild.CrossSectionCutVectorGroups:
                    return AddPrescribedChild(new VectorGroupToy(pc), pc, true);
                default:
                    return base.MakePrescribedChild(pc);
            }
        }

        //Toy Duplication Methods*******************************************************************************************

        public override bool CanBeDuplicatedByUser { get { return false; } } // Must be duplicated via parent CrossSectionAnalysis
        /// <summary>
        /// Can be copied as part of a parent's duplication even though users cannot duplicate it
        /// directly.
        /// </summary>
        public override bool CanBeDuplicatedAsChild { get { return true; } }

        /// <summary>
        /// The point on the polyline of the given cut curve nearest to the point; Invalid when the
        /// curve does not exist.
        /// </summary>
        public NVector3 FindClosestPointOnCurveFrom(NVector3 point, int curveIndex)
        {
            // The index is range-checked against the cached curves, so a missing intersection or a
            // bad index yields Invalid instead of throwing.
            var pts = PlaneModelIntersectResults?.Curves is { } curves && curveIndex >= 0 && curveIndex < curves.Count ? curves[curveIndex].Points : null;
            if (pts == null || pts.Count == 0)
                return NVector3.Invalid;
            // A single-point curve returns that point, because the loop body never runs.
            var best = pts[0];
            for (int i = 1; i < pts.Count; i++)
            {
                var seg = pts[i] - pts[i - 1];
                var lenSq = seg.Dot(seg);
                // Projects the point onto the segment and clamps t to the segment ends. Example:
                // segment (0,0,0) to (2,0,0) and point (1,1,0) give lenSq 4 and dot 2, so t is 0.5
                // and the candidate is (1,0,0). Point (3,0,0) gives 6/4 = 1.5, clamped to 1, so
                // the candidate is (2,0,0). A zero-length segment uses t of 0.
                var t = lenSq > 0 ? Math.Clamp((point - pts[i - 1]).Dot(seg) / lenSq, 0, 1) : 0;
                var candidate = pts[i - 1] + seg * t;
                if (candidate.Distance(point) < best.Distance(point))
                    best = candidate;
            }
            return best;
        }

        /// <summary>
        /// Builds a physical toy from the curve's extracted geometry and returns it only when it is
        /// a line, circle or slot; other shapes, a missing intersection or an index past the end
        /// give null.
        /// </summary>
        public PhysicalToy GetPhysicalToyIfCurveIsValidForFeatureExtraction(int curveIndex)
        {
            var curves = PlaneModelIntersectResults?.Curves;
            if (curves == null || curveIndex >= curves.Count) return null;
            var retToy = MetrologyBuilding.MakePhysicalToyFromGeometryBase(curves[curveIndex].ExtractedGeom);
            switch (retToy)
            {
                case LineToy _:
                case CircleToy _:
                case SlotToy _:
                    return retToy;
                default:
                    return null;
            }
        }

        /// <summary>
        /// If the source's plane was duplicated in the same operation, the copy points to the new
        /// plane; otherwise the copy shares the source's plane.
        /// </summary>
        public void DuplicationPostProcessing(MetrologyBuildingToy sourceToy,
                                              Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup,
                                              GarsaliaDuplicationUserInfo duplicationOptions)
        {
            var sourceCrossSectionCut = (CrossSectionCutToy)sourceToy;
            PlaneToyObject = sourceToTargetLookup.TryGetValue(sourceCrossSectionCut.PlaneToyObject,
                                                              out var tarPlaneToy) ?
                                 (PlaneToy)tarPlaneToy :
                                 sourceCrossSectionCut.PlaneToyObject;
        }

        //Dirt Management****************************************************************************************************

        private VectorErrorStatistics _globalErrorStats = null;
        /// <summary>
        /// Shared static list returned by GetPrescribedOutputs; it lists the same two children
        /// MakeRequiredChildren creates.
        /// </summary>
        private static readonly List<PrescribedChild> _prescribedOutputs = new List<PrescribedChild>(new PrescribedChild[] { PrescribedChild.CrossSectionCutCloudSlice, PrescribedChild.CrossSectionCutVectorGroups });
        public bool Dirty { get; set; }

        //Computation********************************************************************************************************

        public string Compute(ComputeInformation computeInfo)
        {
            var vectorGroup = GetVectorGroup();
            vectorGroup.Clear();
            var slice = GetCloudSlice();
            slice.Clear();
            _globalErrorStats = null;
            string invalidReason = null;

            var sectionAnalysis = GetParentCrossSectionAnalysis();
            // The checks run in order and only the first reason found is kept: parent invalid,
            // then cut plane invalid, then any input cloud invalid.
            if (sectionAnalysis.InvalidComputationReason != null) invalidReason = Strings.OneOrMoreDependentFeaturesIsInvalid;
            // First throws if the parent's results contain no entry for this cut.
            var parentResult = sectionAnalysis.Results.First(i => i.SectionCut == this);
            if (!parentResult.SectionPlane.Valid && invalidReason == null) invalidReason = Strings.InvalidCutPlane;
            var clds = sectionAnalysis.GetMeasurementInputBucket().GetChildToysOfTypeAndDrillContainers<Cloud>();
            if (clds.Any(cld => !cld.Valid) && invalidReason == null) invalidReason = Strings.Invalid_inputs;
            // On an invalid input both children are flagged invalid and left empty.
            if (invalidReason != null)
            {
                vectorGroup.Valid = false;
                slice.Valid = false;
                return invalidReason;
            }
            vectorGroup.Valid = true;
            slice.Valid = true;

            var inputNominals = sectionAnalysis.GetInputNominals().OfType<CADToy>().ToList();
            var cutPlane = parentResult.SectionPlane;

            // Calculate the plane model intersects if they have not been calculated.
            if (PlaneModelIntersectResults == null && inputNominals.Any())
            {
                var building = (MetrologyBuilding)computeInfo.Building;
                var planeIntersection = ProviderStubHub.CADAnalysis.ProjectPointsToCADModels(inputNominals.Select(ct => ct.Model),
                                                                                             cutPlane.BoundedPlaneGeom,
                                                                                             new List<NVector3>(),
                                                                                             null,
                                                                                             building.Converter.BuildingUnits,
                                                                                             GarsaliaParallelProcessing.GetNumComputationThreads());
                if (!planeIntersection.Success) return Strings.CutPlaneDoesntIntersectCAD;
                PlaneModelIntersectResults = planeIntersection.PlaneModelIntersectResults;
                PlaneModelIntersectResultsRevisionLevel++;
            }

            // Example: a section thickness of 2 gives filter planes at z = -1 and z = +1 in the
            // cut plane's frame.
            double halfSectionThickness = sectionAnalysis.Settings.SectionThickness / 2.0;
            var cld2Frame = cutPlane.Transform;

            var sectionFilterPlanes = MakeSectionFilterPlanes(cld2Frame, halfSectionThickness);
            var (pts, dirs) = GetCloudSliceData(clds, sectionFilterPlanes, sectionAnalysis.Settings.MaxPointCountPerSection,
                                                sectionAnalysis.Settings.SectionVoxelSize);

            // With no CAD nominals, the filtered points go straight into the slice with an
            // identity-scaling transform, and the stats carry only a point count. No projection or
            // vector group is produced.
            if (!inputNominals.Any())
            {
                slice.Reset();
                slice.Transform = new NScalingTransform();
                slice.AddDataInWorld(new CloudData(pts, dirs));
                _globalErrorStats = new VectorErrorStatistics { Count = slice.PointCount };
                return null;
            }

            // With nominals but no points in the slab, the result is a valid but empty slice and
            // vector group, with null stats.
            if (!pts.Any()) return null;

            var autoRejectionSigma = sectionAnalysis.Settings.AutoRejectionSigma;

            var ret = BuildResults(sectionAnalysis, cld2Frame, halfSectionThickness, ref pts, ref dirs, true,
                                   autoRejectionSigma, vectorGroup);

            return ret;
        }

        /// <summary>
        /// Both planes start from the cut frame and are shifted along its z axis to the slab faces.
        /// The upper plane's z axis is flipped while keeping its x axis, so the two normals face
        /// each other across the slab.
        /// </summary>
        private static List<Plane> MakeSectionFilterPlanes(NTransform cutPlaneFrame, double sliceHalfThickness)
        {
            Plane zLowerPlane = new Plane(cutPlaneFrame);
            Plane zUpperPlane = new Plane(cutPlaneFrame);
            zLowerPlane.Transform.ShiftTranslationAlongZAxis(-sliceHalfThickness);
            zUpperPlane.Transform.ShiftTranslationAlongZAxis(sliceHalfThickness);
            zUpperPlane.Frame.FlipZAxisWhilePreservingXAxis();
            return new List<Plane> { zLowerPlane, zUpperPlane };
        }

        private (List<NVector3>, List<NVector3f>) GetCloudSliceData(HashSet<Cloud> clouds, List<Plane> sectionFilterPlanes,
                                                                    int maxPointCount, double sectionVoxelSize)
        {
            List<NVector3> pts = new List<NVector3>();
            // Directions are kept only when every input cloud has them; otherwise dirs stays null
            // for the whole pipeline, and each later step checks for null.
            List<NVector3f> dirs = clouds.All(cld => cld.Metadata.HasFlag(CloudMetadata.HasDirections)) ?
                                       new List<NVector3f>() :
                                       null;

            foreach (var cld in clouds)
            {
                // Indices unclipped by both filter plane transforms are gathered from each cloud
                // in world coordinates and appended across clouds.
                var cldIndices = cld.GetUnclippedIndices(sectionFilterPlanes.Select(pl => pl.Transform).ToList());
                pts.AddRange(cld.GetPointsInWorldFrame(cldIndices));
                dirs?.AddRange(cld.GetDirectionsInWorldFrame(cldIndices));
            }
            // The merged points and directions go through a voxel octree using the section voxel
            // size and are replaced by its copies before the cap on point count is applied.
            VoxelOctree vo = new VoxelOctree(sectionVoxelSize);
            CloudData datum = new CloudData(pts, dirs);
            vo.AddData(datum);
            pts = vo.GetAllPointsAsCopy();
            dirs = vo.GetAllDirectionsAsCopy();
            pts.GetLimitedSubset(maxPointCount);
            dirs?.GetLimitedSubset(maxPointCount);
            return (pts, dirs);
        }

        /// <summary>
        /// pts and dirs are passed by ref so that, for a global alignment, the caller's lists are
        /// replaced by the points the projection returns. Compute always passes true for
        /// isGlobalAlignment.
        /// </summary>
        private string BuildResults(CrossSectionAnalysis csa, NTransform cutPlaneFrame, double sliceHalfThickness,
                                    ref List<NVector3> pts, ref List<NVector3f> dirs, bool isGlobalAlignment,
                                    double autoRejectionSigma, VectorGroupToy vg)
        {
            var projTask = csa.GetProjectionTask();
            // A failed projection ends the computation with that message and leaves both children
            // empty.
            if (!projTask.DoProjection(pts, dirs, null, null, null))
            {
                return Strings.Point_Projection_Failed;
            }

            List<ProjectionData> results = projTask.Results;

            if (isGlobalAlignment)
            {
                // Because this is a global alignment, theoretically there shouldn't any bad projections.
                pts = results.Select(r => r.PointToProject).ToList();
                if (!pts.Any()) return null;
                if (dirs != null) dirs = results.Select(r => r.DirToProjectPartToInst).ToList();
            }

            // Remove points outside of the desired cross section.
            // I did this because it makes the auto-rejection a little bit better at finding error.
            for (int i = results.Count - 1; i >= 0; i--)
            {
                var r = results[i];
                var projectedPointInAlignedFrame = r.ProjectedPoint.MapPointFromWorld(cutPlaneFrame);
                if (projectedPointInAlignedFrame.z < -sliceHalfThickness || projectedPointInAlignedFrame.z > sliceHalfThickness)
                {
                    results.FastRemove(i);
                }
            }
            var signedDistances = results.Select(pd => pd.SignedDistance).ToList();

            // Remove noisy measurements that are outside of n-sigma.
            if (results.Count > 1 && !autoRejectionSigma.IsZeroWithinTolerance())
            {
                double avg = signedDistances.Avg();
                double stdDev = signedDistances.StandardDeviation();
                for (int i = results.Count - 1; i >= 0; i--)
                {
                    var r = results[i];
                    if (Math.Abs((r.SignedDistance - avg) / stdDev) > autoRejectionSigma)
                    {
                        results.FastRemove(i);
                    }
                }
            }

            // Recomputed so the statistics describe only the results that survived both filters.
            signedDistances = results.Select(pd => pd.SignedDistance).ToList();
            _globalErrorStats = new VectorErrorStatistics(signedDistances);
            var cloud = GetCloudSlice();
            cloud.Reset();
            cloud.Transform = new NScalingTransform();

            var cpts = results.Select(pd => pd.PointToProject).ToList();
            // Directions for the slice are taken from the filtered results only when input
            // directions existed.
            var cdirs = dirs != null ? results.Select(pd => pd.DirToProjectPartToInst).ToList() : null;

            cloud.AddDataInWorld(new CloudData(cpts, cdirs));

            // Each whisker's two ends, the compensated measured point and the projected model
            // point, are mapped into the cut frame, have z set to zero and are mapped back. Both
            // ends therefore lie in the cut plane, and the whisker carries the result's signed
            // distance.
            var compensatedPoints = projTask.GetCompensatedPoints();
            VectorGroupItem[] lineMeasurements = new VectorGroupItem[results.Count];
            for (int i = 0; i < results.Count; ++i)
            {
                var result = results[i];
                var whiskerPoint = compensatedPoints[i].MapPointFromWorld(cutPlaneFrame);
                whiskerPoint = whiskerPoint.ZeroZComponent();
                NVector3 whiskerLocation = whiskerPoint.MapPointToWorld(cutPlaneFrame);
                var whiskerModelPoint = result.ProjectedPoint.MapPointFromWorld(cutPlaneFrame);
                whiskerModelPoint = whiskerModelPoint.ZeroZComponent();
                NVector3 whiskerModelLocation = whiskerModelPoint.MapPointToWorld(cutPlaneFrame);
                lineMeasurements[i] = new VectorGroupItem(whiskerModelLocation, whiskerLocation, result.SignedDistance);
            }

            vg.SetVectors(lineMeasurements);

            return null;
        }

        /// <summary>
        /// Succeeds only when the parent supplies a shared transform for this iteration. Only the
        /// slice cloud is moved; the vector group and the cached intersection are left as they are.
        /// Returning false tells the caller a full compute is needed.
        /// </summary>
        public bool ComputeByOnlyTransformingIfPossible(ComputeInformation computeInfo, Dictionary<INTransform, NTransform> movingInstsAndDeltaTransforms)
        {
            var sharedTransform = GetParentCrossSectionAnalysis().TransformShortcutToApplyThisIteration;
            if (sharedTransform == null) return false;
            GetCloudSlice().TransformToy(sharedTransform.ToScalingTransform());
            return true;
        }

        //IComputableOutput *********************************************************************************************************

        public IReadOnlyList<PrescribedChild> GetPrescribedInputs()
        {
            return PrescribedChildHelper.None;
        }

        public IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
        {
            return _prescribedOutputs;
        }

        /// <summary>
        /// Each call builds a new set holding the two prescribed children.
        /// </summary>
        public HashSet<Toy> GetOutputs()
        {
            return new HashSet<Toy> { GetCloudSlice(), GetVectorGroup() };
        }

        public HashSet<Toy> GetInputs()
        {
            // The parent analysis is the only input, so its changes are what invalidate this cut.
            return new HashSet<Toy> { (CrossSectionAnalysis)MyComputable };
        }

        public string InvalidComputationReason { get; set; }
        public bool IsFrozen { get; set; }

        /// <summary>
        /// The argument is ignored; the parent analysis is always returned as the toy to refresh.
        /// </summary>
        public Toy ToUpdateAfterBatch(Cubby instanceToConsider = null)
        {
            return ((CrossSectionAnalysis)MyComputable);
        }
    }
}
