using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Geometry;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.CADAlignment;
using GARSALIA.Fitting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GARSALIA.Data.Metrology
{
    [Blur("AlignmentCloudToCADOrMesh", 4)]
    public class AlignmentCloudToCADOrMesh : AlignmentBehavior, IComputeRegionalValuesOutput
    {
        NScalingTransform lastAlignmentTransform;

        ProjectionTask _projectionTask;

        public override string DescriptiveName
        {
            get
            {
                return Strings.Best_Fit_to_Surface_Alignment;
            }
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            // The write order here must match the read order in the deserializing constructor:
            // base data, then the projection task, then the last alignment transform.
            s.Write(this._projectionTask);

            // This is still only here for some legacy file support.  The actual
            // saving is now done in the base class.
            s.Write(lastAlignmentTransform);
        }

        protected AlignmentCloudToCADOrMesh(BlurSerializer s)
            : base(s)
        {
            int schemaVersion = s.GetSavedSchema<AlignmentCloudToCADOrMesh>(this);

            // Fields from older schemas must still be read in their saved order so the reader
            // stays in step for the fields after them, even though the values are thrown away.
            if (schemaVersion < 4) // obselete
            {
                var obselete1 = s.ReadList<GARSALIA.Core.NVector3>();
                var obselete2 = s.ReadObjectList<IProjectionTarget>();
            }

            if (schemaVersion > 0 && schemaVersion < 3) // obselete
            {
                var obselete3 = s.ReadObjectList<ProbeOffsetCompensationBundle>();
            }
            else if (schemaVersion == 3) // last schema version that saved this particular field
            {
                var obselete4 = s.ReadObject();
            }
            else if (schemaVersion > 3)
            {
                // Schema 4 and later read the projection task saved by Serialize; schemas 1 to 3
                // read a field that is discarded, and schema 0 stored neither.
                _projectionTask = (ProjectionTask)s.ReadObject();
            }

            if (schemaVersion > 1)
            {
                // The last alignment transform is only present from schema 2 onward, so schemas 0
                // and 1 leave it null.
                this.lastAlignmentTransform = (NScalingTransform)s.ReadObject();
            }
        }

        /// <summary>
        /// This override makes the helpers container.
        /// </summary>
        /// <param name="align">alignment that we are add the containers to</param>
        public override void MakeInputContainers(Alignment align)
        {
            base.MakeInputContainers(align);

            align.GetHelperInputBucketOrAdd();
        }

        public AlignmentCloudToCADOrMesh() : base()
        {
            Settings = new AlignmentCloudtoCADOrMeshSettings();
        }

        public AlignmentCloudtoCADOrMeshSettings TypedSettings
        {
            get { return (AlignmentCloudtoCADOrMeshSettings)Settings; }
        }

        /// <summary>
        /// Performs the alignment and returns the transform and the inputs of the alignment
        /// As described in the spec, the transform is the transform from the toys to the aligned space
        /// This method modifies the results container when at the end of the computation
        /// No changes are made to the building. Marking things false dirty is handled in some other place.
        /// </summary>
        public override (NScalingTransform, Dictionary<Instrument, NTransform>, string) PerformAlignment(ComputeInformation computeInfo, Alignment align)
        {
            // Clear out any projection tasks from the previous iteration
            this._projectionTask = null;

            var toyRemover = computeInfo.ToyRemover;
            var bld = (MetrologyBuilding)computeInfo.Building;
            var cancelToken = computeInfo.CancellationToken;

            //license blocking
            if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
            {
                return (null, null, Strings.License_does_not_include_cloud_operations);
            }

            if (TypedSettings.MakeColoredCloud)
            {
                var coloredCld = align.GetColoredCloudOrAdd(); // make sure this exists, if not we will just make it now
            }
            else
            {
                align.DeleteColoredCloud(toyRemover);
            }

            NScalingTransform helperVertexTransform = ComputeHelperPointsTransform(align);

            if (TypedSettings.OnlyPerformHelperPointsAlignment)
            {
                // just the helper point alignment transform to be returned
                align.ClearResults();
                // In helper-only mode the results are cleared, because no surface projection is
                // run to refresh them.
                return (helperVertexTransform, null, null);
            }

            var cldData = HarvestInputs(bld, align, true, out HashSet<CADToy> nominalCads, out HashSet<MeshToy> nominalMeshes, out NMesh projectionMesh, out List<Cloud> actualClouds, out HashSet<MeshToy> actualMeshes);

            // There must be at least one actual cloud or mesh. Mixing clouds and meshes is
            // rejected below, because each run aligns either a cloud or a mesh but never both.
            int actualsCnt = actualMeshes.Count + actualClouds.Count;
            if (actualsCnt < 1)
            {
                return (null, null, Strings.Invalid_inputs);
            }

            if (actualMeshes.Any() && actualClouds.Any())
            {
                return (null, null, Strings.Invalid_inputs);
            }
            if (projectionMesh.Faces.Count == 0)
            {
                return (null, null, Strings.Invalid_nominal_data);
            }


            List<PhysicalToy> nominalToys = new List<PhysicalToy>(nominalCads);
            nominalToys.AddRange(nominalMeshes);

            List<PhysicalToy> actualToys = new List<PhysicalToy>(actualClouds);
            actualToys.AddRange(actualMeshes);

            //use snapshot/dirty mechanism, no longer make a compute context
            align.VerifyIntegrityAndInitializeSnapshots(bld, nominalToys, actualToys, out bool fail, out Dictionary<Instrument, NTransform> actualInsts);
            if (fail)
            {
                return (null, null, Strings.Failed_to_compute_alignment);
            }

            BoundingBox bbox = null;
            bool cloudExists = false;
            NMesh aggregateMesh = null;

            if (actualClouds.Count > 0)
            {
                cloudExists = true;
                //we have a cloud
                string propertyIssue = GARSALIA.Data.Metrology.Physical_Toys.Cloud.CloudOffsetsMustBeZero(actualClouds);
                if (propertyIssue != null)
                {
                    return (null, null, propertyIssue);
                }

                // Fewer than 6 cloud points are refused before any fitting is attempted.
                if (cldData.Points.Count < 6)
                {
                    //Insufficient samples
                    return (null, null, Strings.Insufficient_Data);
                }

                cldData.Points.GetMinMaxComponents(out NVector3 min, out NVector3 max);
                bbox = new BoundingBox(ref min, ref max);
            }
            else
            {
                //we have a mesh
                //no longer should any clouds exist

                if (actualMeshes.Any(mesh => !mesh.Valid))
                {
                    return (null, null, Strings.Invalid_inputs);
                }

                //check for conflicts
                HashSet<MeshToy> mt = new HashSet<MeshToy>(nominalMeshes);
                // A mesh that is both a nominal and an actual would be fitted to itself, so any
                // overlap between the two sets is rejected.
                mt.IntersectWith(actualMeshes);
                if (mt.Any())
                {
                    return (null, null, Strings.Invalid_inputs);
                }

                //make the mesh that matches the input
                aggregateMesh = new NMesh();
                foreach (MeshToy mesh in actualMeshes)
                {
                    // Each actual mesh is combined in world coordinates, so meshes with different
                    // placements share one frame before they are fitted.
                    aggregateMesh.Append(mesh.GetMeshDataInWorld(true), true);
                }

                bbox = aggregateMesh.GetBoundingBox();
            }

            // One twentieth of the largest dimension of the actual data; a 1000-unit box gives 50.
            // This is the RMS limit used to judge whether the current placement is close enough to
            // skip a reset.
            double initialAlignmentDistanceThreshold = bbox.GetLargestDimension() / 20.0;


            MeshToy projectionMT = new MeshToy(projectionMesh);

            // fit aggregate mesh data into our aggregate cad using an initial alignment.
            // won't be the final alignment, but checks how sane the transform is and 
            // determines whether we need to use the alignment error or not
            bool needsAlignmentReset = helperVertexTransform == null;
            if (needsAlignmentReset)
            {
                ProjectionSettings ps = new ProjectionSettings(TypedSettings.SurfaceOffset, 0, false, 0, 0);

                var projection = new ProjectionTask(new List<IProjectionTarget>() { projectionMT }, ps);

                bool projectionSuccess;
                List<ProjectionData> results;
                if (cloudExists) // project the cloud
                {
                    // determine how to tune for accuracy vs speed
                    var thinnedCld = new CloudDataset(cldData);
                    // At most 200 points are projected here, because this is only a rough check of
                    // the starting position and does not need the full cloud.
                    thinnedCld.GetLimitedSubset(200);

                    projectionSuccess = projection.DoProjection(null, null, null, null, thinnedCld, cancelToken);
                    // If the projection returned a different number of results than the points
                    // given, the RMS would describe a different set, so the check is treated as
                    // failed.
                    if (projection.Results.Count != thinnedCld.Points.Count)
                    {
                        projectionSuccess = false;
                    }
                }
                else // project the mesh vertices
                {
                    List<NVector3> pointsToProject = aggregateMesh.Vertices.ToList();
                    pointsToProject.GetLimitedSubset(200);

                    List<NVector3f> meshNormals = null;
                    // Normals are used only when there is one per vertex; otherwise the two lists
                    // could not be thinned to matching entries.
                    if (aggregateMesh.Normals.Count == aggregateMesh.Vertices.Count)
                    {
                        meshNormals = aggregateMesh.Normals.Select(n => n.ToNVector3f()).ToList();
                    }
                    // Both lists are thinned by the same call with the same limit, so the normals
                    // are meant to stay paired with the vertices by index.
                    meshNormals?.GetLimitedSubset(200);

                    projectionSuccess = projection.DoProjection(pointsToProject, meshNormals, null, null, null, cancelToken);
                }
                results = projection.Results;

                cancelToken.ThrowIfCancellationRequested();

                if (projectionSuccess)
                {
                    // The reset flag stays true when the projection fails, so a failed trial
                    // projection always forces the full alignment to start over. Otherwise it is
                    // true only when the RMS of the trial distances exceeds one twentieth of the
                    // largest bounding-box side; for example, a 400-unit part gives a threshold of
                    // 20.
                    needsAlignmentReset = (results.Select(reallyThinnedResult => reallyThinnedResult.SignedDistance).ToArray().RMS() > initialAlignmentDistanceThreshold);
                }
            }

            if (helperVertexTransform != null)
            {
                // The helper transform is applied to the working copy of the data before the
                // surface fit, so the fit result describes only the remaining motion after the
                // helper step.
                cldData?.Transform(helperVertexTransform);
                aggregateMesh?.Transform(helperVertexTransform);
            }

            // If outlier rejection is off, double.MaxValue is passed so that no point is rejected
            // by distance.
            double rejectionThreshold = TypedSettings.RejectOutliers ? TypedSettings.RejectOutliersTolerance : double.MaxValue;
            var cad = ProviderStubHub.CADAlignment;

            CADAlignmentResults cadAlignResults;
            if (cloudExists) // align cloud to mesh
            {
                cadAlignResults = cad.DoCloudToMeshAlignment(cancelToken, projectionMesh, cldData.Points, cldData.Directions, rejectionThreshold, TypedSettings.SurfaceOffset, TypedSettings.RepeatAlignmentCount, false, needsAlignmentReset);
            }
            else // align mesh to mesh
            {
                cadAlignResults = cad.DoMeshToMeshAlignment(cancelToken, aggregateMesh, projectionMesh, rejectionThreshold, TypedSettings.SurfaceOffset, TypedSettings.RepeatAlignmentCount, needsAlignmentReset);
            }
            // This is stored before the success check, so a failed fit still replaces the saved
            // transform.
            this.lastAlignmentTransform = cadAlignResults.Result;

            cancelToken.ThrowIfCancellationRequested();

            if (!cadAlignResults.Success)
            {
                return (null, null, Strings.Failed_to_compute_alignment);
            }

            // Apply the alignments
            if (cloudExists)
            {
                cldData.Transform(cadAlignResults.Result);
                ProjectToCadAndMesh(nominalCads, nominalMeshes, cldData, null, null, cancelToken);
            }
            else
            {
                aggregateMesh.Transform(cadAlignResults.Result);

                var thinnedVecs = aggregateMesh.Vertices.ToList();
                // The final projection uses MaxPointCount from the settings, while the earlier
                // rough check uses a fixed limit of 200.
                thinnedVecs.GetLimitedSubset(TypedSettings.MaxPointCount);
                List<NVector3f> meshNormals = null;
                if (aggregateMesh.Normals.Count == aggregateMesh.Vertices.Count)
                {
                    meshNormals = aggregateMesh.Normals.Select(n => n.ToNVector3f()).ToList();
                }
                if (meshNormals != null)
                {
                    meshNormals.GetLimitedSubset(TypedSettings.MaxPointCount);
                }
                ProjectToCadAndMesh(nominalCads, nominalMeshes, null, thinnedVecs, meshNormals, cancelToken);
            }

            // The helper transform is applied first and the fit result second, so the returned
            // transform maps the raw data all the way to the aligned pose.
            NScalingTransform outtf = helperVertexTransform != null ? cadAlignResults.Result * helperVertexTransform : cadAlignResults.Result;

            // Tell the toy last fit results what just happened. This is something done in the toy's alignment computation.
            align.LastFitResults = new FitResults(_projectionTask.Results.Select(result => result.SignedDistance));
            if (TypedSettings.MakeColoredCloud)
            {
                // True is passed because this runs inside the compute sweep, so no further sweep
                // is requested.
                MakeColoredCloud(align, true);
            }

            return (outtf, null, null);
        }


        /// <summary>
        /// Combines all nominal data into a mesh
        /// </summary>
        /// <param name="bld">building</param>
        /// <param name="cadToys">nominal cads to be combined</param>
        /// <param name="meshToys">nominal meshes to be combined</param>
        /// <returns>combined nominal mesh</returns>
        private static NMesh MakeAggregateMesh(MetrologyBuilding bld, IEnumerable<CADToy> cadToys, IEnumerable<MeshToy> meshToys)
        {
            var units = bld.Converter.BuildingUnits;
            NMesh aggregateMesh = new NMesh();
            foreach (CADToy cad in cadToys)
            {
                aggregateMesh.Append(cad.Model.CreateMeshFromCADTessellation(units, new GARSALIA.CAD.CADTessellationParams(), false, IntPtr.Zero, out NTransform tn, true, out _), true);
            }
            foreach (MeshToy mesh in meshToys)
            {
                aggregateMesh.Append(mesh.GetMeshDataInWorld(true), true);
            }

            return aggregateMesh;

        }

        /// <summary>
        /// Harvests the nominal and actual toys residing within the alignment container. Merges actual clouds into some specified count, and optionally makes an aggregate mesh for projection
        /// </summary>
        /// <param name="bld">building within which alignment resides</param>
        /// <param name="align">alignment being harvested from</param>
        /// <param name="makeAggregateMesh">bool for whether we will be making an aggregate mesh or not</param>
        /// <param name="nominalCads">nominal cad output</param>
        /// <param name="nominalMeshes">nominal mesh output</param>
        /// <param name="projectionMesh">combines all nominal cads and meshes together, or null depending on the bool</param>
        /// <param name="actualClouds">actual clouds being harvested</param>
        /// <param name="actualMeshes">actual meshes being harvested</param>
        CloudDataset HarvestInputs(MetrologyBuilding bld, Alignment align, bool makeAggregateMesh, out HashSet<CADToy> nominalCads, out HashSet<MeshToy> nominalMeshes, out NMesh projectionMesh, out List<Cloud> actualClouds, out HashSet<MeshToy> actualMeshes)
        {
            HashSet<Toy> nominalToys = align.GetNominalInputBucket(false).GetChildToysAndDrillContainers();
            nominalCads = nominalToys.GetSpecificToys<CADToy>();
            nominalMeshes = nominalToys.GetSpecificToys<MeshToy>();
            projectionMesh = makeAggregateMesh ? MakeAggregateMesh(bld, nominalCads, nominalMeshes) : null;

            actualClouds = align.GetInputClouds();
            var mergedMetadata = CloudMetadataHelper.GetCommonMetadata(actualClouds.Select(cld => cld.Metadata).ToList());
            // Clouds are merged into the dataset only when their common metadata has the ZPlanar
            // flag.
            var mergeCloudInCldData = mergedMetadata.HasFlag(CloudMetadata.ZPlanar);
            // merge all the actual toys into one cloud in the world, while maintaining the directions through the merge
            var cldData = Cloud.GetSubsetFromMultipleCloudsInWorld(actualClouds, TypedSettings.MaxPointCount, mergeCloudInCldData, false, false, false);

            actualMeshes = align.GetActualInputBucket(false).GetChildToysOfTypeAndDrillContainers<MeshToy>();


            return cldData;
        }

        public List<Toy> OnCreateColoredCloudSettingChanged(MetrologyBuilding bld, Alignment align, bool deleteUnneededItems = true)
        {
            var items = new List<Toy>();
            if (!TypedSettings.MakeColoredCloud)
            {
                Cloud coloredCld = align.GetColoredCloud();
                if (coloredCld == null)
                {
                    return items;
                }
                if (deleteUnneededItems)
                {
                    align.DeleteColoredCloud(new ToyRemover(bld));
                }

                // The coloured cloud is still returned after it is deleted, so the caller can tell
                // what changed.
                items.Add(coloredCld); //still need to tell it that it was changed
            }
            else
            {
                Cloud newCc = MakeColoredCloud(align, false);

                // the ToyCleaned will take care of updating the environment and updating toys properly
                bld.AddNotificationToQueue(new ToyCleaned(newCc));
            }

            // tell the UI that this alignment needs updating.
            bld.OnToyUpdate(align);
            return items;
        }

        #region IComputeRegionalValuesOutput Members

        public List<NVector3> GetDeltasForRegion(NVector3 center, double radius)
        {
            // This returns an empty list before any alignment has run, or after a run that stopped
            // before projecting.
            if (_projectionTask == null)
            {
                return new List<NVector3>();
            }

            // Each delta is the unit projection direction scaled by the signed distance, so points
            // inside the surface give vectors pointing the other way.
            return _projectionTask.GetProjectionDataInsideSphere(center, radius).Select(data => data.UnitVector * data.SignedDistance).ToList();
        }

        #endregion

        #region IFitOutput Members

        public (bool X, bool Y, bool Z) GetComponentsInUse()
        {
            return (true, true, true);
        }

        #endregion

        /// <summary>
        /// Projects the data to the cad and mesh alignment result.
        /// 
        /// Projects to all the toys, including the physical clouds.
        /// </summary>
        /// <param name="cads">Nominal cads.</param>
        /// <param name="meshes">Nominal meshes.</param>
        /// <param name="cldData">Cloud results</param>
        /// <param name="vecs">List of meshVerts</param>
        /// <param name="dirsPartToInst">List of mesh normals</param>
        void ProjectToCadAndMesh(IEnumerable<CADToy> cads, IEnumerable<MeshToy> meshes, CloudDataset cldData, List<NVector3> vecs, List<NVector3f> dirsPartToInst, CancellationToken cancelToken)
        {
            // Here a rejection tolerance of 0 means outlier rejection is off, unlike the alignment
            // call above, which uses double.MaxValue for the same purpose.
            ProjectionSettings ps = new ProjectionSettings(TypedSettings.SurfaceOffset, TypedSettings.RejectOutliers ? TypedSettings.RejectOutliersTolerance : 0, false, 0, 0);
            List<IProjectionTarget> projToys = new List<IProjectionTarget>(cads);
            projToys.AddRange(meshes);
            this._projectionTask = new ProjectionTask(projToys, ps);
            this._projectionTask.DoProjection(vecs, dirsPartToInst, null, null, cldData, cancelToken);
        }


        public override List<List<int>> GetOutlierIndices(MetrologyBuilding bld, Alignment align, List<Cloud> inputClouds, double outlierThreshold)
        {
            // False is passed so no nominal mesh is built here, since these outliers are found by
            // projecting onto the nominal toys directly.
            var cad = HarvestInputs(bld, align, false, out HashSet<CADToy> nominalCads, out HashSet<MeshToy> nominalMeshes, out NMesh _, out List<Cloud> _, out HashSet<MeshToy> _);

            var projTargets = new List<IProjectionTarget>(nominalCads);
            projTargets.AddRange(nominalMeshes);

            ProjectionSettings ps = new ProjectionSettings(TypedSettings.SurfaceOffset, 0, false, 0, 0);
            ProjectionTask projection = new ProjectionTask(projTargets, ps);
            projection.DoProjection(null, null, null, inputClouds, null);

            return projection.GetOutlierIndices(outlierThreshold);
        }


        Cloud MakeColoredCloud(Alignment align, bool calledFromWithinSweep)
        {
            Cloud cc = align.GetColoredCloudOrAdd();
            if (!calledFromWithinSweep)
            {
                // Outside a sweep, a sweep is requested so the coloured cloud gets filled once the
                // alignment is computed again.
                align.GetBuilding().ComputeEngine.DemandSweep();
            }

            // With no projection from a previous run, the cloud is returned as it is and is not
            // filled with errors.
            if (_projectionTask == null)
            {
                // no point in doing alignment, return the colored cloud as is
                return cc;
            }

            Cloud.FillColoredCloudWithErrors(cc, _projectionTask.Results, null, ComparisonSettings.ProjectionMode.ProjectToReference);

            return cc;
        }


        static NScalingTransform ComputeHelperPointsTransform(Alignment align)
        {
            var helpers = align.GetHelperInputBucket();
            if (helpers == null)
            {
                return null;
            }
            List<Construction> pointConstructions = helpers.GetChildToysOfTypeAndDrillContainers<Construction>().Where(c => c.Behavior is PointBehavior).ToList();
            if (pointConstructions.Any() == false)
            {
                return null;
            }

            var points = pointConstructions.Select(pointConst => new
            {
                pointConst,
                nomPt = pointConst.GetNominalOrComputedNominal() as PointToy
            }).Select(a => new
            {
                a.pointConst,
                a.nomPt,
                actPt = a.pointConst.GetActualPhysicalToy() as PointToy
            }).Where(a => a.nomPt != null && a.actPt != null && a.nomPt.Valid && a.actPt.Valid).Select(a => new BestFitPoint
            {
                name = a.pointConst.Name,
                nominal = a.nomPt.GetReduciblePoint(),
                actual = a.actPt.GetReduciblePoint()
            });

            // If the approximate fit fails, null is returned, and the caller then treats it the
            // same as having no helper points.
            if (AlignmentBehavior.PerformApproximateAlignment(points.ToList(), out NScalingTransform tf, out FitResults _, out ErrorSet? _) == false)
            {
                return null;
            }

            return tf;
        }

    }
}
