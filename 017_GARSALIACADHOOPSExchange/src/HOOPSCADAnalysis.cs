/*
 * Carries CAD analysis requests to the static routines in Operations, turning each CADModel into
 * the native Exchange entity pointer those routines work on. Point projection first scales the
 * input points and optional plane into the models' units, then resolves each model's entity
 * pointer. It runs the projection while a background watcher turns a cancelled token into
 * Operations.PointProjectionCancelFlag, then scales points, face loops and plane-intersection
 * curves back to the caller's units. Edge projection and building a model from faces also resolve
 * entity pointers first and then call Operations. The tolerance and face-direction properties read
 * and write Operations directly, so every user of Operations sees their values.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using Exchange = HPS.Exchange;
using JalriLor;
using static JalriLor.Operations;
using System.Composition;




namespace GARSALIA.CAD.HOOPSExchange;

[Export(typeof(ICADAnalysis))]
[Shared]
internal class HOOPSCADAnalysis : ICADAnalysis
{
   
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("HOOPSCADAnalysis");


    /// <summary>
    /// Zero or negative values are replaced by 2.5e-05 before being stored, so the stored tolerance
    /// is always positive.
    /// </summary>
    public double GeomExtractMaxTolInches
    {
        get => Operations.GeomExtractMaxTolInches;
        set
        {
            if (value <= 0)
            {
                value = 2.5e-05;
            }
            Operations.GeomExtractMaxTolInches = value;
        }
    }

    public bool MatchFaceDirectionForProjection
    {
        get => Operations.MatchFaceDirectionForProjection;
        set => Operations.MatchFaceDirectionForProjection = value;
    }

    /// <summary>Each projection carries the model and feature path it landed on.</summary>
    public bool WillReturnNullObjectsFromProjectClosestPointOnCAD => false;


    /// <summary>
    /// Returns an empty result when there are no models, when there are neither points nor a plane,
    /// when the models have more than one units value, when Operations.Init fails, or when any
    /// model has no HPS implementation.
    /// </summary>
    public PointProjectionResults ProjectPointsToCADModels(
        IEnumerable<CADModel> cadModels,
        Plane intersectPlane,
        List<NVector3> pts,
        List<NVector3f> dirsPartToInst,
        UnitsProfile ptsUnits,
        int numThreads,
        CancellationToken cancelToken = default)
    {
        List<CADModel> cadModelList = cadModels.ToList();

        if (!cadModelList.Any() ||
            (!pts.Any() && intersectPlane is null))
        {
            return new PointProjectionResults();
        }

        // Only the first model's scale is read; the single-units check below makes it valid for
        // every model.
        double scaleToCAD = cadModelList[0].GetScaleFromUnitsProfileToCAD(ptsUnits);
        // Used as a set of distinct units; a second key means mixed units, and mixed units return
        // an empty result.
        Dictionary<CADModelUnits, bool> cadModelUnitsLookup = [];
        foreach (CADModel cadModel in cadModelList)
        {
            cadModelUnitsLookup[cadModel.Units] = true;
        }
        if (cadModelUnitsLookup.Keys.Count() > 1)
        {
            return new PointProjectionResults();
        }


        List<NVector3> scaledPts = pts.ScalePoints(scaleToCAD, true);
        // if ptsUnits is Inches, but cadModel is in mm, 
        // cadModel.GetScaleFromUnitsProfileToCAD(ptsUnits) returns inchesToMM scale factor
        // and therefore this operation converts pts from Inches to equivalent mm.

        Plane intersectPlaneScaled = null;
        if (intersectPlane is not null)
        {
            intersectPlaneScaled = new Plane(intersectPlane);
            intersectPlaneScaled.Scale(scaleToCAD);
        }

        if (!Operations.Init())
        {
            return new PointProjectionResults();
        }


        // Pointers are added in the same order as cadModelList, so index i in both lists names the
        // same model.
        List<nint> cadModelEntitiesPtrs = [];
        foreach (CADModel cadModel in cadModelList)
        {
            HPS.CADModel hps_CADModel = cadModel.CADModelImpl as HPS.CADModel;
            if (hps_CADModel is null)
            {
                return new PointProjectionResults();
            }
            Exchange.CADModel exch_CADModel = new(hps_CADModel);
            cadModelEntitiesPtrs.Add(exch_CADModel.GetExchangeEntity());
        }

        // Must be created before the blocking projection call and stopped after it. Without Stop,
        // the thread keeps waiting and would set the cancel flag if the token were cancelled
        // later, during some unrelated projection.
        PointProjectionCancellationWatcher cancelWatcher = new(cancelToken);

        PointProjectionResults projRes = Operations.ProjectPointsToCADModels(
            cadModelList,
            cadModelEntitiesPtrs,
            intersectPlaneScaled, // inches to scale CAD model units
            scaledPts, // transform inches to scale CAD model units
            dirsPartToInst, // only used for orientation of transverse vectors
            numThreads: numThreads,
            ignoreHiddenFaces: true,
            cancelToken: cancelToken
            );

        // stop cancel watcher
        cancelWatcher.Stop();

        // A cancelled run is returned as is, so its points are still in CAD units and not in the
        // caller's units.
        if (cancelToken.IsCancellationRequested)
        {
            return projRes;
        }

        if (projRes.Success)
        {
            // convert everything to PartUnits
            double scaleFromCAD = 1.0 / scaleToCAD;
            // Example: with scaleToCAD 25.4, a projected point (25.4, 0, 0) becomes (1, 0, 0). A
            // result whose Distance is zero or negative instead takes the caller's original point
            // at the same index.
            Parallel.For(0, projRes.Results.Count, i =>
            {
                PointProjectionResult res = projRes.Results[i];
                if (res.Distance > 0)
                {
                    res.ProjPoint = res.ProjPoint.ScalePoint(scaleFromCAD);
                }
                else
                {
                    res.ProjPoint = pts[i];
                }
                // The changed copy is written back by index, so the list holds the converted
                // value.
                projRes.Results[i] = res;
            });


            // convert edge paths back to PartUnits
            Parallel.ForEach(projRes.FaceLoopMap.Values, faceLoops =>
            {
                // Loops are rescaled in place; each dictionary value is handled by one parallel
                // task.
                foreach (List<NVector3> loop in faceLoops)
                {
                    for (int i = 0; i < loop.Count; i++)
                    {
                        loop[i] = loop[i].ScalePoint(scaleFromCAD);
                    }
                }
            });

            // convert all plane model intersect bundle curves to PartUnits
            IList<PlaneModelIntersectBundle.Curve> cvs = projRes.PlaneModelIntersectResults?.Curves;
            // Curves exist only when intersection results were produced, so the null check skips
            // this step otherwise.
            if (cvs is not null)
            {
                Parallel.ForEach(cvs, cv =>
                {
                    // convert points
                    for (int i = 0; i < cv.Points.Count; i++)
                    {
                        cv.Points[i] = cv.Points[i].ScalePoint(scaleFromCAD);
                    }

                    // convert edge path points (will only contain one edge path per cv)
                    foreach (var edgePath in cv.EdgePaths)
                    {
                        for (int i = 0; i < edgePath.Value.Points.Count; i++)
                        {
                            edgePath.Value.Points[i] = edgePath.Value.Points[i].ScalePoint(scaleFromCAD);
                        }
                    }
                });
            }
        }

        return projRes;
    }


    /// <summary>
    /// No unit scaling happens here; unitsProfile is passed straight to Operations.
    /// </summary>
    public PointProjectionResults ProjectPointsToCADEdges(
        Dictionary<CADModel, HashSet<string>> edgePathsDict,
        List<NVector3> pts,
        UnitsProfile unitsProfile,
        CancellationToken cancelToken)
    {
        // Preset to the cancellation message, so the early return inside the loop carries it; the
        // input checks overwrite it.
        PointProjectionResults retVal = new()
        {
            ErrorMessage = "operation cancelled",
        };

        if (!edgePathsDict.HasElements() ||
            edgePathsDict.All(kvp => !kvp.Value.HasElements())  ||
            !pts.HasElements() || 
            unitsProfile is null)
        {
            retVal.ErrorMessage = "invalid input";
            return retVal;
        }

        // Each key pairs a model with its Exchange entity pointer. The dictionary is created on
        // first use, so null afterwards means no model was usable.
        Dictionary<Tuple<CADModel, nint>, HashSet<string>> prepEdgePathDict = null;

        foreach (KeyValuePair<CADModel, HashSet<string>> kvp in edgePathsDict)
        {
            if (cancelToken.IsCancellationRequested) return retVal;

            CADModel cadModel = kvp.Key;
            HashSet<string> edgePaths = kvp.Value;
            // Models with no edge paths or no HPS implementation are skipped silently. The call
            // fails only if none remain.
            if (edgePaths.HasElements())
            {
                HPS.CADModel hps_cadModel = cadModel.CADModelImpl as HPS.CADModel;
                if (hps_cadModel is not null)
                {
                    Exchange.CADModel exch_CADModel = new(hps_cadModel);
                    Tuple<CADModel, nint> cadModelPtrTuple = new(cadModel, exch_CADModel.GetExchangeEntity());
                    prepEdgePathDict ??= [];
                    prepEdgePathDict[cadModelPtrTuple] = edgePaths;
                }
            }
        }

        if(prepEdgePathDict is null)
        {
            retVal.ErrorMessage = "invalid input";
            return retVal;
        }

        return Operations.ProjectPointsToCADEdges(prepEdgePathDict, pts, unitsProfile, cancelToken);
    }

    /// <summary>
    /// Models are prepared one at a time, and the token is checked before each. Cancellation
    /// therefore throws OperationCanceledException rather than returning, and models already
    /// prepared stay prepared.
    /// </summary>
    public void PrepareCADModelsForAnalysis(IEnumerable<CADModel> cadModels, CancellationToken cancelToken)
    {
        foreach (CADModel cadModel in cadModels)
        {
            cancelToken.ThrowIfCancellationRequested();
            Stopwatch sw = Stopwatch.StartNew();
            cadModel.PrepareForAnalysis(cancelToken, true, true, true);
            logger.Trace("finished analysis prep for CAD model in " + sw.Elapsed.TotalMilliseconds.ToString() + " ms \"" + cadModel.FileName + "\"");
        }
    }

    /// <summary>
    /// All faces must share one units value, otherwise the result is MixedUnits. An empty sequence
    /// gets default units, then finds no pointers and returns InvalidArgs.
    /// </summary>
    public CADModel CreateCADModelFromFaces(IEnumerable<CADModelEntity> sourceFaces, out CADAnalysisErrorCode errCode)
    {
        errCode = CADAnalysisErrorCode.None;

        List<CADModelUnits> unitsList = sourceFaces.Select(sf => sf.Owner.Units).Distinct().ToList();
        if (unitsList.Count > 1)
        {
            errCode = CADAnalysisErrorCode.MixedUnits;
            return null;
        }
        CADModelUnits units = unitsList.FirstOrDefault();

        List<nint> faceEntityPtrs = [];
        List<string> faceEntityPaths = [];

        // Each face contributes its owner model's entity pointer plus its own path, so faces from
        // one model repeat the same pointer and differ only by path. Faces whose owner has no HPS
        // implementation are left out.
        foreach (CADModelEntity sourceFace in sourceFaces)
        {
            HPS.CADModel hPS_CADModel = sourceFace.Owner.CADModelImpl as HPS.CADModel;
            if (hPS_CADModel is not null)
            {
                faceEntityPtrs.Add(new Exchange.CADModel(hPS_CADModel)?.GetExchangeEntity() ?? nint.Zero);
                faceEntityPaths.Add(sourceFace.EntityPath);
            }
        }
        if(faceEntityPtrs.Count == 0 || faceEntityPtrs.Count != faceEntityPaths.Count)
        {
            errCode = CADAnalysisErrorCode.InvalidArgs;
            return null;
        }

        // A zero pointer from Operations means the new model could not be built.
        nint cadModelEntityPtr = Operations.CreateNewCADModelFromSelectedFaces(faceEntityPtrs, faceEntityPaths);

        if (cadModelEntityPtr == nint.Zero)
        {
            errCode = CADAnalysisErrorCode.FailedToCreateCADModelFromFaces;
            return null;
        }

        // The new entity is imported with default options, and the call blocks on Wait until the
        // import finishes. Any status other than Success gives FailedToLoadNewCADModel.
        var options = HPS.Exchange.ModelFileImportOptionsKit.GetDefault();
        var notifier = HPS.Exchange.File.Import(cadModelEntityPtr, options);
        notifier.Wait();
        // Check the result status
        if (notifier.Status() != HPS.IOResult.Success)
        {
            errCode = CADAnalysisErrorCode.FailedToLoadNewCADModel;
            return null;
        }

        Exchange.CADModel exchCADModel = notifier.GetCADModel();

        // The new model takes the source faces' units and is prepared with the same flags as
        // PrepareCADModelsForAnalysis, without cancellation, before it is returned.
        HOOPSCADModel cadModel = new("model created from faces", units, exchCADModel);
        cadModel.PrepareForAnalysis(CancellationToken.None, true, true, true);
        return cadModel;
    }

    

    /// <summary>
    /// Internal helper class to manage executing CancelWatcherThread.
    /// </summary>
    private class PointProjectionCancellationWatcher
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PointProjectionCancellationWatcher");

        private CancellationToken _cancelToken;
        private ManualResetEvent _stopEvent;
        private Thread _watcherThread;

        /// <summary>
        /// The thread starts at once. It is a background thread, so it does not keep the process
        /// alive while it waits.
        /// </summary>
        public PointProjectionCancellationWatcher(CancellationToken cancelToken)
        {
            this._cancelToken = cancelToken;
            _stopEvent = new ManualResetEvent(false);

            _watcherThread = new Thread(Watcher);
            _watcherThread.IsBackground = true;
            _watcherThread.Start(); // starts Watcher below
        }

        /// <summary>
        /// Only signals the event; it neither joins the thread nor clears the cancel flag.
        /// </summary>
        public void Stop()
        {
            _stopEvent?.Set();
        }

        /// <summary>
        /// Internal method run by CancelWatcherThread.
        /// </summary>
        private void Watcher()
        {
            // 0 = Events[0]
            WaitHandle[] Events = new WaitHandle[] { _cancelToken.WaitHandle, _stopEvent };
            // WaitAny returns the lowest signalled index. If the token was already cancelled when
            // Stop ran, the cancel branch still wins.
            if (WaitHandle.WaitAny(Events) == 0) // if index 0, cancel thread executing and sets 
                                                 // PointProjectionCancelFlag = 1 which
            {                                    // gets checked periodically to allow op to cancel.
                // The flag is only set here, never cleared.
                Operations.PointProjectionCancelFlag = 1;
            }
        }

    }// End CancelWatcherThread class






}
