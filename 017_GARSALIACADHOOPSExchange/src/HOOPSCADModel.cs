/*
 * Wraps a native HOOPS Exchange model (an HPS.CADModel held in _cadModelImpl) behind the CADModel
 * base class. Nearly every operation first calls GetModelFilePointer to get the native model-file
 * pointer, and returns null, false, 0 or a default result when that pointer is zero. Queries scale
 * their inputs from the caller's units profile into CAD units, call the native Operations layer,
 * then scale the results back. Edits flush cached data, run the native edit, Reload the Exchange
 * wrapper so the model reflects the change, and then usually rebuild caches. Serialization stores
 * the native model as a byte array, and deserialization re-imports those bytes on a background
 * task under a static lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.GDT;
using Operations = global::JalriLor.Operations;

namespace GARSALIA.CAD.HOOPSExchange
{
    [Blur(-101, 1)]
    internal class HOOPSCADModel : CADModel
    {
        private static readonly GARSALIA.Logging.ILogIt logger = GARSALIA.Logging.LogItFactory.Instance.GetLogger("HOOPSCADModel");
        /// <summary>
        /// Static, so it is shared by every instance: each deserializing constructor runs its
        /// native deserialize and import on a thread-pool task, and this lock lets only one of
        /// those run at a time.
        /// </summary>
        private static readonly object _deserializeLocker = new object();

        /// <summary>
        /// Set on the first Dispose call so that the native model is released only once.
        /// </summary>
        private bool _disposed;

        public HOOPSCADModel()
        {
        }

        /// <summary>
        /// Wraps an HPS model that has already been imported; ProcessExplodedTree uses this to wrap
        /// each sub-model of an exploded tree.
        /// </summary>
        public HOOPSCADModel(string fileName, CADModelUnits units, global::HPS.CADModel cadModel)
            : base(fileName, units, cadModel)
        {
        }

        /// <summary>
        /// Builds a deep copy by serializing the other model's native file to bytes, deserializing
        /// them into a new native file and importing that, so the two instances never share native
        /// data. On a zero pointer, a null buffer, a failed import or an exception, construction
        /// ends early with only what base(other) copied, and any exception is logged rather than
        /// rethrown.
        /// </summary>
        public HOOPSCADModel(HOOPSCADModel other)
            : base(other)
        {
            try
            {
                var sw = Stopwatch.StartNew();

                // A zero pointer means the source has no native HPS model, so there is nothing to
                // copy.
                var otherFilePtr = other.GetModelFilePointer();
                if (otherFilePtr == IntPtr.Zero)
                    return;

                var serBuf = Operations.SerializeCADModelToByteArray(otherFilePtr, new CADModel.ExportToFileOptions());
                if (serBuf == null)
                    return;

                var newFilePtr = Operations.DeserializeCADModelFromByteArray(serBuf);
                if (newFilePtr == IntPtr.Zero)
                    return;

                var myOptions = global::HPS.Exchange.ModelFileImportOptionsKit.GetDefault();
                // The import is awaited synchronously, so Status is read only after it has
                // finished.
                var importNotifier = global::HPS.Exchange.File.Import(newFilePtr, myOptions);
                importNotifier.Wait();
                if (importNotifier.Status() != global::HPS.IOResult.Success)
                    return;

                bool changeUnits = false;
                // The callback answers the unitless prompt with this copy's current Units and
                // never cancels, so a model without units keeps the source's units instead of
                // asking the user.
                var aModel = HOOPSCADImporter.CreateCADModelFromImportResults(FileName, () =>
                {
                    return new UnitlessPromptResult
                    {
                        Units = Units,
                        Canceled = false
                    };
                }, ref changeUnits, importNotifier);
                // Only the native implementation is taken from the temporary model; everything
                // else on this instance comes from the base copy.
                _cadModelImpl = aModel._cadModelImpl;
                
                FlushCachedData();
                // Full preparation: flushes caches, assigns unique IDs and generates caches, and
                // PrepForAnalysisState records whether the caches could be built.
                PrepareForAnalysis(CancellationToken.None, true, true, true);

                logger.Trace($"MakeDeepCopy, total time {sw.Elapsed.TotalMilliseconds} ms");
            }
            catch (Exception ex)
            {
                logger.Error("EXCEPTION in MakeDeepCopy, " + ex.Message + ", " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes the base data followed by the native model bytes. When there is no native model,
        /// an empty array is written, and the deserializing constructor reads that as Invalid.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
            {
                s.Write(Array.Empty<byte>());
                return;
            }
            var serBuf = Operations.SerializeCADModelToByteArray(filePtr, new CADModel.ExportToFileOptions());
            s.Write(serBuf);
        }
        /// <summary>
        /// Reads the base data, then the native bytes. The bytes are imported on a background task
        /// that the serializer waits on before deserialization completes, so _cadModelImpl is not
        /// ready until then.
        /// </summary>
        protected HOOPSCADModel(BlurSerializer s)
            : base(s)
        {
            byte[] serBuf;
            // With a saved schema above zero the byte array is always present. With older schemas
            // the next item may be an NTransform instead, and then no native data is read.
            if (s.GetSavedSchema(this) > 0)
            {
                serBuf = s.ReadArray<byte>();
            }
            else
            {
                // The type is only peeked, so when it is an NTransform that item is left unread
                // here.
                var t = s.PeekNextType();
                if (t == typeof(GARSALIA.Core.NTransform))
                {
                    PrepForAnalysisState = AnalysisPrepState.Invalid;
                    return;
                }
                serBuf = s.ReadArray<byte>();
            }

            // Matches the empty array that Serialize writes for a model with no native data.
            if (serBuf.Length == 0)
            {
                PrepForAnalysisState = AnalysisPrepState.Invalid;
                return;
            }

            // Native work runs off the calling thread; the lock keeps native deserialization and
            // import from running on two instances at once.
            var task = Task.Run(() =>
            {
                lock (_deserializeLocker)
                {
                    var filePtr = Operations.DeserializeCADModelFromByteArray(serBuf);
                    if (filePtr == IntPtr.Zero)
                    {
                        PrepForAnalysisState = AnalysisPrepState.Invalid;
                        return;
                    }

                    if (!Operations.IsValidModelFile(filePtr))
                    {
                        PrepForAnalysisState = AnalysisPrepState.Invalid;
                        return;
                    }
                    var myOptions = global::HPS.Exchange.ModelFileImportOptionsKit.GetDefault();
                    var importNotifier = global::HPS.Exchange.File.Import(filePtr, myOptions);
                    importNotifier.Wait();
                    if (importNotifier.Status() != global::HPS.IOResult.Success)
                        return;

                    // The imported HPS model becomes the implementation directly; no units prompt
                    // is needed here, unlike in the copy constructor.
                    _cadModelImpl = importNotifier.GetCADModel();
                    // The model has just been imported, so there is nothing to flush, and unique
                    // IDs are not regenerated; only caches are built, and they set the Success or
                    // Fail state.
                    PrepareForAnalysis(CancellationToken.None, false, false, true);
                }
            });
            // Without this registration, a caller could use the object before the native model had
            // been imported.
            s.RegisterTaskToWaitForBeforeDeserializationCompletes(task);
        }
        /// <summary>
        /// Returns the native entity pointer of the current implementation and hands back the
        /// Exchange wrapper so the caller can Reload it after a native edit. Returns zero with em
        /// null when _cadModelImpl is not an HPS.CADModel.
        /// </summary>
        private IntPtr GetModelFilePointer(out global::HPS.Exchange.CADModel em)
        {
            em = null;
            var p = IntPtr.Zero;
            var cad = CADModelImpl as global::HPS.CADModel;
            if (cad == null)
                return p;

            // A new wrapper is created on every call; callers that Reload must use the wrapper
            // returned here.
            em = new global::HPS.Exchange.CADModel(cad);
            p = em.GetExchangeEntity();
            return p;
        }
        private IntPtr GetModelFilePointer()
        {
            global::HPS.Exchange.CADModel em;
            return GetModelFilePointer(out em);
        }
        /// <summary>
        /// Both outputs stay null when there is no native model.
        /// </summary>
        public override void EnumerateCADPaths(out List<string> pathsInOrder, out Dictionary<string, int> pathTypes, bool facesOnly = false)
        {
            pathsInOrder = null;
            pathTypes = null;
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return;
            Operations.EnumerateCADPaths(filePtr, out pathsInOrder, out pathTypes, facesOnly);
        }
        public override void DumpModelTree(out List<string> results)
        {
            results = null;
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return;
            Operations.DumpModelTree(filePtr, out results);
        }

        public override List<nint> GetEntityPointersFromPath(string entityPath)
        {
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return null;
            return Operations.GetExchangeEntitiesFromPath(filePtr, entityPath);
        }

        /// <summary>
        /// Tessellates the whole model or one brep into a mesh in the caller's units. The
        /// parameters are copied so the caller's object is not changed, the angle tolerance is
        /// converted to radians, and the edge length is scaled into CAD units. For example, with a
        /// to-CAD factor of 25.4, a MaxTriangleEdgeLength of 0.5 becomes 12.7.
        /// </summary>
        public override NMesh CreateMeshFromCADTessellation(UnitsProfile unitsProfile, CADTessellationParams tessParams, bool forceReTessellationToMatchParams, IntPtr specificBrep, out NTransform specificBrepTransform, bool includeHidden, out bool oneOrMoreFailed, CancellationToken cancelToken = default)
        {
            specificBrepTransform = null;
            oneOrMoreFailed = false;

            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return null;

            var tParams = new CADTessellationParams(tessParams);
            // The native tessellator receives the angle in radians whatever angle unit the profile
            // uses.
            tParams.AngleToleranceDeg = UnitOfAngle.Convert(tParams.AngleToleranceDeg, unitsProfile.AngleUnits, UnitOfAngle.UnitType.Radians);
            tParams.MaxTriangleEdgeLength *= GetScaleFromUnitsProfileToCAD(unitsProfile);
            var mesh = Operations.CreateMeshFromCADTessellation(filePtr, tParams, forceReTessellationToMatchParams, specificBrep, out specificBrepTransform, includeHidden, out oneOrMoreFailed, cancelToken);
            if (mesh == null)
                return null;
            // The mesh comes back in CAD units and is scaled in place into the caller's units.
            mesh.Scale(GetScaleFromCADToUnitsProfile(unitsProfile));
            return mesh;
        }

        /// <summary>
        /// Same unit conversions as CreateMeshFromCADTessellation, but for a single face path and
        /// with no cancellation or failure flag.
        /// </summary>
        public override NMesh GetMeshFromFaceTessellation(UnitsProfile unitsProfile, CADTessellationParams tessParams, bool forceReTessellationToMatchParams, string facePath)
        {
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return null;

            var tParams = new CADTessellationParams(tessParams);
            tParams.AngleToleranceDeg = UnitOfAngle.Convert(tParams.AngleToleranceDeg, unitsProfile.AngleUnits, UnitOfAngle.UnitType.Radians);
            tParams.MaxTriangleEdgeLength *= GetScaleFromUnitsProfileToCAD(unitsProfile);
            var mesh = Operations.GetMeshFromFaceTessellation(this, filePtr, tParams, forceReTessellationToMatchParams, facePath);
            if (mesh == null)
                return null;
            mesh.Scale(GetScaleFromCADToUnitsProfile(unitsProfile));
            return mesh;
        }

        /// <summary>
        /// Returns tessellated edge points keyed by edge path, scaled into the caller's units.
        /// Edges with no points are left out, and the method returns null rather than an empty
        /// dictionary when no edge has points.
        /// </summary>
        public override Dictionary<string, List<NVector3>> GetPointsFromEdgeTessellation(UnitsProfile unitsProfile, HashSet<string> edgePaths, double maxOffAxisDistToAddNewPoint)
        {
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return null;
            var edgeToPoints = Operations.GetPointsFromEdgeTessellation(this, filePtr, edgePaths, unitsProfile, maxOffAxisDistToAddNewPoint);
            if (!edgeToPoints.HasElements())
                return null;

            var scaleFromCADToUnits = GetScaleFromCADToUnitsProfile(unitsProfile);
            Dictionary<string, List<NVector3>> res = null;
            foreach (var kvp in edgeToPoints)
            {
                var ep = kvp.Key;
                var ptsWithIds = kvp.Value;
                if (ptsWithIds.HasElements())
                {
                    var scaledPts = ptsWithIds.ScalePoints(scaleFromCADToUnits, false);
                    if (res == null)
                        res = new Dictionary<string, List<NVector3>>();
                    res[ep] = scaledPts;
                }
            }
            return res;
        }

        /// <summary>
        /// Converts the face selection points and the three spacing distances into CAD units, lets
        /// the native layer find the closest edge points, then copies and scales each result back.
        /// The loop and edge indices are passed unscaled because they are indices, not lengths.
        /// </summary>
        public override List<CADEdgePoint> ExtractClosestEdgePointsFromCADFaceSelections(bool edgePointOnly, UnitsProfile unitsProfile, List<NVector3> pointsOnCADFace, string faceEntityPath, List<int> loopIndices = null, List<int> edgeIndices = null, double edgePointSpacingD1 = 0.0, double edgePointSpacingD2 = 0.0, double edgePointSpacingD3 = 0.0)
        {
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return null;

            var scaleToCAD = GetScaleFromUnitsProfileToCAD(unitsProfile);
            var scaleFromCAD = GetScaleFromCADToUnitsProfile(unitsProfile);
            // Each point is copied before scaling, so the caller's list keeps its original values.
            var ptsInCADSpace = pointsOnCADFace.Select(pt => { return new NVector3(pt) * scaleToCAD; }).ToList();
            var spacingD1 = edgePointSpacingD1 * scaleToCAD;
            var spacingD2 = edgePointSpacingD2 * scaleToCAD;
            var spacingD3 = edgePointSpacingD3 * scaleToCAD;

            var rawRes = Operations.ExtractClosestEdgePointsFromCADFaceSelections(edgePointOnly, this, filePtr, ptsInCADSpace, faceEntityPath, loopIndices, edgeIndices, spacingD1, spacingD2, spacingD3);
            var res = new List<CADEdgePoint>();
            foreach (var rawPt in rawRes)
            {
                var ptToScale = new CADEdgePoint(rawPt);
                ptToScale.Scale(scaleFromCAD);
                res.Add(ptToScale);
            }
            return res;
        }

        /// <summary>
        /// The shorter overload processes both faces and edges.
        /// </summary>
        public override List<GDTBase> ExtractGDTFromCAD(UnitsProfile unitsProfile, bool proceedOnIgnorableError)
        {
            return ExtractGDTFromCAD(unitsProfile, proceedOnIgnorableError, ProcessingFlags.FacesAndEdges);
        }

        /// <summary>
        /// Returns null when there is no native model, but an empty list when the native extraction
        /// finds nothing. Each item is converted from the model's own CAD units profile into the
        /// requested profile.
        /// </summary>
        public override List<GDTBase> ExtractGDTFromCAD(UnitsProfile unitsProfile, bool proceedOnIgnorableError, ProcessingFlags processingFlags)
        {
            var res = new List<GDTBase>();

            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return null;

            var sw = Stopwatch.StartNew();
            var rawRes = Operations.ExtractGDTFromCAD(this, filePtr, proceedOnIgnorableError, processingFlags);
            if (rawRes.HasElements())
            {
                // One reuse manager is shared by every item converted in this call.
                var gdtReuseMgr = new GDTReuseMgr();
                var sourceUnits = GetCADUnitsProfile();
                foreach (var gdt in rawRes)
                {
                    var converted = gdt.Convert(sourceUnits, unitsProfile, gdtReuseMgr);
                    res.Add(converted);
                }
            }
            return res;
        }

        /// <summary>
        /// Extracts tree items and converts each from the CAD units profile into the requested one;
        /// null without a native model, empty when nothing is found.
        /// </summary>
        public override List<CADTreeNode> ExtractItemsFromCAD(UnitsProfile unitsProfile)
        {
            var res = new List<CADTreeNode>();

            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return null;

            var rawRes = Operations.ExtractItemsFromCAD(this, filePtr);
            if (rawRes.HasElements())
            {
                var source = GetCADUnitsProfile();
                foreach (var raw in rawRes)
                {
                    var l = raw.Convert(source, unitsProfile);
                    res.Add(l);
                }
            }
            // Every converted item is logged at trace level.
            foreach (var r in res)
            {
                logger.Trace($"extracted item: {r}");
            }

            return res;
        }

        /// <summary>
        /// Runs the native bad-data filter on the model and fills badDataFilterResults. Returns
        /// false only when there is no native model. Caches are flushed but not rebuilt here, so
        /// PrepareForAnalysis or GenerateCaches must still run before analysis.
        /// </summary>
        public bool DetectAndFilterOutBadData(out CADImportBadDataFilterResults badDataFilterResults)
        {
            var sw = Stopwatch.StartNew();
            badDataFilterResults = new CADImportBadDataFilterResults();

            global::HPS.Exchange.CADModel em;
            var filePtr = GetModelFilePointer(out em);
            if (filePtr == IntPtr.Zero)
                return false;

            var sw2 = Stopwatch.StartNew();
            // Cached data is dropped before the native edit so that no cache outlives the geometry
            // it was built from.
            FlushCachedData();
            logger.Trace($"DetectAndFilterOutBadData: flush cached data took {sw2.Elapsed.TotalMilliseconds} ms");

            var sw3 = Stopwatch.StartNew();
            Operations.DetectAndFilterOutBadData(filePtr, ref badDataFilterResults);
            logger.Trace($"DetectAndFilterOutBadData: detect and filter took {sw3.Elapsed.TotalMilliseconds} ms");

            var sw4 = Stopwatch.StartNew();
            // Reload makes the HPS view pick up the natively edited model.
            em.Reload().Wait();
            logger.Trace($"DetectAndFilterOutBadData: reload took {sw4.Elapsed.TotalMilliseconds} ms");

            logger.Trace($"DetectAndFilterOutBadData: TOTAL time {sw.Elapsed.TotalMilliseconds} ms");

            return true;
        }

        /// <summary>
        /// Sews the native model. The tolerance is passed unchanged, with no units-profile
        /// conversion, and caches are rebuilt only when regenerateCaches is set.
        /// </summary>
        public bool SewModel(double sewingToleranceMM, bool fixNormals, bool regenerateCaches)
        {
            global::HPS.Exchange.CADModel em;
            var filePtr = GetModelFilePointer(out em);
            if (filePtr == IntPtr.Zero)
                return false;

            var sw = Stopwatch.StartNew();
            FlushCachedData();
            logger.Trace($"SewModel: flush cached data took {sw.Elapsed.TotalMilliseconds} ms");

            var sw2 = Stopwatch.StartNew();
            // A native edit, so it sits between the flush and the reload, as in
            // DetectAndFilterOutBadData.
            Operations.SewModel(filePtr, sewingToleranceMM, fixNormals);
            logger.Trace($"SewModel: sew model took {sw2.Elapsed.TotalMilliseconds} ms");

            var sw3 = Stopwatch.StartNew();
            em.Reload().Wait();
            logger.Trace($"SewModel: reload took {sw3.Elapsed.TotalMilliseconds} ms");

            if (regenerateCaches)
            {
                var sw4 = Stopwatch.StartNew();
                GenerateCaches(CancellationToken.None);
                logger.Trace($"SewModel: generate caches took {sw4.Elapsed.TotalMilliseconds} ms");
            }

            return true;
        }

        /// <summary>
        /// Flips the normals of the listed faces, then reloads and rebuilds caches with the
        /// caller's token. Returns true whenever a native model exists, whatever EditFaces returns.
        /// </summary>
        public override bool ReverseFaceNormals(List<string> facesToReverse, CancellationToken cancelToken)
        {
            global::HPS.Exchange.CADModel em;
            var filePtr = GetModelFilePointer(out em);
            if (filePtr == IntPtr.Zero)
                return false;

            FlushCachedData();
            JalriLor.Operations.EditFaces(filePtr, facesToReverse, FaceEditOperation.FlipNormal);
            em.Reload().Wait();
            
            GenerateCaches(cancelToken);
            return true;
        }

        /// <summary>
        /// Deletes the listed faces and returns the native edit result. The reload and cache
        /// rebuild run even when that result is false.
        /// </summary>
        public override bool DeleteFacesFromModel(List<string> facesToDelete, CancellationToken cancelToken)
        {
            global::HPS.Exchange.CADModel em;
            var filePtr = GetModelFilePointer(out em);
            if (filePtr == IntPtr.Zero)
                return false;

            FlushCachedData();
            var res = JalriLor.Operations.EditFaces(filePtr, facesToDelete, FaceEditOperation.Delete);
            em.Reload().Wait();
            
            GenerateCaches(cancelToken);
            return res;
        }

        /// <summary>
        /// Resets the state to None and then runs only the requested steps. Only cache generation
        /// sets Success or Fail, so calling with generateCaches false leaves the state at None, as
        /// Dispose does.
        /// </summary>
        public override void PrepareForAnalysis(CancellationToken cancelToken, bool flushCachedData = true, bool generateUniqueIDs = true, bool generateCaches = true)
        {
            PrepForAnalysisState = AnalysisPrepState.None;

            if (flushCachedData)
            {
                FlushCachedData();
                // A flush also drops the cached bounding box, so it is computed again from the
                // current geometry.
                _cachedModelBoundingBox = null;
            }

            if (generateUniqueIDs)
                GenerateUniqueIDsForCAD();

            if (generateCaches)
            {
                if (!GenerateCaches(cancelToken))
                {
                    PrepForAnalysisState = AnalysisPrepState.Fail;
                    logger.Error("failed to generate caches for CAD model");
                }
                else
                {
                    PrepForAnalysisState = AnalysisPrepState.Success;
                }
            }
        }

        /// <summary>
        /// Both counts return 0 when there is no native model.
        /// </summary>
        public override int GetNumBrepsAndPolyBreps()
        {
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return 0;
            return Operations.GetNumBrepsAndPolyBreps(filePtr);
        }

        public override int GetNumRepItems()
        {
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return 0;
            return Operations.GetNumRepItems(filePtr);
        }

        /// <summary>
        /// Cleared by PrepareForAnalysis whenever cached data is flushed.
        /// </summary>
        private GARSALIA.Core.BoundingBox _cachedModelBoundingBox;
        private void GenerateUniqueIDsForCAD()
        {
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return;
            Operations.GenerateUniqueIDsForCAD(filePtr);
        }

        /// <summary>
        /// Does nothing when there is no native model; this instance is passed so the native layer
        /// can reach its caches.
        /// </summary>
        private void FlushCachedData()
        {
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return;
            Operations.FlushCachedData(this, filePtr);
        }
        /// <summary>
        /// returns false if model preparar fails (no significant game-changer until the pipeline is aware of this)
        /// </summary>
        private bool GenerateCaches(CancellationToken cancelToken)
        {
            // Also returns false when there is no native model, so PrepareForAnalysis then records
            // Fail.
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return false;
            return Operations.GenerateCachesForModel(this, filePtr, cancelToken);
        }

        /// <summary>
        /// The entity accessors below work on a native entity pointer the caller already holds and
        /// do not need the model-file pointer.
        /// </summary>
        public override int GetCADEntityID(IntPtr entity)
        {
            return Operations.GetExchangeEntityID(entity);
        }

        public override void SetCADEntityID(IntPtr entity, int ID)
        {
            Operations.SetExchangeEntityID(entity, ID);
        }

        public override string GetCADEntityName(IntPtr entity)
        {
            return Operations.GetExchangeEntityName(entity);
        }

        public override void SetCADEntityName(IntPtr entity, string name)
        {
            Operations.SetExchangeEntityName(entity, name);
        }

        public override int GetCADEntityType(IntPtr entity)
        {
            return Operations.GetExchangeEntityType(entity);
        }

        /// <summary>
        /// Chooses the format from the file extension, ignoring case: .stl tessellates the whole
        /// model with a default units profile and default parameters, hidden parts included; .prc
        /// writes the same native bytes Serialize produces, using the caller's options. Any other
        /// extension returns false, and any exception is logged and returns false.
        /// </summary>
        public override bool ExportToFile(string exportPath, ExportToFileOptions exportOptions)
        {
            try
            {
                if (string.Compare(Path.GetExtension(exportPath), ".stl", true) == 0)
                {
                    // A null mesh throws inside the try, and the catch reports it as false.
                    var mesh = CreateMeshFromCADTessellation(new UnitsProfile(), new CADTessellationParams(), false, IntPtr.Zero, out _, true, out _, CancellationToken.None);
                    mesh.SaveAsSTLFile(exportPath);
                }
                else if (string.Compare(Path.GetExtension(exportPath), ".prc", true) == 0)
                {
                    var filePtr = GetModelFilePointer();
                    if (filePtr == IntPtr.Zero)
                        return false;

                    var serBuf = Operations.SerializeCADModelToByteArray(filePtr, exportOptions);
                    File.WriteAllBytes(exportPath, serBuf);
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                logger.Error("ERROR: HOOPSCADModel.ExportToFile exception: " + ex.Message, ex);
                return false;
            }

            return true;
        }

        public override Tuple<GeometryBase, double, NMesh, string> GetNominalForActualFeature(UnitsProfile unitsProfile, GeometryBase actualFeature, double proximityTolerance)
        {
            // Default result for every early exit: no geometry, a difference score of
            // double.MaxValue, no mesh and no string.
            var res = new Tuple<GeometryBase, double, NMesh, string>(null, double.MaxValue, null, null);

            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return res;

            if (unitsProfile == null || actualFeature == null)
                return res;

            // Acts only as a type filter; the listed geometry types continue and all others are
            // logged and rejected.
            if (actualFeature is Circle || actualFeature is Line || actualFeature is Slot || actualFeature is Plane || actualFeature is Cylinder || actualFeature is Sphere || actualFeature is Cone)
            {
            }
            else
            {
                logger.Error($"un-supported geom type for {nameof(GetNominalForActualFeature)}, " + actualFeature.GetType().Name);
                return res;
            }

            // The actual feature is copied before scaling, so the caller's geometry stays in its
            // own units for the difference score.
            var scaleToCAD = GetScaleFromUnitsProfileToCAD(unitsProfile);
            var scaleFromCAD = GetScaleFromCADToUnitsProfile(unitsProfile);
            var geomInCADUnits = actualFeature.MakeCopy();
            geomInCADUnits.Scale(scaleToCAD);
            var proxTolInCADUnits = proximityTolerance * scaleToCAD;
            
            // The from-CAD scale is passed too, along with the feature and tolerance converted
            // into CAD units.
            var rawRes = Operations.GetNominalForActualFeature(this, filePtr, geomInCADUnits, scaleFromCAD, proxTolInCADUnits);
            if (rawRes == null)
                return res;
            var geomInCADUnitsFromCADModel = rawRes.Item1;
            var meshInCADUnitsFromCADModel = rawRes.Item2;
            if (geomInCADUnitsFromCADModel == null)
                return res;

            // The nominal geometry from the model is copied, scaled into the caller's units and
            // scored against the original, unscaled actual feature.
            var geomOut = geomInCADUnitsFromCADModel.MakeCopy();
            geomOut?.Scale(scaleFromCAD);
            var diffScore = geomOut.GetDifferenceScore(actualFeature);

            NMesh meshOut = null;
            if (meshInCADUnitsFromCADModel != null)
            {
                meshOut = meshInCADUnitsFromCADModel.MakeCopy();
                meshOut.Scale(scaleFromCAD);
            }

            return new Tuple<GeometryBase, double, NMesh, string>(geomOut, diffScore, meshOut, rawRes.Item3);
        }

        /// <summary>
        /// Converts the proximity tolerance into CAD units, extracts features natively and scales
        /// each result's geometry, and its optional graphical mesh, back into the caller's units in
        /// place. A null facePaths is passed on as null.
        /// </summary>
        public override IList<CADGeometryExtractAutoResult> ExtractFeatures(UnitsProfile unitsProfile, List<Type> desiredTypes, double proximityTolerance, double requiredValidPointRatio, IProgress<ProgressUpdate> progListener, IEnumerable<string> facePaths)
        {
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return null;

            var scaleToCAD = GetScaleFromUnitsProfileToCAD(unitsProfile);
            var scaleFromCad = GetScaleFromCADToUnitsProfile(unitsProfile);
            var proximityToleranceInCADSpace = proximityTolerance * scaleToCAD;

            var results = Operations.ExtractFeatures(this, filePtr, desiredTypes, proximityToleranceInCADSpace, requiredValidPointRatio, progListener, facePaths?.ToList());
            if (results == null) 
                return null;

            // The results are modified in place, with no copies made.
            for(int i=0; i < results.Count; i++)
            {
                results[i].Geometry.Scale(scaleFromCad);
                results[i].GraphicalMesh?.Scale(scaleFromCad);
            }

            return results;
        }

        /// <summary>
        /// Copies the native boundary data into a new FaceBoundaryData and scales that copy from
        /// CAD units into the caller's units.
        /// </summary>
        public override FaceBoundaryData GetFaceBoundaryData(UnitsProfile unitsProfile, string entityPath, bool outerLoopOnly, double maxOffAxisDistToAddNewPoint)
        {
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return null;

            var scaleFromCADToUnits = GetScaleFromCADToUnitsProfile(unitsProfile);
            var resInCadUnits = new FaceBoundaryData(JalriLor.Operations.GetFaceBoundaryData(this, filePtr, entityPath, outerLoopOnly, unitsProfile, maxOffAxisDistToAddNewPoint));
            resInCadUnits.Scale(scaleFromCADToUnits);
            return resInCadUnits;
        }

        /// <summary>
        /// Edges come back as index pairs, which have no units, so nothing is scaled.
        /// </summary>
        public override List<List<Tuple<int, int>>> GetInternalEdgesForFeature(ICollection<string> entityPaths)
        {
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return null;

            return JalriLor.Operations.GetInternalEdgesForFeature(this, filePtr, entityPaths);
        }

        /// <summary>
        /// Rewrites an exploded tree recursively. Folders are kept and processed in turn, native
        /// model handles are imported and wrapped as new HOOPSCADModel holders, and every other
        /// node is converted into the requested units. A handle with a zero Impl or a failed import
        /// is dropped from the folder.
        /// </summary>
        private void ProcessExplodedTree(CADFolder folder, UnitsProfile unitsProfile)
        {
            if (folder?.Children?.HasElements() != true)
                return;

            var newNodesList = new List<CADTreeNode>();
            foreach (var node in folder.Children)
            {
                // The folder is kept as it is and its own children are processed recursively.
                if (node is CADFolder f)
                {
                    newNodesList.Add(f);
                    ProcessExplodedTree(f, unitsProfile);
                }
                else if (node is CADModelImplHolder m)
                {
                    if (m.Impl != IntPtr.Zero)
                    {
                        var myOptions = global::HPS.Exchange.ModelFileImportOptionsKit.GetDefault();
                        var importNotifier = global::HPS.Exchange.File.Import(m.Impl, myOptions);
                        importNotifier.Wait();
                        if (importNotifier.Status() == global::HPS.IOResult.Success)
                        {
                            // Each sub-model takes this model's file name and units.
                            var aModel = new HOOPSCADModel(FileName, Units, importNotifier.GetCADModel());
                            var holder = new CADModelHolder(m.Name, aModel);
                            newNodesList.Add(holder);
                        }
                    }
                }
                else
                {
                    var conv = node.Convert(GetCADUnitsProfile(), unitsProfile);
                    newNodesList.Add(conv);
                }
            }
            // The children are gathered in a new list and swapped in after the loop rather than
            // changed during the foreach.
            folder.ReplaceChildren(newNodesList);
        }

        /// <summary>
        /// Explodes the native model into a folder tree and then post-processes it in place. When
        /// the native result is null, ProcessExplodedTree returns at once and null is returned.
        /// </summary>
        public override CADFolder ExplodeCADModel(string rootName, UnitsProfile unitsProfile)
        {
            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return null;

            var rawRes = Operations.ExplodeCADModel(this, filePtr, rootName);

            ProcessExplodedTree(rawRes, unitsProfile);

            return rawRes;
        }

        /// <summary>
        /// Delegates to the copy constructor, which re-imports a serialized copy of the native
        /// model.
        /// </summary>
        public override CADModel MakeDeepCopy()
        {
            return new HOOPSCADModel(this);
        }

        /// <summary>
        /// Ignores a null profile or invalid vectors; otherwise builds a mirror transform in the
        /// caller's units and applies it under the label "mirror".
        /// </summary>
        public override void MirrorCADModel(UnitsProfile unitsProfile, NVector3 mirrorPoint, NVector3 mirrorDirection)
        {
            if (unitsProfile == null || !mirrorPoint.IsValid() || !mirrorDirection.IsValid())
                return;
            var T = NTransform.MirrorAboutPlane(mirrorPoint, mirrorDirection);
            TransformCADModel(unitsProfile, T, "mirror");
        }

        /// <summary>
        /// Applies T to the native model by building a new native file, importing it as the new
        /// implementation, releasing the old one and then reloading and rebuilding caches. A null
        /// profile or transform, a zero pointer or a failed import leaves the model unchanged.
        /// </summary>
        public override void TransformCADModel(UnitsProfile unitsProfile, NTransform T, string label)
        {
            if (unitsProfile == null || T == null)
                return;

            if (label == null || label.Length == 0)
                label = "unknown";

            var filePtr = GetModelFilePointer();
            if (filePtr == IntPtr.Zero)
                return;

            var scaleToCAD = GetScaleFromUnitsProfileToCAD(unitsProfile);
            var TInCADUnits = new NTransform(T);
            // Only the translation is scaled, because the rotation and mirror parts have no length
            // units; a translation of (1, 0, 0) with a factor of 25.4 becomes (25.4, 0, 0).
            TInCADUnits.ScaleTranslation(scaleToCAD);

            // The native transform produces a new model file, which is imported to replace this
            // model's implementation; the model before the transform is released once the import succeeds.
            var newFilePtr = Operations.TransformCADModel(filePtr, TInCADUnits, label);
            if (newFilePtr == IntPtr.Zero)
                return;

            var myOptions = global::HPS.Exchange.ModelFileImportOptionsKit.GetDefault();
            var importNotifier = global::HPS.Exchange.File.Import(newFilePtr, myOptions);
            importNotifier.Wait();
            if (importNotifier.Status() != global::HPS.IOResult.Success)
                return;

            // Releases the old model the same way Dispose does: the native file directly when the
            // wrapper does not own the entity, or the HPS model when it does and still has a type.
            // Caches are flushed first, while the old file still exists.
            var oldCad = _cadModelImpl as global::HPS.CADModel;
            if (oldCad != null)
            {
                FlushCachedData();
                var oldEm = new global::HPS.Exchange.CADModel(oldCad);
                if (!oldEm.GetEntityOwnership())
                    Operations.DisposeModelFile(filePtr);
                else if (oldCad.Type() != global::HPS.Type.None)
                    oldCad.Delete();
            }

            // filePtr still refers to the old file, so the pointer and wrapper are fetched again
            // for the new implementation.
            _cadModelImpl = importNotifier.GetCADModel();

            global::HPS.Exchange.CADModel em;
            filePtr = GetModelFilePointer(out em);
            if (filePtr == IntPtr.Zero)
                return;

            // The new model is reloaded and its caches rebuilt, but PrepForAnalysisState is not
            // changed here.
            em.Reload().Wait();

            GenerateCaches(CancellationToken.None);
        }
        #region IDisposable
        /// <summary>
        /// Releases the native model once. Without an HPS model only the base is disposed;
        /// otherwise caches are flushed and the native data is freed according to entity ownership.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            _disposed = true;

            // There is no native model to release, so only base cleanup runs.
            var cad = _cadModelImpl as global::HPS.CADModel;
            if (cad == null)
            {
                base.Dispose(disposing);
                return;
            }

            // cleanup caches
            PrepareForAnalysis(CancellationToken.None, true, false, false);

            // When the wrapper does not own the entity, the model file must be freed directly;
            // otherwise deleting the HPS model releases it.
            var em = new global::HPS.Exchange.CADModel(cad);
            if (!em.GetEntityOwnership())
            {
                var filePtr = GetModelFilePointer();
                Operations.DisposeModelFile(filePtr);
            }
            else
            {
                // delete the CADModel that we're using as a component
                try
                {
                    if (cad.Type() != global::HPS.Type.None)
                    {
                        cad.Delete();
                    }
                }
                catch (Exception ex)
                {
                    // Delete errors are logged and not rethrown, so base.Dispose still runs.
                    logger.Error("exception while trying to delete HPS.CADModel object when disposing HOOPSCADModel, " + ex.Message, ex);
                }
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
