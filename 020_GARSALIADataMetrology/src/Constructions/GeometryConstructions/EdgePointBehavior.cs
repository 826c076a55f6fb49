/*
 * Builds an edge point construction. A locator point is projected onto a CAD model to find a
 * primary face, and the closest nominal edge point on that face is extracted. The actual point
 * then comes either from a single probed point or from the cloud operations service, which
 * searches scanned clouds, meshes, or no scan reference at all. DetermineLastComputedNominal is
 * shared by DoConstructionMethod and ComputeNominalIfNeeded: it stores the projected face path in
 * the settings and sets lastComputedNominal, which the callers then fill. Before a search, scan
 * data is cropped around the nominal edge point and stored on the parent construction as a
 * filtered cloud or extraction mesh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.CloudOperations;

namespace GARSALIA.Data.Metrology.Constructions.GeometryConstructions
{
    /// <summary>
    /// Construction class to create a pointToy from data received from the cad analysis service on a known projected point.
    /// </summary>
    [Blur("EdgePointBehavior", 0)]
    public partial class EdgePointBehavior : GeometryBehavior
    {
        /// <summary>
        /// This set is shared by every instance and returned as both the available and the
        /// selectable methods, so mutating either returned set changes it for all edge point
        /// behaviors.
        /// </summary>
        private static readonly HashSet<ConstructionMethod> _availableConstructionMethods = new HashSet<ConstructionMethod>()
        {
            ConstructionMethod.ProbedEdgePoint,
            ConstructionMethod.ScanEdgePointBH,
            ConstructionMethod.ScanEdgePointBK
        };

        public EdgePointBehavior()
            : base()
        {
            // A fresh behavior gets its own settings object and the probed method; the copy and
            // Blur constructors set neither here.
            _settings = new EdgePointBehaviorSettings();
            _desiredConstructionMethod = ConstructionMethod.ProbedEdgePoint;
        }

        /// <summary>
        /// Required for MakeCopy().
        /// </summary>
        /// <param name="other">The other EdgePointBehavior to copy construction methods from.</param>
        public EdgePointBehavior(EdgePointBehavior other)
            : base(other)
        {
        }

        /// <summary>
        /// Deserialize constructor required by Blur.
        /// </summary>
        /// <param name="s">Source serializer.</param>
        protected EdgePointBehavior(BlurSerializer s)
            : base(s)
        {}

        public override string DescriptiveName => Strings.Edge_Point;

        public override bool IsSticky => false;

        public override bool SinglePointMeasurement => true; // currently the construction method can only accept a single probe point

        public override HashSet<ConstructionMethod> AvailableConstructionMethods => _availableConstructionMethods;

        public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;

        public override MetrologyBuildingToy MakeToy()
        {
            return new PointToy();
        }

        /// <summary>
        /// This is a direct cast, so it throws InvalidCastException if Settings holds any other
        /// settings type.
        /// </summary>
        public EdgePointBehaviorSettings EdgePointBehaviorSettings => (EdgePointBehaviorSettings)Settings;

        protected override PhysicalToy DoConstructionMethod(
            ConstructionMethod method,
            InputBucketContents ib,
            bool isNominal,
            IRemoveFromBuilding rem,
            CancellationToken cancellationToken,
            ref HashSet<INTransform> contributors,
            out string reasonInvalid)
        {
            // Later runs reuse the existing actual point. Only a new construction has one created,
            // named after the parent plus the localized Actual suffix.
            PointToy actualPt = (PointToy)parentConstruction.GetActualPhysicalToy();
            if (actualPt == null) // new construction
            {
                // we are going to make the actual point...
                actualPt = (PointToy)parentConstruction.GetActualPhysicalToyOrAdd();
                actualPt.Name = parentConstruction.Name + " " + Strings.Actual;
            }

            // Only the first point and the first CAD input are used, as locator and model. If
            // either is absent, the nominal step fails with Missing_Required_Inputs.
            PointToyBase locatorPt = ib.PointToyBases.FirstOrDefault();
            CADToy cad = ib.Cads.FirstOrDefault();
            if (!DetermineLastComputedNominal(cad, locatorPt, out CADEdgePoint calcEdgePt, out string reasonFailure))
            {
                reasonInvalid = reasonFailure;
                return null;
            }

            // lastComputedNominal is non-null here because DetermineLastComputedNominal set it
            // before returning true.
            PointToy nomPt = (PointToy)lastComputedNominal;
            nomPt.Point = calcEdgePt.EdgePoint.point;
            nomPt.Normal = calcEdgePt.EdgePoint.normal;

            var probePts = ib.PointToys;
            var clouds = ib.Clouds;
            var meshes = ib.Meshes;

            // The caller's contributor set is replaced rather than extended, so its earlier
            // contents are dropped.
            contributors = new HashSet<INTransform>();

            if (DesiredConstructionMethod == ConstructionMethod.ProbedEdgePoint)
            {
                // Probed mode takes the first probe point without a check, so an empty PointToys
                // list throws. Its position and target offsets are copied onto the actual point.
                var probedPt = probePts[0];
                contributors.UnionWith(probedPt.GetContributors());
                actualPt.Point = probedPt.Point;
                actualPt.SetTargetOffsets(probedPt.GetTargetOffsets());
            }
            else
            {
                // Scan modes select the BH or BK algorithm; any other method maps to Default.
                ICloudOperations.EdgePointMethod cloudMethod = method switch
                {
                    ConstructionMethod.ScanEdgePointBH => ICloudOperations.EdgePointMethod.BH,
                    ConstructionMethod.ScanEdgePointBK => ICloudOperations.EdgePointMethod.BK,
                    _ => ICloudOperations.EdgePointMethod.Default
                };
                // All three results start as Invalid, so any value the service does not write
                // stays invalid.
                var calcEdge = NVector3.Invalid;
                var calcPt = NVector3.Invalid;
                var calcNorm = NVector3.Invalid;

                // Clouds take precedence over meshes. With neither, the service searches from the
                // nominal edge data alone and no scan contributors are added.
                if (clouds.Any())
                {
                    CreateExtractionCloud(clouds, calcEdgePt, out var combinedPts,
                        out var combinedDirs);
                    // On failure the construction is invalid and no actual point is returned; the
                    // noise filter setting is passed straight through.
                    if (!ProviderStubHub.CloudOperations.FindEdgePointFromCloud(combinedPts, combinedDirs,
                        calcEdgePt, cloudMethod, parentConstruction.Name,
                        EdgePointBehaviorSettings.NoiseFilter, out calcEdge, out calcPt, out calcNorm))
                    {
                        reasonInvalid = Strings.Scanned_Edge_Point_Calculation_Failed;
                        return null;
                    }
                    // Contributors are gathered only after a successful search, from every input
                    // cloud and not just the cropped points.
                    foreach (var cloud in clouds)
                        contributors.UnionWith(cloud.GetContributors());    
                }
                else if(meshes.Any())
                {
                    var extractionMesh = CreateExtractionMesh(meshes, calcEdgePt);
                    if (!ProviderStubHub.CloudOperations.FindEdgePointFromMesh(extractionMesh, calcEdgePt, cloudMethod,
                        parentConstruction.Name, EdgePointBehaviorSettings.NoiseFilter, out calcEdge, out calcPt, out calcNorm))
                    {
                        reasonInvalid = Strings.Scanned_Edge_Point_Calculation_Failed;
                        return null;
                    }
                    foreach (var mesh in meshes)
                        contributors.UnionWith(mesh.GetContributors());
                }
                else
                {
                    if (!ProviderStubHub.CloudOperations.FindEdgePointNoReference(calcEdgePt, cloudMethod,
                        parentConstruction.Name, EdgePointBehaviorSettings.NoiseFilter, out calcEdge, out calcPt))
                    {
                        reasonInvalid = Strings.Scanned_Edge_Point_Calculation_Failed;
                        return null;
                    }
                }

                ((PointToy)lastComputedNominal).Point = calcEdge;
                ((PointToy)lastComputedNominal).Normal = calcPt;
                actualPt.Point = calcNorm;
                // Scanned results get a new default TargetOffsets instead of copied offsets.
                actualPt.SetTargetOffsets(new TargetOffsets());
            }

            reasonInvalid = null;
            return actualPt;
        }

        /// <summary>
        /// Returns false with a localized reason in three cases: an input is missing, the
        /// projection is not a single non-edge hit, or the CAD extraction lacks any of its six edge
        /// sub-points. On success calcEdgePt is non-null and lastComputedNominal is set.
        /// </summary>
        private bool DetermineLastComputedNominal(
            CADToy cad,
            PointToyBase locatorPt,
            out CADEdgePoint calcEdgePt,
            out string reasonInvalid)
        {
            reasonInvalid = string.Empty;
            calcEdgePt = null;

            if (cad == null
                || locatorPt == null)
            {
                reasonInvalid = Strings.Missing_Required_Inputs;
                return false;
            }

            // Projection runs only while no primary face path is stored. Once a path is stored,
            // later calls reuse that face even if the locator moves, until the path is cleared.
            if (string.IsNullOrEmpty(EdgePointBehaviorSettings.CadPrimaryFaceEntityPath))
            {
                // The locator's probing direction is reversed before projecting. When the locator
                // is not a PointToy, no direction list is passed.
                var pptr = ProviderStubHub.CADAnalysis.ProjectPointsToCADModels(
                    cad.Model?.Yield(),
                    null,
                    locatorPt.Point.YieldList(),
                    (locatorPt as PointToy)?.GetProbingDirection().Reverse().ToNVector3f().YieldList(),
                    new UnitsProfile(),
                    -1,
                    CancellationToken.None);

                // Only one result that lies on a face rather than an edge is accepted. An
                // unsuccessful call, no results or several results all fail.
                if (pptr?.Success != true || 
                    pptr.Results?.Count != 1 ||
                    pptr.Results[0].IsEdge)
                {
                    reasonInvalid = Strings.Point_Projection_Failed;
                    return false;
                }

                // Stored in the settings, which makes every later call skip the projection step
                // above.
                EdgePointBehaviorSettings.CadPrimaryFaceEntityPath = pptr.Results[0].FeatPath;
            }

            // Finds the edge point nearest the locator on the stored face, using the three point
            // spacing values from the settings.
            calcEdgePt = cad.Model.ExtractClosestEdgePointFromCADFaceSelection(
                false,
                new UnitsProfile(),
                locatorPt.Point,
                EdgePointBehaviorSettings.CadPrimaryFaceEntityPath,
                -1, -1,
                EdgePointBehaviorSettings.PointSpacingD1,
                EdgePointBehaviorSettings.PointSpacingD2,
                EdgePointBehaviorSettings.PointSpacingD3);

            if (calcEdgePt == null ||
                calcEdgePt.EdgePoint == null ||
                calcEdgePt.EdgePointPrimary0 == null ||
                calcEdgePt.EdgePointPrimary1 == null ||
                calcEdgePt.EdgePointPrimary2 == null ||
                calcEdgePt.EdgePointNeighbor0 == null ||
                calcEdgePt.EdgePointNeighbor1 == null)
            {
                reasonInvalid = Strings.Failed_To_Compute_Nominal_Edge_Point;
                return false;
            }

            // Prefers the parent's existing computed nominal. Otherwise a new PointToy is created
            // and linked back to the parent through MyComputable.
            lastComputedNominal = parentConstruction.GetComputedNominal();
            if (lastComputedNominal == null)
            {
                lastComputedNominal = new PointToy();
                lastComputedNominal.MyComputable = parentConstruction;
            }

            return true;
        }

        /// <summary>
        /// Runs the same nominal step as DoConstructionMethod without producing an actual point. A
        /// failure returns quietly, before lastComputedNominal is touched.
        /// </summary>
        protected override void ComputeNominalIfNeeded(InputBucketContents ib)
        {
            var locatorPt = ib.PointToyBases.FirstOrDefault();
            var cad = ib.Cads.FirstOrDefault();
            if (!DetermineLastComputedNominal(cad, locatorPt, out CADEdgePoint calcEdgePt, out string reasonFailure) )
                return;

            PointToy nomPt = (PointToy)lastComputedNominal;
            nomPt.Point = calcEdgePt.EdgePoint.point;
            nomPt.Normal = calcEdgePt.EdgePoint.normal;
        }

        /// <summary>
        /// creates the extraction mesh for use with the CloudOperations service and extraction
        /// </summary>
        /// <param name="meshes">the meshtoys to compute into the mesh</param>
        /// <param name="calcEdgePt">The CADEdgePoint result to base the point extraction from</param>
        private NMesh CreateExtractionMesh(List<MeshToy> meshes, CADEdgePoint calcEdgePt)
        {
            // The crop box is derived from the CAD edge point.
            var bb = GetBoundingBoxForEdgePoint(calcEdgePt);
            var mesh = new NMesh();

            // Every mesh is appended in world coordinates, so the bounding box crop applies in one
            // shared frame.
            foreach (var meshTy in meshes)
                mesh.Append(meshTy.GetMeshDataInWorld(false), true);

            var filtered = mesh.GetMeshFilteredToBoundingBoxes(bb.YieldList());

            // The cropped mesh is also stored on the parent construction before it is returned for
            // the search.
            parentConstruction.GetFeatureExtractionMeshOrAdd().SetMeshDataInWorld(filtered);
            return filtered;
        }

        /// <summary>
        /// creates the extraction cloud for use with the CloudOperations service and extraction
        /// </summary>
        /// <param name="clouds">the clouds to compute into the extraction cloud</param>
        /// <param name="calcEdgePt">The CADEdgePoint result to base the point extraction from</param>
        private void CreateExtractionCloud(List<GARSALIA.Data.Metrology.Physical_Toys.Cloud> clouds, CADEdgePoint calcEdgePt, out List<NVector3> combinedPts, out List<NVector3f> combinedDirs)
        {
            var allClouds = clouds.Select(cld => cld.Metadata).ToList();
            var commonMetadata = CloudMetadataHelper.GetCommonMetadata(allClouds);
            // Directions are kept only when the clouds' common metadata has the Directions flag.
            // Otherwise dirLists stays null and combinedDirs ends up null.
            bool useDirections = commonMetadata.HasFlag(CloudMetadata.Directions);

            List<NVector3>[] ptLists = new List<NVector3>[clouds.Count];
            List<NVector3f>[] dirLists = useDirections ? new List<NVector3f>[clouds.Count] : null;

            List<GARSALIA.Data.Metrology.Physical_Toys.Cloud> cloudList = clouds.ToList();
            // Each iteration writes only its own index of ptLists and dirLists, so the parallel
            // slicing needs no locking and results stay in input order.
            System.Threading.Tasks.Parallel.For(0, cloudList.Count, i =>
            {
                GARSALIA.Data.Metrology.Physical_Toys.Cloud cloud = cloudList[i];

                var (slicePts, sliceDirs) = GetCloudDataNearEdgePoint(cloud, calcEdgePt);

                ptLists[i] = slicePts;
                if (useDirections) dirLists[i] = sliceDirs;
            });

            combinedPts = null;
            combinedDirs = null;

            // If there's only one cloud, just copy reference over
            if (ptLists.Length == 1)
            {
                // With one cloud, the sliced lists are used directly without copying.
                combinedPts = ptLists[0];
                if (dirLists != null) combinedDirs = dirLists[0];
            }
            // For > 1 clouds, need to copy into new combined list
            else
            {
                // Capacity is preallocated to the total, so slices of 120 and 80 points give one
                // list of 200. Lists are appended in cloud order, which keeps points and
                // directions index-aligned.
                int totalCount = ptLists.Sum(a => a.Count);
                combinedPts = new List<NVector3>(totalCount);
                combinedDirs = useDirections ? new List<NVector3f>(totalCount) : null;

                for (int i = 0; i < ptLists.Length; i++)
                {
                    combinedPts.AddRange(ptLists[i]);
                    combinedDirs?.AddRange(dirLists[i]);
                }
            }

            // The combined data replaces whatever the parent's filtered cloud held: it is marked
            // valid, reset, given a new NTransform and then filled.
            var filteredCloud = parentConstruction.GetFilteredCloudOrAdd();
            filteredCloud.Valid = true;
            filteredCloud.Reset();
            filteredCloud.Transform = new NTransform();
            filteredCloud.AddDataInCloud(new GARSALIA.Core.Octrees.CloudData(combinedPts, combinedDirs));
        }

        public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
        {
            // Criteria come from a temporary PointBehavior that shares this parent, so an edge
            // point yields the same criteria as a plain point.
            var pt = new PointBehavior()
            {
                parentConstruction = this.parentConstruction
            };
            return pt.GetCriteriaSetInFrame(frameOfReference);
        }

        public override List<Type> ValidGdtCheckTypesForBehavior()
        {
            // Only true position, composite true position and concentricity checks are offered for
            // this behavior.
            return new List<Type> { typeof(GDTCheckTruePositionToy), typeof(GDTCheckCompositeTruePositionToy), typeof(GDTCheckConcentricityToy) };
        }
    }
}
