/*
 * Projects measured data onto a set of projection targets and keeps, for each input point, the
 * projected point, normal and signed distance. Inputs can be bare vectors, point toys, clouds or
 * an instrument-space cloud dataset. DoProjection packs them into ProjectionData records and maps
 * each distinct target offset to a byte index. It then optionally drops points far from the CAD
 * bounding boxes, projects to non-CAD targets and then to CAD, and finally compacts away failed or
 * out-of-tolerance records. The CAD preparation (bounding boxes, edge lines) is built once per
 * instance behind _cadPrepped and needs _indexToOffsetMap to be set first. The class is also
 * itself an IProjectionTarget, so a task can stand in as a target for another caller.
 */
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GARSALIA.Data.Metrology.Projection
{
    [Blur("ProjectionTask", 3)]
    public partial class ProjectionTask : IBlurSerializable, IProjectionTarget
    {
        /// <summary>
        /// Sentinel stored in ProjectionSourceIndex to mark a record that failed to project or was
        /// filtered out; RemoveUnwantedStuff and FilterToBoundingBoxesCadOnly drop records carrying
        /// it.
        /// </summary>
        const int FailedProjectionIndex = -1;

        /// <summary>
        /// Per CAD model: either a single grown box, or a combined envelope at index 0 followed by
        /// the per-feature boxes; IsPointInBoundingBoxes relies on this layout.
        /// </summary>
        Dictionary<CADModel, List<BoundingBox>> _faceBoundingBoxes;
        /// <summary>
        /// Filled by background edge tasks in PrepareCadIfNeeded with the boundary edges of each
        /// model that are not shared between faces.
        /// </summary>
        Dictionary<CADModel, List<Line>> _edges;
        /// <summary>
        /// Holds the edge boxes grown by EdgeFilterThreshold, or, in curved-edge mode, the
        /// outlier-rejection boxes built from the curve segments.
        /// </summary>
        Dictionary<CADModel, List<BoundingBox>> _edgeBoundingBoxes;
        /// <summary>
        /// Set once PrepareCadIfNeeded has run, so later projections on the same instance reuse the
        /// prepared boxes and edges.
        /// </summary>
        bool _cadPrepped;

        readonly List<IProjectionTarget> _projectionTargets;
        readonly ProjectionSettings _projectionSettings;
        /// <summary>
        /// Keyed by model so CAD projection results can be traced back to the toy; stays null when
        /// no target is a CADToy, which several methods test for.
        /// </summary>
        readonly Dictionary<CADModel, CADToy> _cadMap;
        /// <summary>
        /// Optional restriction of each CAD toy to a set of feature paths; when a toy is missing,
        /// all paths of its model are used during preparation.
        /// </summary>
        Dictionary<CADToy, HashSet<string>> _elementPaths;
        /// <summary>
        /// Non-null switches on curved-edge mode (CadEdgeCurveMode): CAD projection goes to edges
        /// and the bounding boxes come from these point lists.
        /// </summary>
        Dictionary<CADModel, Dictionary<string, List<NVector3>>> _curveElements;
        /// <summary>
        /// NaN means the smallest error should win (SmallestErrorShouldWin); ProjectPointInternal
        /// sets it to NaN for vectors and to double.MaxValue for point toys.
        /// </summary>
        double _closestDist = double.NaN;
        /// <summary>
        /// Largest target offset plus outlier tolerance plus surface offset, used to grow the CAD
        /// bounding boxes; -1 until preparation computes it.
        /// </summary>
        double _maxOffset = -1;
        /// <summary>
        /// EdgeFilterThreshold squared, e.g. a threshold of 0.5 stores 0.25; -1 until edge
        /// filtering is enabled.
        /// </summary>
        double _edgeDistThresholdSquared = -1;
        /// <summary>
        /// Number of distinct projection sources, used to size the per-source lists in
        /// GetOutlierIndices; -1 means it is computed lazily from the results.
        /// </summary>
        int _maxProjectionSourceCount = -1;

        List<ProjectionData> _results;
        /// <summary>
        /// Inverse of the offset-to-index map built during projection; ProjectionData stores only
        /// the byte index and GetPlanarOffset/GetRadialOffset look the value up here.
        /// </summary>
        Dictionary<byte, double> _indexToOffsetMap;
        /// <summary>
        /// Reset to null by ProjectPointInternal before each single-point projection.
        /// </summary>
        string _cadProjectionFeaturePathOrNull;

        #region Constructors

        /// <summary>
        /// A PointGroupToy target is replaced by its ordered child targets, so each projection
        /// target index refers to a leaf target. Settings default to a fresh ProjectionSettings
        /// when none are passed.
        /// </summary>
        public ProjectionTask(IEnumerable<IProjectionTarget> projectionTargets, ProjectionSettings? projectionSettings = null, Dictionary<CADToy, HashSet<string>> cadElementPaths = null)
        {
            _projectionSettings = projectionSettings ?? new ProjectionSettings();

            _projectionTargets = new List<IProjectionTarget>();
            foreach (IProjectionTarget pt in projectionTargets)
            {
                PointGroupToy ptPts = pt as PointGroupToy;
                if (ptPts != null)
                {
                    // Expanding in place keeps the children in the group's own order, which target
                    // indices depend on.
                    _projectionTargets.AddRange(ptPts.GetSpecificChildToysAndDrillContainersOrdered<IProjectionTarget>());
                }
                else
                {
                    _projectionTargets.Add(pt);
                }
            }

            List<CADToy> cadToys = _projectionTargets.OfType<CADToy>().ToList();
            if (cadToys.Any())
            {
                // ToDictionary throws if two CAD toys share the same model, so each model may
                // appear at most once.
                _cadMap = cadToys.ToDictionary(cadToy => cadToy.Model, cadToy => cadToy);
                _elementPaths = cadElementPaths;
            }

            _results = new List<ProjectionData>();
        }

        /// <summary>
        /// Must be called before the first projection, since PrepareCadIfNeeded chooses between
        /// face and curve-edge boxes only once.
        /// </summary>
        public void SetCurvedEdgeMode(Dictionary<CADModel, Dictionary<string, List<NVector3>>> curveElements)
        {
            _curveElements = curveElements;
        }

        #endregion Constructors

        #region Serialization

        /// <summary>
        /// Reads fields in the same order Serialize writes them, upgrading older saved schemas as
        /// it goes; schema 3 is current.
        /// </summary>
        private ProjectionTask(BlurSerializer s)
        {
            int reloadedSchema = s.GetSavedSchema(typeof(ProjectionTask));

            _projectionTargets = s.ReadObjectList<IProjectionTarget>();
            _projectionSettings = (ProjectionSettings)s.ReadObject();
            _cadMap = s.ReadDictionaryObOb<CADModel, CADToy>();

            _indexToOffsetMap = s.ReadDictionary<byte, double>();

            // Schemas below 3 stored results in an older layout that is converted record by
            // record.
            if (reloadedSchema < 3)
            {
                List<ProjectionData_FromProjectionTaskSchema2> pdList = s.ReadList<ProjectionData_FromProjectionTaskSchema2>();
                _results = pdList.Select(d => d.GetProjectionData()).ToList();
            }
            else
            {
                _results = s.ReadList<ProjectionData>();
            }

            // Schemas below 2 held two extra booleans that are read and discarded to keep the
            // stream position aligned.
            if(reloadedSchema<2)
            {
                //skip bools
                s.ReadBool();
                s.ReadBool();
            }

            // Element paths were added in schema 1, so schema 0 data leaves _elementPaths null.
            if (reloadedSchema > 0)
            {
                _elementPaths = s.ReadDictionaryObHashsetOfString<Dictionary<CADToy, HashSet<string>>, CADToy>();
            }

            // Each record is upgraded independently, so the conversion runs in parallel and writes
            // each slot back by index.
            if (reloadedSchema < 2)
            {
                Parallel.For(0, _results.Count, i => 
                {
                    ProjectionData pd = _results[i];
                    pd.UpdateToSchema2Format();
                    _results[i] = pd;
                });
            }
        }

        /// <summary>
        /// The write order here must match the read order in the deserializing constructor for
        /// schema 3.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.WriteObjects(_projectionTargets);
            s.Write(_projectionSettings);
            s.WriteDictionaryObOb(_cadMap);
            s.Write(_indexToOffsetMap);

            s.Write(_results); //ProjectionData

            //Schema 1
            s.WriteDictionaryObHashsetOfString(_elementPaths);
        }
        #endregion Serialization

        #region Projection
        /// <summary>
        /// Returns true with empty results when there are no targets or no points, and false only
        /// when a projection step fails. Every source is packed into one array, offsets are
        /// indexed, CAD is prepared, an optional CAD-only bounding-box filter runs, then projection
        /// and final cleanup.
        /// </summary>
        public bool DoProjection(List<NVector3> vecs, List<NVector3f> dirsPartToInst, List<PointToy> pointToysToProject, List<Cloud> cloudsToProject = null, CloudDataset additionalCloudData = null, CancellationToken cancelToken = default)
        {
            //For projecting to enumerable List

            _results.Clear();
            // No targets means nothing to project to; the cleared results are a success, not a
            // failure.
            if (_projectionTargets.Count == 0)
            {
                return true;
            }

            // Total slots needed across all four sources; a null source contributes zero.
            int numPts = (vecs?.Count ?? 0) + (pointToysToProject?.Count ?? 0) + (cloudsToProject != null ? cloudsToProject.Sum(cld => cld.PointCount) : 0) + (additionalCloudData?.Points.Count ?? 0);
            if (numPts == 0)
            {
                return true;
            }
            // Starting from the dataset's map keeps the dataset's own per-point byte indices
            // valid, and new offsets get the next free indices.
            Dictionary<double, byte> tempOffsetToIndexMap;
            if (additionalCloudData != null)
            {
                tempOffsetToIndexMap = new Dictionary<double, byte>(additionalCloudData.GetOffsetToIndexMap);
            }
            else
            {
                tempOffsetToIndexMap = new Dictionary<double, byte>();
            }
            // Next index to hand out, e.g. a dataset map with two entries makes new offsets start
            // at index 2.
            byte tempOffsetIdx = (byte)tempOffsetToIndexMap.Count;

            //Put all our stuff in an array. 
            ProjectionData[] tempResults = new ProjectionData[numPts];
            int destinationIndex = 0; //keep track of where we are in the output

            // Returns the existing index for an offset or assigns the next one. With a map {0→0,
            // 0.5→1}, ComputeIndex(0.5) returns 1 and ComputeIndex(1.0) adds it as 2.
            byte ComputeIndex(double offset)
            {
                if (tempOffsetToIndexMap.TryGetValue(offset, out byte idx))
                    return idx;
                idx = tempOffsetIdx++;
                tempOffsetToIndexMap.Add(offset, idx);
                return idx;
            }

            //Either we have vectors and are projecting those, 
            //or we do not and are calculating for toys or clouds
            if (vecs != null)
            {
                // Vectors carry no offset, so both planar and radial indices point at offset 0.
                byte idx = ComputeIndex(0);
                Parallel.For(0, vecs.Count, i =>
                    {
                        // The source index is the position in vecs, which ProjectPoints later uses
                        // to place each output.
                        ProjectionData pd = new ProjectionData(vecs[i], dirsPartToInst?[i] ?? NVector3f.Invalid, i, idx, idx);
                        pd.SetSourceIsVector();
                        tempResults[i] = pd;
                    });

                // For vectors each point is its own source.
                _maxProjectionSourceCount = vecs.Count;
                destinationIndex = vecs.Count;
            }

            //We run with either toys or clouds.  (or both)
            if (pointToysToProject != null)
            {
                for(int i = 0; i < pointToysToProject.Count; i++)
                {
                    PointToy pt = pointToysToProject[i];

                    NVector3 location = pt.Point;
                    NVector3 direction = pt.GetProbingDirection();
                    direction = direction.Reverse(); //go from toward tool to toward part
                    // Planar and radial target offsets are indexed separately, so one toy can
                    // refer to two different map entries.
                    ProjectionData pd = new ProjectionData(location, direction.ToNVector3f(), i, ComputeIndex(pt.GetTargetOffset()), ComputeIndex(pt.GetTargetOffsetRadial()));
                    pd.SetSourceIsPointToy();
                    pd.ProjectionSourcePoint = pt;
                    tempResults[i] = pd;
                }
                // Keeps the largest source count seen across input kinds.
                if (pointToysToProject.Count > _maxProjectionSourceCount)
                {
                    _maxProjectionSourceCount = pointToysToProject.Count;
                }

                // Cloud points are written after this position.
                destinationIndex += pointToysToProject.Count;
            }

            if (cloudsToProject != null)
            {
                for(int cloudIdx = 0; cloudIdx < cloudsToProject.Count; cloudIdx++)
                {
                    Cloud cld = cloudsToProject[cloudIdx];
                    List<NVector3> inWrld = cld.GetAllPointsInWorldFrame();
                    List<NVector3f> dirInWrld = cld.GetAllDirectionsInWorldFrame();
                    // Every point of a cloud shares that cloud's planar and radial offset indices.
                    byte planarIdx = ComputeIndex(cld.PlanarOffset);
                    byte radialIdx = ComputeIndex(cld.RadialOffset);
                    // Each point records the cloud index as its source and its own position in the
                    // cloud, which GetOutlierIndices reports.
                    Parallel.For(0, cld.PointCount, cldPtIdx =>
                        {
                            ProjectionData pd = new ProjectionData(inWrld[cldPtIdx], dirInWrld?[cldPtIdx] ?? NVector3f.Invalid, cloudIdx, planarIdx, radialIdx, cldPtIdx);
                            pd.SetSourceIsCloud();
                            tempResults[destinationIndex + cldPtIdx] = pd;
                        });
                    destinationIndex += cld.PointCount;
                }

                if (cloudsToProject.Count > _maxProjectionSourceCount)
                {
                    _maxProjectionSourceCount = cloudsToProject.Count;
                }
            }

            if (additionalCloudData != null)
            {
                byte zeroIndex = 0;
                // A zero-offset index is only registered when the dataset lacks one of its
                // per-point index lists and a fallback is needed.
                if (additionalCloudData.PlanarOffsetIndices == null ||
                    additionalCloudData.RadialOffsetIndices == null)
                {
                    zeroIndex = ComputeIndex(0);
                }

                //A single "Cloud" that has already been transformed into instrument space!
                bool haveDirs = additionalCloudData.Directions != null && additionalCloudData.Directions.Count == additionalCloudData.Points.Count;
                // Directions are used only when there is exactly one per point; otherwise every
                // point gets an invalid direction.
                Parallel.For(0, additionalCloudData.Points.Count, i =>
                    {
                        //Generate ProjectionData. Include all the data we might need for vector2 projection
                        ProjectionData pd = new ProjectionData(additionalCloudData.Points[i],
                                                   haveDirs ? additionalCloudData.Directions[i] : NVector3f.Invalid,
                                                   0,
                                                   additionalCloudData.PlanarOffsetIndices?[i] ?? zeroIndex,
                                                   additionalCloudData.RadialOffsetIndices?[i] ?? zeroIndex,
                                                   i);
                        pd.SetSourceIsCloudDataset();
                        tempResults[destinationIndex + i] = pd;
                    });

                // The dataset is a single source with index 0, so at least one source must be
                // counted.
                if (_maxProjectionSourceCount < 1)
                {
                    _maxProjectionSourceCount = 1;
                }
            }

            //Get a dictionary of indices to offset map
            _indexToOffsetMap = tempOffsetToIndexMap.ToDictionary(e => e.Value, e => e.Key);

            //Prepare for things we are actually projecting to, filters, tolerances, etc.
            Task cadPrepTask = PrepareCadIfNeeded();

            //Move the data around based on settings
            if (_projectionSettings.OutlierRejectionTolerance > 0 &&
                _projectionTargets.Count == _cadMap?.Count) //Only aplicable to CAD-only projection tasks
            {
                //See if a lot of points are able to be excluded
                FilterToBoundingBoxesCadOnly(tempResults);
            }
            else
            {
                //Add all the points
                _results = new List<ProjectionData>(tempResults);
            }

            // This call passes three times MaxPointCount; RemoveUnwantedStuff later passes
            // MaxPointCount itself after outliers are dropped.
            if (_projectionSettings.MaxPointCount > 0)
            {
                //If we have a limit, limit it!
                _results.GetLimitedSubset(3 * _projectionSettings.MaxPointCount);
            }

            //Finish getting CAD ready
            cadPrepTask?.Wait();

            // The edge tasks must finish before projection, since the edge lists and boxes are
            // filled by them.
            if (!DoProjection())
            {
                return false;
            }

            // Compacts the results, removing failed, unprojected and out-of-tolerance records.
            return RemoveUnwantedStuff();
        }

        /// <summary>
        /// Throws on an invalid point; the offset map holds only index 0 with offset 0 because a
        /// bare vector has no target offset.
        /// </summary>
        public bool ProjectPoint(NVector3 point, NVector3f dirPartToInst)
        {
            if (!point.IsValid())
            {
                throw new InvalidOperationException("Must provide a valid point to project!");
            }
            // Set before ProjectPointInternal because PrepareCadIfNeeded reads the largest offset
            // from this map.
            _indexToOffsetMap = new Dictionary<byte, double>
            {
                { 0, 0 }
            };
            return ProjectPointInternal(point, dirPartToInst, false);
        }

        /// <summary>Projects a bare point without a known direction to the instrument.</summary>
        public bool ProjectPoint(NVector3 point) => ProjectPoint(point, NVector3f.Invalid);

        /// <summary>
        /// Throws on null. The map puts the planar offset at index 0 and the radial one at index 1,
        /// matching the indices ProjectPointInternal gives point-toy records.
        /// </summary>
        public bool ProjectPoint(PointToy point)
        {
            if (point == null)
            {
                throw new InvalidOperationException("Must provide a point to project!");
            }
            _indexToOffsetMap = new Dictionary<byte, double>
            {
                { 0, point.GetTargetOffset() },
                { 1, point.GetTargetOffsetRadial() }
            };

            NVector3 pt = point.Point;
            NVector3 dir = point.GetProbingDirection();
            dir = dir.Reverse(); //go from toward tool to toward part
            return ProjectPointInternal(pt, dir.ToNVector3f(), true);
        }

        /// <summary>
        /// Projects a single record and returns false on failure. It returns true with empty
        /// results when there are no targets, or when the projection is an ignored edge hit or
        /// beyond the outlier tolerance.
        /// </summary>
        bool ProjectPointInternal(NVector3 pt, NVector3f dirPartToInst, bool forWatchWindow)
        {
            //For recklessly projecting a single point.
            //NOT used by CMM Structure projection
            if (_projectionTargets.Count == 0)
            {
                return true;
            }

            // Cleared so a stale feature path from an earlier call is not reported for this point.
            _cadProjectionFeaturePathOrNull = null;

            // Planar index 0 always; radial index 1 only for point toys, where index 1 holds the
            // radial offset.
            ProjectionData pd = new ProjectionData(pt, dirPartToInst, 0, 0, (byte)(forWatchWindow ? 1 : 0));
            if (forWatchWindow)
            {
                pd.SetSourceIsPointToy();
                // MaxValue makes SmallestErrorShouldWin false for point toys; NaN for vectors
                // makes it true.
                _closestDist = double.MaxValue;
            }
            else
            {
                pd.SetSourceIsVector();
                _closestDist = double.NaN;
            }
            _results.Clear();
            _results.Add(pd);

            //Prepare for things we are actually projecting to, filters, tolerances, etc.
            PrepareCadIfNeeded()?.Wait();

            // DoProjection can remove or mark the record, so the list is checked for emptiness and
            // failure afterwards.
            if (!DoProjection())
            {
                return false;
            }

            if (_results.Count == 0)
            {
                return false;
            }
            pd = _results[0];
            if (pd.ProjectionSourceIndex == FailedProjectionIndex)
            {
                return false;
            }

            // Rejected points leave an empty result list but still return true; callers
            // distinguish by checking Results.
            if ((pd.IsEdgeProjection() && _projectionSettings.IgnoreEdgeProjections) ||
                (_projectionSettings.OutlierRejectionTolerance > 0 &&
                 Math.Abs(pd.SignedDistance) > _projectionSettings.OutlierRejectionTolerance))
            {
                _results.Clear();
            }

            return true;
        }

        /// <summary>
        /// Whether smallest error wins depends only on whether _closestDist is NaN, the marker
        /// ProjectPointInternal sets for vectors.
        /// </summary>
        bool SmallestErrorShouldWin => double.IsNaN(_closestDist);

        /// <summary>
        /// Runs non-CAD targets first, then CAD, over the current _results. pts and dirs are
        /// index-aligned with _results and must stay so through any filtering.
        /// </summary>
        bool DoProjection()
        {
            // True when there is no CAD or at least one target is not a CADToy.
            bool haveNonCad = _cadMap == null || _projectionTargets.Count > _cadMap.Count;

            // Snapshots of the points and directions, so the filter below can compact them
            // alongside _results.
            List<NVector3> pts = _results.Select(r => r.PointToProject).ToList();
            List<NVector3f> dirs = _results.Select(r => r.DirToProjectPartToInst).ToList();

            if (haveNonCad)
            {
                if (!ProjectToNonCad(pts, dirs, default))
                {
                    return false;
                }
            }

            if (_cadMap != null)
            {
                // The mixed-target filter runs after non-CAD projection, since it keeps points
                // whose non-CAD distance is already within tolerance.
                if (_projectionSettings.OutlierRejectionTolerance > 0 && haveNonCad)
                {
                    FilterToBoundingBoxes(pts, dirs);
                }

                if (!ProjectToCad(pts, dirs, default))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns null if already prepared or there is no CAD, else a task over the edge work, or
        /// null if there was no edge work. Face and curve outlier boxes are built synchronously;
        /// only edge extraction runs in the background.
        /// </summary>
        Task PrepareCadIfNeeded()
        {
            if (_cadPrepped || _cadMap == null)
            {
                return null;
            }

            Task task = null;
            List<Task> edgeTasks = new List<Task>();
            // Neither threshold set means no boxes or edges are needed, but the task is still
            // marked as prepared.
            if (_projectionSettings.EdgeFilterThreshold > 0 ||
                _projectionSettings.OutlierRejectionTolerance > 0)
            {
                //We need to have faceBoundingBoxes
                if (_projectionSettings.EdgeFilterThreshold > 0)
                {
                    _edgeBoundingBoxes = new Dictionary<CADModel, List<BoundingBox>>();
                    _edges = new Dictionary<CADModel, List<Line>>();
                    _edgeDistThresholdSquared = _projectionSettings.EdgeFilterThreshold * _projectionSettings.EdgeFilterThreshold;
                }

                if (_projectionSettings.OutlierRejectionTolerance > 0)
                {
                    // Example: offsets {0, 0.5}, tolerance 0.2 and surface offset 0.1 give 0.8.
                    // This needs _indexToOffsetMap to be set first and is computed only once per
                    // instance.
                    _maxOffset = _indexToOffsetMap.Values.Max() + _projectionSettings.OutlierRejectionTolerance + _projectionSettings.SurfaceOffset;

                    _faceBoundingBoxes = new Dictionary<CADModel, List<BoundingBox>>();

                    // In curved-edge mode the outlier boxes are stored in _edgeBoundingBoxes
                    // rather than _faceBoundingBoxes.
                    if (CadEdgeCurveMode)
                    {
                        _edgeBoundingBoxes = new Dictionary<CADModel, List<BoundingBox>>();
                    }
                }

                //Setup for face bounding box and edge bounding box filtering
                foreach (KeyValuePair<CADModel, CADToy> kvp in _cadMap)
                { 
                    CADModel cadModel = kvp.Key;
                    CADToy cadToy = kvp.Value;

                    // A toy missing from the supplied paths falls back to every path of its model.
                    if (_elementPaths == null || !_elementPaths.TryGetValue(cadToy, out HashSet<string> paths))
                    {
                        //If paths are not supplied, use all the features from the model.
                        cadModel.EnumerateCADPaths(out List<string> elementPaths, out Dictionary<string, int> fullPaths, true);
                        paths = new HashSet<string>(elementPaths);
                    }
                    
                    // One background task per model; all of them are combined with Task.WhenAll
                    // below.
                    if (_projectionSettings.EdgeFilterThreshold > 0)
                    {
                        // Every model's edge task is kept, and all of them are waited on together.
                        edgeTasks.Add(Task.Run(() =>
                        {
                            var bbList = new List<BoundingBox>();
                            var edges = new List<Line>();
                            // _cadMap serves as the lock guarding the shared dictionaries, which
                            // other edge tasks and the curve-box code below also add to.
                            lock (_cadMap)
                            {
                                _edgeBoundingBoxes.Add(cadModel, bbList);
                                _edges.Add(cadModel, edges);
                            }
                            // The lists are registered before this call, so a model with no edge
                            // data still has empty lists rather than no entry.
                            List<List<Tuple<Line, int, int>>> edgeLineWithPointIndices = cadModel.GetFaceBoundingLineListsFromElementPaths(paths);
                            if (edgeLineWithPointIndices == null)
                            {
                                return;
                            }
                            NVector3 edgeThreshVec = new NVector3(_projectionSettings.EdgeFilterThreshold);

                            List<List<Tuple<int, int>>> internalEdgePointIndices = cadModel.GetInternalEdgesForFeature(paths);
                            if (internalEdgePointIndices == null)
                            {
                                return;
                            }

                            // The edge and internal-edge lists are read by the path's position,
                            // one entry per path in the set's order.
                            for (int i = 0; i < paths.Count; i++)
                            {
                                var edgeLines = edgeLineWithPointIndices[i];
                                var pIndices = internalEdgePointIndices[i];
                                for (int j = 0; j < edgeLines.Count; j++)
                                {
                                    int p1 = edgeLines[j].Item2;
                                    int p2 = edgeLines[j].Item3;

                                    // Skip edges that are shared between faces
                                    if (!pIndices.Contains(new Tuple<int, int>(p1, p2)))
                                    {
                                        // Only edges whose point-index pair is not among the
                                        // internal edges reach here.
                                        edgeLines[j].Item1.GetEndPoints(out NVector3 p, out NVector3 np);
                                        edges.Add(edgeLines[j].Item1);
                                        // expand the bb by threshold to make sure it's bigger than the minimum of a point and the minimum of a line.
                                        BoundingBox bb = new BoundingBox(ref p, ref np);
                                        // Growing by the threshold on every axis lets a point
                                        // within the threshold of the edge fall inside its box.
                                        bb.Grow(ref edgeThreshVec);
                                        bbList.Add(bb);
                                    }
                                }
                            }
                        }));
                    }

                    // Boxes are grown by _maxOffset so that a point offset from the surface by the
                    // largest target offset plus tolerance still lands inside.
                    if (_projectionSettings.OutlierRejectionTolerance > 0)
                    {
                        //Get the bounding boxes grown by tolerance to reject points that are definitely too far away
                        List<BoundingBox> boundingBoxes = CadEdgeCurveMode ?
                                    GetBoundingBoxesFromEdgeCurves(cadModel) :
                                    cadModel.GetBoundingBoxesFromElementPaths(paths); // do the current features path properly.

                        if (boundingBoxes.HasElements())
                        {
                            // Outside curved-edge mode, boxes are only used when there is exactly
                            // one per path; otherwise the model gets no entry and its points are
                            // not box-tested.
                            if (CadEdgeCurveMode || boundingBoxes.Count == paths.Count) // this changes for the Curved Edge Status
                            {
                                // Room for an envelope plus every individual box, or a single slot
                                // when there is only one box.
                                var fullBB = new List<BoundingBox>(boundingBoxes.Count == 1 ? 1 : boundingBoxes.Count + 1);
                                var bbThreshVec = new NVector3(_maxOffset);

                                // With one box this grown box is the model's only entry; otherwise
                                // it seeds the envelope.
                                BoundingBox allBB = boundingBoxes[0];
                                allBB.Grow(ref bbThreshVec);
                                if (boundingBoxes.Count == 1)
                                {
                                    fullBB.Add(allBB);
                                }
                                else
                                {
                                    // The envelope covers every grown box, e.g. three feature
                                    // boxes yield a list of four with the envelope first.
                                    var combinedIndividualBB = new BoundingBox(allBB);
                                    for (int i = 1; i < boundingBoxes.Count; i++)
                                    {
                                        BoundingBox indivBB = boundingBoxes[i];
                                        indivBB.Grow(ref bbThreshVec);
                                        combinedIndividualBB.ExpandToIncludeBoundingBox(indivBB);
                                    }

                                    fullBB.Add(combinedIndividualBB);
                                    // The envelope sits at index 0, which IsPointInBoundingBoxes
                                    // tests before the individual boxes.
                                    fullBB.AddRange(boundingBoxes);
                                }


                                // The same lock as the edge tasks, since in curved-edge mode both
                                // write to _edgeBoundingBoxes.
                                lock (_cadMap)
                                {
                                    (CadEdgeCurveMode ? _edgeBoundingBoxes : _faceBoundingBoxes).Add(cadModel, fullBB);
                                }
                            }
                        }
                    }
                }
            }
            // Only the edge work is asynchronous; the caller must wait on this task before
            // projecting.
            if (edgeTasks.Count > 0)
            {
                task = Task.WhenAll(edgeTasks);
            }
            // Set even when no boxes were built, so preparation is not repeated.
            _cadPrepped = true;
            return task;
        }

        /// <summary>
        /// Each non-CAD target projects the full point list in turn, and Evaluate decides per point
        /// whether that target's result is stored. A null list from any target ends the method with
        /// false.
        /// </summary>
        bool ProjectToNonCad(List<NVector3> ptsToProject, List<NVector3f> dirsToProjectPartToInst, CancellationToken cancelToken = default)
        {
            for (int projTgtIdx = 0; projTgtIdx < _projectionTargets.Count; projTgtIdx++)
            {
                //only project to non CAD projection targets...CAD is done elsewhere
                IProjectionTarget projTarg = _projectionTargets[projTgtIdx];
                // CAD toys are handled together in ProjectToCad.
                if (projTarg is CADToy)
                {
                    //will project to these in DoProjectionToCad()
                    continue;
                }

                //Projection returns null on failure or cancel!
                IList<PointAndNormal> projectedPts = projTarg.ProjectPoints(ptsToProject, dirsToProjectPartToInst, cancelToken);
                if (projectedPts == null)
                {
                    return false;
                }
                
                // Each target reports its own offset handling, passed to Evaluate for every point
                // it projected.
                OffsetHandling offsetHandling = projTarg.OffsetCompensationMethod;
                Parallel.For(0, ptsToProject.Count, j =>
                {
                    ProjectionData pd = _results[j];
                    PointAndNormal pn = projectedPts[j];
                    // A null per-point result marks the record failed, and ProjectToCad can later
                    // give it a CAD source index.
                    if (pn == null)
                    {
                        pd.ProjectionSourceIndex = FailedProjectionIndex;
                        _results[j] = pd;
                        return;
                    }

                    // The record is written back only when Evaluate accepts this target's result.
                    if (Evaluate(ref pd, pn, offsetHandling, projTgtIdx))
                    {
                        _results[j] = pd;
                    }
                });
            }

            // Throws OperationCanceledException if the passed token was cancelled.
            cancelToken.ThrowIfCancellationRequested();
            return true;
        }

        /// <summary>
        /// Projects all points to every CAD model in one call, either to faces and surfaces or, in
        /// curved-edge mode, to edges. It then merges each point's CAD hit into its record through
        /// Evaluate.
        /// </summary>
        bool ProjectToCad(List<NVector3> ptsToProject, List<NVector3f> dirsToProjectPartToInst, CancellationToken cancelToken = default)
        {
            List<CADModel> targKeys = _cadMap.Keys.ToList();

            if (ptsToProject.Count == 0)
            {
                return true;
            }

            PointProjectionResults projResults = null;

            // Curved-edge mode builds a model-to-paths map from _elementPaths, so element paths
            // must be set in this mode.
            if (CadEdgeCurveMode)
            {
                var cadModelsAndPaths = new Dictionary<CADModel, HashSet<string>>();
                foreach (var key in _elementPaths.Keys)
                {
                    cadModelsAndPaths.Add(key.Model, _elementPaths[key]);
                }

                projResults = ProviderStubHub.CADAnalysis.ProjectPointsToCADEdges(cadModelsAndPaths, ptsToProject, _projectionSettings.UnitsProfile, cancelToken);
            }
            else
            {
                projResults = ProviderStubHub.CADAnalysis.ProjectPointsToCADModels(targKeys, null, ptsToProject, dirsToProjectPartToInst,
                                                   _projectionSettings.UnitsProfile, GarsaliaParallelProcessing.GetNumComputationThreads(), cancelToken);

            }

            // A failed CAD call fails the whole projection; partial CAD results are not merged.
            if (!projResults.Success)
            {
                return false;
            }

            Parallel.For(0, ptsToProject.Count, i =>
            {
                var pd = _results[i];
                NVector3 projPt = projResults.Points[i];
                // A record failed by non-CAD projection is revived when CAD returned a valid
                // point, getting source index 1 or 0 depending on the provider flag.
                if (pd.ProjectionSourceIndex == FailedProjectionIndex)
                {
                    //replace with CAD projection
                    pd.ProjectionSourceIndex = projPt.IsValid() ? ProviderStubHub.CADAnalysis.WillReturnNullObjectsFromProjectClosestPointOnCAD ? 1 : 0 : FailedProjectionIndex;
                }
                if (pd.ProjectionSourceIndex == FailedProjectionIndex)
                {
                    return;
                }

                OffsetHandling offsetHandling = OffsetCompensationMethod;
                // Outward directions are used as the normal only when there is one per projected
                // point; otherwise the normal is invalid.
                PointAndNormal pn = new PointAndNormal(projPt, projResults.OutwardDirections.Count == projResults.Points.Count ? projResults.OutwardDirections[i] : NVector3.Invalid);
                if (projResults.OutwardDirections.Count == projResults.Points.Count)
                {
                    //If this wasn't the case, it would be the typical scenario that there were no outward
                    //directions returned from projection (no CAD features matching type or tol).

                    //Set up the offset as the outward direction, which we negate in the end.
                    pd.Offset = new NVector3(projResults.OutwardDirections[i]);
                    // The outward direction is put into the record's offset here, so Evaluate is
                    // told offsets are already handled.
                    offsetHandling = OffsetHandling.Cmm; //tell evaluate we already worked them into the point
                }

                // Evaluate also receives the CAD feature path containing the closest point.
                if (Evaluate(ref pd, pn, offsetHandling, i, projResults.CADFeaturePathContainingClosestPoint))
                {
                    _results[i] = pd;
                }
            });

            return true;
        }

        #endregion Projection

        #region PostProjectionCompensationAndFilters

        /// <summary>
        /// Stable in-place compaction: survivors shift down in their original order and the tail is
        /// cut once. It drops failed records, records still at double.MaxValue distance, and
        /// records beyond the outlier tolerance.
        /// </summary>
        bool RemoveUnwantedStuff()
        {
            int destinationIndex = 0;
            for (int i = 0; i < _results.Count; i++)
            {
                if (_results[i].ProjectionSourceIndex == FailedProjectionIndex)
                {
                    continue;
                }
                // double.MaxValue is the signed distance left when no target projected the point.
                if (_results[i].SignedDistance == double.MaxValue)
                {
                    continue; //this point had no projections
                }
                if (_projectionSettings.OutlierRejectionTolerance > 0 &&
                    Math.Abs(_results[i].SignedDistance) > _projectionSettings.OutlierRejectionTolerance)
                {
                    continue;
                }

                if (destinationIndex != i)
                {
                    _results[destinationIndex] = _results[i];
                }
                destinationIndex++;
            }
            _results.RemoveRange(destinationIndex, _results.Count - destinationIndex);

            // Applied after outlier removal, so the count limit works only on surviving points.
            if (_projectionSettings.MaxPointCount > 0)
            {
                _results.GetLimitedSubset(_projectionSettings.MaxPointCount);
            }

            return true;
        }

        /// <summary>
        /// Same stable in-place compaction as RemoveUnwantedStuff, dropping every edge projection.
        /// </summary>
        public void RemoveEdgeProjections()
        {
            int destinationIndex = 0;
            for (int i = 0; i < _results.Count; i++)
            {
                if (_results[i].IsEdgeProjection())
                {
                    continue;
                }

                if (destinationIndex != i)
                {
                    _results[destinationIndex] = _results[i];
                }
                destinationIndex++;
            }
            _results.RemoveRange(destinationIndex, _results.Count - destinationIndex);
        }

        public List<ProjectionData> Results => _results;

        /// <summary>
        /// Tests projected points against a sphere using two boxes: the enclosing box rejects
        /// quickly, and the inner box accepts without a distance computation.
        /// </summary>
        public List<ProjectionData> GetProjectionDataInsideSphere(NVector3 center, double radius)
        {
            BoundingBox boundingBox = new BoundingBox(ref center, radius);

            //Just because it's in the bounding box is not enough.
            BoundingBox innerCheckBox = new BoundingBox(ref center, radius / Globals.Root3);
            // A cube of half-width radius/√3 has its corners exactly at distance radius, so any
            // point in it is inside the sphere. For radius 3 the half-width is about 1.732.
            double squaredRadius = radius * radius;

            List<ProjectionData> results = new List<ProjectionData>(_results.Count / 2);

            for (int i = 0; i < _results.Count; i++)
            {
                NVector3 projPt = _results[i].ProjectedPoint;
                // Points outside the enclosing box cannot be in the sphere.
                if (!boundingBox.IsPointInBox(ref projPt))
                    continue;

                //inner check is doing 2 axis aligned bounding boxes.  If it passes, it is definitely in the sphere.
                //if it doesn't pass, we do the sphere check.
                if (innerCheckBox.IsPointInBox(ref projPt))
                {
                    results.Add(_results[i]);
                }
                else if (projPt.SquaredDistance(ref center) <= squaredRadius)
                {
                    results.Add(_results[i]);
                }
            }
            // The list starts sized to half the results and is trimmed to its final count.
            results.TrimExcess();

            return results;
        }

        #endregion

        #region ConvenientStaticMethods

        /// <summary>
        /// Projects the clouds to the targets with the given surface offset and returns, per cloud,
        /// the indices of points beyond the threshold. A failed projection returns an empty list.
        /// </summary>
        public static List<List<int>> GetOutlierIndices(List<Cloud> inputClouds, 
            ICollection<IProjectionTarget> projectionTargets, 
            double outlierThreshold, double surfaceOffset)
        {
            var projSettings = new ProjectionSettings(surfaceOffset);
            ProjectionTask task = new ProjectionTask(projectionTargets, projSettings);

            // Clouds are passed alone, so each cloud's index becomes the source index of its
            // points.
            if (!task.DoProjection(null, null, null, inputClouds))
            {
                return new List<List<int>>();
            }

            return task.GetOutlierIndices(outlierThreshold);
        }


        /// <summary>
        /// Returns one list per projection source, filled with in-cloud indices of cloud points
        /// whose absolute signed distance exceeds the threshold. Non-cloud records are ignored.
        /// </summary>
        public List<List<int>> GetOutlierIndices(double outlierThreshold)
        {
            if (_results.Count == 0)
            {
                return new List<List<int>>();
            }

            // Sizes the outer list so every source index found in the results has a slot.
            int maxIdx = MaxProjectionSourceCount();

            var indices = new List<List<int>>(maxIdx);
            var lockObjects = new List<Object>(maxIdx);
            for (int i = 0; i < maxIdx; i++)
            {
                indices.Add(new List<int>());
                lockObjects.Add(new Object());
            }

            // Each source list has its own lock, so threads working on different clouds do not
            // block each other.
            Parallel.ForEach(_results, res =>
            {
                if (Math.Abs(res.SignedDistance) > outlierThreshold && res.IsFromCloud())
                {
                    int index = res.ProjectionSourceIndex;
                    lock (lockObjects[index])
                    {
                        indices[index].Add(res.IndexInCloud);
                    }
                }
            });

            return indices;
        }

        /// <summary>
        /// Returns the cached source count, or the largest ProjectionSourceIndex plus one. For
        /// example indices 0, 2 and 1 give 3.
        /// </summary>
        int MaxProjectionSourceCount()
        {
            if (_maxProjectionSourceCount == -1)
            {
                //Find max value as a parallel exercise since it could be slow with huge series of data
                int[] chunkMaxes = _results.SubdivideListIntoChunks((sIdx, count) =>
                {
                    int eIdx = sIdx + count;
                    int current = _results[sIdx++].ProjectionSourceIndex;
                    while (sIdx < eIdx)
                    {
                        int newInp = _results[sIdx++].ProjectionSourceIndex;
                        if (newInp > current)
                        {
                            current = newInp;
                        }
                    }
                    return current;
                });

                // Merges the per-chunk maxima found in parallel into one maximum.
                _maxProjectionSourceCount = chunkMaxes[0];
                for (int i = 1; i < chunkMaxes.Length; i++)
                {
                    int newInp = chunkMaxes[i];
                    if (newInp > _maxProjectionSourceCount)
                    {
                        _maxProjectionSourceCount = newInp;
                    }
                }
                // Turns the largest index into a count of slots.
                _maxProjectionSourceCount++;
            }

            return _maxProjectionSourceCount;
        }


        #endregion

        /// <summary>
        /// Resolves the record's byte index through the map built by the last projection; the index
        /// must be present.
        /// </summary>
        public double GetPlanarOffset(ProjectionData pd)
        {
            return _indexToOffsetMap[pd.PlanarOffsetIndex];
        }

        public double GetRadialOffset(ProjectionData pd)
        {
            return _indexToOffsetMap[pd.RadialOffsetIndex];
        }

        /// <summary>
        /// Compensates each result in parallel; the output keeps the order of Results.
        /// </summary>
        public NVector3[] GetCompensatedPoints()
        {
            NVector3[] res = new NVector3[Results.Count];

            Parallel.For(0, Results.Count, i =>
                        {
                            res[i] = GetCompensatedPoint(Results[i]);
                        });

            return res;
        }

        /// <summary>
        /// The record's target index refers to the flattened target list built in the constructor.
        /// </summary>
        public IProjectionTarget GetObjectProjectedTo(ProjectionData projData)
        {
            return _projectionTargets[projData.GetProjectionTargetIndex()];
        }

        public string GetCadProjectionFeaturePathOrNull => _cadProjectionFeaturePathOrNull;

        /// <summary>
        /// True once SetCurvedEdgeMode has supplied curve elements.
        /// </summary>
        bool CadEdgeCurveMode => _curveElements != null;



        /// <summary>
        /// Returns null when projection fails or leaves no result; otherwise the first result with
        /// its edge flag.
        /// </summary>
        PointAndNormal IProjectionTarget.ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst)
        {
            if (!ProjectPoint(measuredPt, measuredDirPartToInst) || Results.Count == 0)
            {
                return null;
            }

            // ProjectPoint can return true with empty results after rejection, or when there are
            // no targets. That case is returned as null above.
            return new PointAndNormal(Results[0].ProjectedPoint, Results[0].Normal) { edgeProjection = Results[0].IsEdgeProjection() } ; 
        }

        /// <summary>
        /// Lets this task act as a target for another projection: outputs are placed by each
        /// record's source index, which for vectors is the input position.
        /// </summary>
        public IList<PointAndNormal> ProjectPoints(List<NVector3> measuredPts, List<NVector3f> measuredDirsPartToInst, CancellationToken cancelToken = default)
        {
            if (!DoProjection(measuredPts, measuredDirsPartToInst, null, null, null, cancelToken))
            {
                return null;
            }

            // The output is indexed by input; a point filtered out or not projected stays null.
            PointAndNormal[] ptAndNorm = new PointAndNormal[measuredPts.Count];
            // Each record writes its own slot, so the parallel writes do not collide.
            Parallel.For(0, Results.Count, i =>
                {
                    ProjectionData result = Results[i];
                    PointAndNormal pointAndNormal = new PointAndNormal(result.ProjectedPoint, result.Normal);
                    pointAndNormal.edgeProjection = result.IsEdgeProjection();
                    ptAndNorm[result.ProjectionSourceIndex] = pointAndNormal;
                });
                
            return ptAndNorm;
        }

        public OffsetHandling OffsetCompensationMethod => OffsetHandling.Cmm;

        /// <summary>
        /// Drops points that are neither within tolerance from the non-CAD projection nor inside
        /// any CAD box. pts, dirs and _results are compacted together so they stay index-aligned
        /// for ProjectToCad.
        /// </summary>
        void FilterToBoundingBoxes(List<NVector3> pts, List<NVector3f> dirs)
        {
            //This one is for over-arching filters
            if (!_faceBoundingBoxes.Any() && !(CadEdgeCurveMode && _edgeBoundingBoxes.Any()))
            {
                return;
            }

            // One flag per point, written by index from the parallel loop, then compacted
            // serially.
            bool[] keep = new bool[pts.Count];
            Parallel.For(0, pts.Count, i =>
            {
                ProjectionData pd = _results[i];
                //Have to keep vector2 points that came in explicitly via a vector2.  
                if (GetPlanarOffset(pd) != 0)
                {
                    keep[i] = true;
                    return;
                }

                // Keeps a point whose non-CAD distance is already within tolerance even if it lies
                // outside every CAD box.
                if (Math.Abs(pd.SignedDistance) <= _projectionSettings.OutlierRejectionTolerance ||
                    IsPointInBoundingBoxes(pts[i]))
                {
                    keep[i] = true;
                }
            });

            //delete the ones where relevant does not have a CMM object before it.
            int destIdx = 0;
            // Stable compaction applied to all three lists with the same indices.
            for (int i = 0; i < pts.Count; i++)
            {
                if (!keep[i])
                {
                    continue;
                }

                if (destIdx != i)
                {
                    pts[destIdx] = pts[i];
                    if (dirs != null)
                    {
                        dirs[destIdx] = dirs[i];
                    }
                    _results[destIdx] = _results[i];
                }
                destIdx++;
            }

            // The same count is cut from each list so their lengths stay equal.
            int removedCount = _results.Count - destIdx;
            _results.RemoveRange(destIdx, removedCount);
            pts.RemoveRange(destIdx, removedCount);
            dirs?.RemoveRange(destIdx, removedCount);
        }

        /// <summary>
        /// Filters the packed array before projection when all targets are CAD. Records outside
        /// every box are marked failed and only the rest are appended to _results, which
        /// DoProjection cleared earlier.
        /// </summary>
        void FilterToBoundingBoxesCadOnly(ProjectionData[] data)
        {
            // Without any boxes every record is kept unchanged.
            if (!_faceBoundingBoxes.Any() && !(CadEdgeCurveMode && _edgeBoundingBoxes.Any()))
            {
                _results = new List<ProjectionData>(data);
                return;
            }

            // Marking in place avoids shared-list writes from the parallel loop; the surviving
            // records are gathered serially afterwards.
            Parallel.For(0, data.Length, i =>
            {
                ProjectionData pd = data[i];
                //Have to keep points that came in explicitly via a vector2.  
                if (GetPlanarOffset(pd) != 0)
                {
                    return;
                }

                // Points with a nonzero planar offset returned above and are never rejected here.
                if (!IsPointInBoundingBoxes(data[i].PointToProject))
                {
                    data[i].ProjectionSourceIndex = FailedProjectionIndex;
                }
            });

            //see how many are still left
            if (data.Length > _results.Count)
            {
                _results.Capacity = data.Length;
            }
            // Appending preserves the input order of the surviving records.
            foreach (ProjectionData pd in data)
            {
                if (pd.ProjectionSourceIndex != FailedProjectionIndex)
                {
                    _results.Add(pd);
                }
            }
        }

        /// <summary>
        /// A point passes when, for some model, it is inside the envelope at index 0 and either
        /// that is the only box or one of the per-feature boxes also contains it. A point outside a
        /// model's envelope skips that model's other boxes.
        /// </summary>
        bool IsPointInBoundingBoxes(NVector3 pt)
        {
            foreach(var modelBBPair in CadEdgeCurveMode ? _edgeBoundingBoxes : _faceBoundingBoxes)
            {
                var boundingBoxes = modelBBPair.Value;
                // The envelope test rejects most far points with one check per model.
                if (boundingBoxes[0].IsPointInBox(ref pt))
                {
                    if (boundingBoxes.Count == 1)
                    {
                        return true;
                    }
                    for (int i = 1; i < boundingBoxes.Count; i++)
                    {
                        if (boundingBoxes[i].IsPointInBox(ref pt))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds one box per consecutive pair of points in each curve; a curve of 4 points yields
        /// 3 boxes and a single-point curve yields none. The model must have an entry in the curve
        /// elements.
        /// </summary>
        List<BoundingBox> GetBoundingBoxesFromEdgeCurves(CADModel cadModel)
        {
            List<BoundingBox> boundingBoxes = new List<BoundingBox>();
            foreach(List<NVector3> ptList in _curveElements[cadModel].Values)
            {
                for (int i = 0; i < ptList.Count - 1; i++)
                {
                    BoundingBox bb;
                    NVector3 p1 = ptList[i];
                    NVector3 p2 = ptList[i + 1];
                    bb = new BoundingBox(ref p1, ref p2);
                    boundingBoxes.Add(bb);
                }
            }

            return boundingBoxes;
        }
    }
}
