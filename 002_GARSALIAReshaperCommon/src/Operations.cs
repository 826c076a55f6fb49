/*
 * Converts geometry between this program's types (NVector3 lists, NMesh, sphere, cylinder, plane,
 * circle, slot and transform objects) and the Reshaper library's clouds, polyhedra, features and
 * matrices, and wraps a few library operations on top of those conversions. Mesh conversion reads
 * the library's flat display tables on one task while a second task allocates the target lists,
 * then fills those lists in parallel. Point clouds without directions are built in chunks that are
 * merged into the first chunk; clouds with directions are built in a single creator call. Noise
 * reduction tags every point with its own index, so the points that survive the split can be
 * mapped back to the caller's list. The only shared state is the static logger, and most failures
 * are logged and returned as null or false rather than thrown.
 */
using RshDllNet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GARSALIA.CAD;
using GARSALIA.CloudOperations;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.Core;
using GARSALIA.Core.ExtensionMethods;

// GarsaliaDefLibs
using NColor = System.Drawing.Color;
using NCircle = GARSALIA.Geometry.Circle;
using NCylinder = GARSALIA.Geometry.Cylinder;
using NPlane = GARSALIA.Geometry.Plane;
using NSlot = GARSALIA.Geometry.Slot;
using NSphere = GARSALIA.Geometry.Sphere;
using NMATransform = valradex.Math.Algebra.IMMatrix4x4;

// Reshaper.Def (or alias's) 
using RSBaseData = valradex.Data;
using System.Numerics;

namespace GARSALIA.Reshaper.Common
{
    /// <summary>
    /// These are Reshaper library calls that are common between the CmdProcessor end and Host end.
    /// </summary>
    public static partial class Operations
    {
        /// <summary>
        /// Shared by every method here; most error paths log through it and then return null, false
        /// or an empty result instead of throwing.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(Operations));

        #region Mesh functions

        /// <summary>
        /// Converts the relevant data from a IMGPolyhedron to an NMesh.
        /// </summary>
        public static NMesh ConvertPolyToNMesh(RSBaseData.Surface.IMGPolyhedron poly, bool getValues = false, CancellationToken cancelToken = default, double scaleFactor = 1.0)
        {

            // A null polyhedron gives null rather than an exception, so callers must check the
            // result.
            if (poly is null)
            {
                return null;
            }

            int numVertices;
            int numTriangles;
            try 
            {
                // The counts are read inside the try because, per the log message below, an empty
                // polyhedron with no memory reference throws here; a zero vertex count also
                // returns null, so an empty mesh is never returned as an object.
                numVertices = (int)poly.GetVertexNumber();
                if (numVertices == 0) 
                {
                    return null;
                }

                numTriangles = (int)poly.GetTriangleNumber();
            }
            catch (Exception ex) 
            {
                logger.Error("This exception only happens when an 'empty' (no memory reference) IMGPolyhedron is passed into convert! ", ex);
                return null;
            }

            double[] vertexArray = null;
            float[] normalArray = null;
            uint[] indexArray = null;
            // This task and the one below run at the same time: this one fills the raw flat arrays
            // from the library, the other allocates the output lists. Both are awaited before any
            // array or list is read.
            var getDataTask = System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    // Flat layout with three entries per vertex and three indices per triangle, so
                    // 100 vertices and 50 triangles give 300 doubles, 300 floats and 150 indices.
                    int xyzCount = numVertices * 3;
                    vertexArray = new double[xyzCount];
                    normalArray = new float[xyzCount];
                    indexArray = new uint[numTriangles * 3];
                    poly.UpdateCompressedNormal(6);
                    // The handler's callback returns true once the token is cancelled. An
                    // MEscapeException raised during GetDisplayTables is swallowed, leaving the
                    // arrays as they are, and the cancellation check after both waits is what ends
                    // the conversion.
                    var progressHandler = new RSProgressCancelHandler(cancelToken, string.Empty, 1.0, false);
                    poly.GetDisplayTables(vertexArray, normalArray, indexArray, null, progressHandler.GetThermometer());
                }
                catch (valradex.MEscapeException)
                {
                }
            });
         
            List<NVector3> vertices = null;
            List<NVector3> normals = null;
            List<int> faces = null;
            List<double> values = null;
            var getVertices = System.Threading.Tasks.Task.Run(() =>
            {
                // The lists are presized so the parallel loops below can assign by index without
                // locking.
                vertices = ListExtensions.CreateListWithSize<NVector3>(numVertices);
                normals = ListExtensions.CreateListWithSize<NVector3>(numVertices);
                // Faces hold four entries per triangle, a vertex count of 3 followed by three
                // vertex indices, so 10 triangles need 40 entries.
                faces = ListExtensions.CreateListWithSize<int>(numTriangles * 4);
                if (getValues) 
                {
                    // These receive the extra outputs of GetDeviationValuesVrtx, which this method
                    // does not use.
                    double stub1 = 0;
                    double stub2 = 0;
                    RSBaseData.Surface.MGPolyhedronExt ext = new(poly);
                    values = ListExtensions.CreateListWithSize<double>(numVertices);
                    short resultCode = ext.GetDeviationValuesVrtx(values, ref stub1, ref stub2);
                    // On any result other than EXT_OK the values are dropped, and the method then
                    // returns a plain NMesh instead of an NValueMesh.
                    if (resultCode != (short)valradex.ExtensionResultCode.EXT_OK)
                    {
                        values = null;
                    }
                }
            });
            getDataTask.Wait();
            getVertices.Wait();

            // Checked once both tasks are done, before the parallel copy starts.
            if (cancelToken.IsCancellationRequested)
            {
                return null;
            }

            // Passing the token means a cancellation during the loops makes Parallel.For throw
            // OperationCanceledException to the caller instead of reaching the null returns.
            var parallelOptions = new System.Threading.Tasks.ParallelOptions()
            {
                CancellationToken = cancelToken,
                MaxDegreeOfParallelism = System.Environment.ProcessorCount
            };
            System.Threading.Tasks.Parallel.For(0, numVertices, parallelOptions, (i) =>
            {
                // Vertex 2 reads entries 6, 7 and 8. Only positions are multiplied by scaleFactor;
                // normals are directions and are copied unchanged.
                int i3 = i * 3;
                vertices[i] = new NVector3(vertexArray[i3] * scaleFactor, vertexArray[i3 + 1] * scaleFactor, vertexArray[i3 + 2] * scaleFactor);
                normals[i] = new NVector3(normalArray[i3], normalArray[i3 + 1], normalArray[i3 + 2]);
            });

            System.Threading.Tasks.Parallel.For(0, numTriangles, parallelOptions, (i) =>
            {
                // Triangle 5 writes faces 20 to 23 from index entries 15 to 17.
                int i4 = i * 4;
                int i3 = i * 3;
                faces[i4] = 3;
                faces[i4 + 1] = (int)indexArray[i3];
                faces[i4 + 2] = (int)indexArray[i3 + 1];
                faces[i4 + 3] = (int)indexArray[i3 + 2];
            });

            if (cancelToken.IsCancellationRequested)
            {
                return null;
            }


            // Non-null values mean the deviation fetch succeeded, so a value mesh with one value
            // per vertex is returned.
            if (values != null) 
            {
                // The value mesh is built without a colour list.
                return NValueMesh.NewMeshFromData(vertices, null, normals, faces, values);
            }

            return NMesh.NewMeshFromData(vertices, normals, faces);
        }

        #endregion // Mesh functions

        #region Point Cloud functions

        /// <summary>
        /// Converts a standard point list input into a NoiseReductionCloud.
        /// Each point's index is added as an int in the extra data spot, for tracking
        /// after the operation builds a new cloud and splits it off as another.
        /// </summary>
        public static RSBaseData.Cloud.MGCloud ConvertPointListToGCloudWithExtraData(IList<NVector3> pts)
        {
            // The points go through ConvertCloudToReshaper without directions, and the resulting
            // cloud is converted to an MGCloud so the extension can attach extra data.
            var rshInitialCloud = (RSBaseData.Cloud.MGCloud)ConvertCloudToReshaper(pts).Convert();

            var mgcloudExt = new RSBaseData.Cloud.MGCloudExt(rshInitialCloud);
            // Each point's position in pts is stored as its extra value, so after a split the
            // surviving points still report their original index.
            short resultCode = mgcloudExt.AddCloudPointIndexExtraValue();
            if (resultCode != (short)valradex.ExtensionResultCode.EXT_OK)
            {
                logger.Error($"Extension.{nameof(RSBaseData.Cloud.MGCloudExt.AddCloudPointIndexExtraValue)} returned {resultCode}.");
                // Failure gives null, which NoiseReductionSplit logs and treats as an error.
                rshInitialCloud = null;
            }

            return rshInitialCloud;
        }

        /// <summary>
        /// Returns the list of extra index values from a cloud's MPointExtraData array.
        /// </summary>
        private static List<int> GetGCloudExtraDataIndices(RSBaseData.Cloud.IMGCloud cloud)
        {
            // The list starts empty, so if the extension call throws, an empty list is returned;
            // the logged result code is then still the initial EXT_OK value.
            List<ulong> resultList = new();
            short resultCode = (short)valradex.ExtensionResultCode.EXT_OK;
            try {resultCode = new RSBaseData.Cloud.MGCloudExt(cloud).GetCloudPointIndexExtraValue(resultList);}
            catch (Exception ex) {logger.Error($"CAUGHT: {nameof(GetGCloudExtraDataIndices)} {ex} with result code {resultCode}");}
            // Convert.ToInt32 on a ulong throws OverflowException for values above int.MaxValue.
            return resultList.ConvertAll(Convert.ToInt32);
        }

        /// <summary>
        /// Splits off 'bad' points from input for further analysis. Output lists are indices of each cloud.
        /// </summary>
        public static List<int>? NoiseReductionSplit(IList<NVector3> cloudPoints, uint iThreshold, valradex.ProgressDelegate iThermo)
        {
            // Any exception from conversion or the library calls is logged and turns into a null
            // result.
            try
            {
                var rsGCloud = ConvertPointListToGCloudWithExtraData(cloudPoints);
                if (rsGCloud is null)
                {
                    logger.Error($"{nameof(NoiseReductionSplit)} returned NULL cloud from ConvertNPointListToGCloudWithExtraData.");
                    return null;
                }

                // NoiseReductionInit runs first; the split is attempted only if it returns EXT_OK.
                int resultCode = rsGCloud.NoiseReductionInit(iThermo);
                if (resultCode == (int)valradex.ExtensionResultCode.EXT_OK)
                {
                    // The split fills both empty clouds, but only the kept cloud's stored indices
                    // are returned, giving the positions in cloudPoints that passed the threshold.
                    // For 1000 input points with 30 removed, the result holds 970 indices into the
                    // input.
                    RSBaseData.Cloud.IMGCloud removedCloud = new RSBaseData.Cloud.MGCloud();
                    RSBaseData.Cloud.IMGCloud keptCloud = new RSBaseData.Cloud.MGCloud();
                    resultCode = rsGCloud.NoiseReductionSplit(iThreshold, removedCloud, keptCloud);
                    if (resultCode == (int)valradex.ExtensionResultCode.EXT_OK)
                    {
                        return GetGCloudExtraDataIndices(keptCloud);
                    }
                }
                // Reached when either the init or the split returns a code other than EXT_OK.
                logger.Error($"{nameof(NoiseReductionSplit)} returned with error code: {resultCode}");
            }
            catch (Exception ex)
            {
                logger.Error($"CAUGHT: {nameof(NoiseReductionSplit)}: {ex}");
            }

            return null;
        }

        #endregion // Point Cloud functions


        #region Edge Points

        /// <summary>
        /// Builds a library cloud from the points and optional per-point directions and hands it to
        /// FindEdgePoint; the outputs start as NVector3.Invalid, so a false return leaves them
        /// invalid.
        /// </summary>
        public static bool FindEdgePointFromCloud(IList<NVector3> cloudPoints, IList<NVector3f> cloudDirs, CADEdgePoint cadEdgePoint, ICloudOperations.EdgePointMethod edgePointMethod, string name, bool noiseFilter, out NVector3 nominalSurfacePoint, out NVector3 nominalSurfaceNormal, out NVector3 measuredSurfacePoint)
        {
            nominalSurfacePoint = NVector3.Invalid;
            nominalSurfaceNormal = NVector3.Invalid;
            measuredSurfacePoint = NVector3.Invalid;
            logger.Trace($"{nameof(FindEdgePointFromCloud)}: invoked, {cloudPoints?.Count ?? 0} cloud pts, {cloudDirs?.Count ?? 0} cloud dirs, edgePointMethod={edgePointMethod}");
            // Empty input returns false before any conversion is attempted.
            if (!cloudPoints.HasElements()) { return false; }

            // ConvertCloudToReshaper throws InvalidDataException when directions are given with a
            // different count than the points; that exception is not caught here.
            var rsCloud = ConvertCloudToReshaper(cloudPoints, cloudDirs);
            if (rsCloud is null) { logger.Error($"{nameof(FindEdgePointFromCloud)}: failed to build reshaper cloud"); return false; }

            return FindEdgePoint(rsCloud, cadEdgePoint, edgePointMethod, name, noiseFilter, out nominalSurfacePoint, out nominalSurfaceNormal, out measuredSurfacePoint);
        }

        /// <summary>
        /// Converts the reference mesh to a polyhedron, wraps it in an MMesh and passes that to
        /// FindEdgePoint in place of a cloud.
        /// </summary>
        public static bool FindEdgePointFromMesh(NMesh referenceMesh, CADEdgePoint cadEdgePoint, ICloudOperations.EdgePointMethod edgePointMethod, string name, bool noiseFilter, out NVector3 nominalSurfacePoint, out NVector3 nominalSurfaceNormal, out NVector3 measuredSurfacePoint)
        {
            nominalSurfacePoint = NVector3.Invalid;
            nominalSurfaceNormal = NVector3.Invalid;
            measuredSurfacePoint = NVector3.Invalid;
            var rshPoly = ConvertNMeshToPoly(referenceMesh);
            var mesh = new RSBaseData.Surface.MMesh(rshPoly);
            return FindEdgePoint(mesh, cadEdgePoint, edgePointMethod, name, noiseFilter, out nominalSurfacePoint, out nominalSurfaceNormal, out measuredSurfacePoint);
        }

        /// <summary>
        /// Passes null as the reference and discards the measured point, so only the nominal point
        /// and normal come back.
        /// </summary>
        public static bool FindEdgePointNoReference(CADEdgePoint cadEdgePoint, ICloudOperations.EdgePointMethod edgePointMethod, string name, bool noiseFilter, out NVector3 nominalSurfacePoint, out NVector3 nominalSurfaceNormal)
        {
            return FindEdgePoint(null, cadEdgePoint, edgePointMethod, name, noiseFilter, out nominalSurfacePoint, out nominalSurfaceNormal, out _);
        }


        #endregion // Edge Points

        #region Conversion functions

        /// <summary>
        /// Null or empty input returns an empty cloud rather than null, so callers always receive
        /// an object.
        /// </summary>
        public static RSBaseData.Cloud.IMPointCloud ConvertCloudToReshaper(IList<NVector3> pts, IList<NVector3f> dirs = null, double scaleFactor = 1.0)
        {
            if (!pts.HasElements()) { return new RSBaseData.Cloud.MPointCloud(); }

            if (!dirs.HasElements())
            {
                // Each chunk's start and count are passed to ConvertCloudToReshaperImpl, and the
                // clouds it returns are appended onto the first one, so that first cloud becomes
                // the result.
                var clouds = GarsaliaParallelProcessing.SubdivideListIntoChunks(pts, (start, count) =>
                {
                    return ConvertCloudToReshaperImpl(pts, start, count, dirs, scaleFactor);
                });
                var newCloud = clouds[0];
                for (int i = 1; i < clouds.Length; i++) {
                    newCloud.AddCloud(clouds[i]);
                }
                return newCloud;
            }
            else
            {
                // With directions, the two lists must be the same length, because each point is
                // paired with the direction at the same index.
                if (dirs.Count != pts.Count) { throw new InvalidDataException("cloud directions were provided, but the direction count (" + dirs.Count + ") did not match the point count (" + pts.Count + ")"); }

                // Both arrays are filled by index in parallel; scaleFactor applies only to
                // positions, never to directions.
                var rshPts = new valradex.Point.MGPointT<double>[pts.Count];
                var rshDirs = new valradex.Math.MGVectorT<double>[pts.Count];
                System.Threading.Tasks.Parallel.For(0, pts.Count, (i) =>
                {
                    rshPts[i] = new valradex.Point.MGPointT<double>(pts[i].x * scaleFactor, pts[i].y * scaleFactor, pts[i].z * scaleFactor);
                    rshDirs[i] = new valradex.Math.MGVectorT<double>(dirs[i].x, dirs[i].y, dirs[i].z);
                });
                return new RSBaseData.Cloud.MPointCloudCreator().CreateMPointCloud(rshPts, rshDirs);
            }
        }

        /// <summary>
        /// A null or empty library cloud gives two empty lists.
        /// </summary>
        public static (List<NVector3> pts, List<NVector3f> dirs) ConvertCloudFromReshaper(RSBaseData.Cloud.IMPointCloud rshCloud)
        {
            var cloudPts = new List<NVector3>();
            var cloudDirs = new List<NVector3f>();
            int ptCount = (int)(rshCloud?.GetPointCount() ?? 0);
            if (ptCount == 0) { return (cloudPts, cloudDirs); }

            var rshPoints = new valradex.Point.MGPointT<double>[ptCount];
            var rshDirs = new valradex.Math.MGVectorT<double>[ptCount];
            // GetPointsNormals fills both arrays. EXT_BADARG returns empty lists, EXT_NOVECTORS
            // drops the directions but still keeps the points, and any other non-OK code falls
            // through and uses the arrays as they were filled.
            short n = new RSBaseData.Cloud.MPointCloudExt(rshCloud).GetPointsNormals(rshPoints, rshDirs);
            if (n != (short)valradex.ExtensionResultCode.EXT_OK)
            {
                if (n == (short)valradex.ExtensionResultCode.EXT_BADARG) { return (cloudPts, cloudDirs); }
                if (n == (short)valradex.ExtensionResultCode.EXT_NOVECTORS) { rshDirs = null; /*Can't return, still points to grab*/ }
            }

            if (rshDirs != null)
            {
                bool hasDirections = true;
                // A single zero-length direction marks the whole cloud as having no directions;
                // state.Stop ends the scan early, and concurrent writes are harmless because only
                // false is ever written.
                System.Threading.Tasks.Parallel.For(0, ptCount, (i, state) =>
                {
                    var x = rshDirs[i];
                    if (x.X == 0 && x.Y == 0 && x.Z == 0) { hasDirections = false; state.Stop(); }
                });
                if (!hasDirections) { rshDirs = null; }
            }

            cloudPts = ListExtensions.CreateListWithSize<NVector3>(ptCount);
            // When there are no directions the returned direction list is null, not empty, unlike
            // the empty lists from the early returns above.
            cloudDirs = rshDirs != null ? ListExtensions.CreateListWithSize<NVector3f>(ptCount) : null;
            System.Threading.Tasks.Parallel.For(0, ptCount, (i) =>
            {
                cloudPts[i] = ConvertPointFromReshaper(rshPoints[i]);
                // The null-conditional assignment skips the direction when cloudDirs is null, so
                // rshDirs is never indexed in that case.
                cloudDirs?[i] = ConvertDirectionFromReshaper(rshDirs[i]);
            });
            return (cloudPts, cloudDirs);
        }

        public static NVector3 ConvertPointFromReshaper(valradex.Point.MGPointT<double> rshPoint)
        {
            return new NVector3(rshPoint.X, rshPoint.Y, rshPoint.Z);
        }

        public static NVector3f ConvertDirectionFromReshaper(valradex.Math.MGVectorT<double> rshDir)
        {
            // Each component is narrowed from double to float.
            return new NVector3f((float)rshDir.X, (float)rshDir.Y, (float)rshDir.Z);
        }

        /// <summary>
        /// The sphere centre comes from GetReduciblePoint; null input returns null.
        /// </summary>
        public static RSBaseData.Feature.MFSphere ConvertSphereToReshaper(NSphere garsaliaInput)
        {
            RSBaseData.Feature.MFSphere feature = null;
            if (garsaliaInput is null) { return feature; }

            NVector3 nCenter = garsaliaInput.GetReduciblePoint();
            var newOrigin = new valradex.Point.MGPointT<double>(nCenter.x, nCenter.y, nCenter.z);
            feature = new RSBaseData.Feature.MFSphere();
            feature.Init(newOrigin, garsaliaInput.Radius);
            return feature;
        }

        /// <summary>
        /// Only the centre and radius are carried across.
        /// </summary>
        public static NSphere ConvertSphereFromReshaper(RSBaseData.Feature.IMFSphere rsSph)
        {
            NSphere garsaliaSph = null;
            if (rsSph is null) { return garsaliaSph; // invalid input
            }
            valradex.Point.MGPointT<double> origin = rsSph.GetCenter();
            garsaliaSph = new NSphere(new NVector3(origin.X, origin.Y, origin.Z), rsSph.GetRadius());
            return garsaliaSph;
        }

        public static RSBaseData.Feature.MFCylinder ConvertCylinderToReshaper(NCylinder garsaliaInput)
        {
            RSBaseData.Feature.MFCylinder feature = null;
            if (garsaliaInput is null) { return feature; }

            var nAxis = garsaliaInput.GetDirection();
            var newAxis = new valradex.Math.MGVectorT<double>(nAxis.x, nAxis.y, nAxis.z);
            var nOrigin = garsaliaInput.GetCenter();
            var newOrigin = new valradex.Point.MGPointT<double>(nOrigin.x, nOrigin.y, nOrigin.z);
            feature = new RSBaseData.Feature.MFCylinder();
            feature.Init(newOrigin, newAxis, garsaliaInput.Radius, garsaliaInput.Length);
            return feature;
        }

        /// <summary>
        /// A missing normal direction returns null. The axis is normalised before Set, and length
        /// and radius are assigned after it.
        /// </summary>
        public static NCylinder ConvertCylinderFromReshaper(RSBaseData.Feature.IMFCylinder rsCyl)
        {
            NCylinder garsaliaCyl = null;
            if (rsCyl is null) { return garsaliaCyl; }
            valradex.Point.MGPointT<double> gOrigin = rsCyl.GetCenter();
            var nOrigin = new NVector3(gOrigin.X, gOrigin.Y, gOrigin.Z);
            valradex.Math.MGVectorT<double>? gAxis = rsCyl.GetNormalDir();
            if (!gAxis.HasValue) { return garsaliaCyl; }
            var nAxis = new NVector3(gAxis.Value.X, gAxis.Value.Y, gAxis.Value.Z).Normalize();
            garsaliaCyl = new NCylinder();
            garsaliaCyl.Set(nOrigin, nAxis);
            garsaliaCyl.Length = rsCyl.GetLength();
            garsaliaCyl.Radius = rsCyl.GetRadius();
            return garsaliaCyl;
        }

        /// <summary>
        /// Only the centre and normalised normal are carried across; they become the plane's origin
        /// and Z axis.
        /// </summary>
        public static NPlane ConvertPlaneFromReshaper(RSBaseData.Feature.IMFPlane rsPlane)
        {
            NPlane garsaliaPlane = null;
            if (rsPlane is null) { return garsaliaPlane; }
            valradex.Point.MGPointT<double> gOrigin = rsPlane.GetCenter();
            var nOrigin = new NVector3(gOrigin.X, gOrigin.Y, gOrigin.Z);
            valradex.Math.MGVectorT<double>? gAxis = rsPlane.GetNormalDir();
            if (!gAxis.HasValue) { return garsaliaPlane; }
            var nAxis = new NVector3(gAxis.Value.X, gAxis.Value.Y, gAxis.Value.Z).Normalize();
            garsaliaPlane = new NPlane();
            garsaliaPlane.Transform.SetOriginAndZAxis(nOrigin, nAxis);
            return garsaliaPlane;
        }

        /// <summary>
        /// The circle's direction becomes the feature axis, and its centre comes from
        /// GetReduciblePoint.
        /// </summary>
        public static RSBaseData.Feature.MFCircle ConvertCircleToReshaper(NCircle garsaliaCir)
        {
            RSBaseData.Feature.MFCircle feature = null;
            if (garsaliaCir is null) { return feature; }

            var nOrigin = garsaliaCir.GetReduciblePoint();
            var newOrigin = new valradex.Point.MGPointT<double>(nOrigin.x, nOrigin.y, nOrigin.z);
            var nAxis = garsaliaCir.GetDirection();
            var newAxis = new valradex.Math.MGVectorT<double>(nAxis.x, nAxis.y, nAxis.z);
            feature = new RSBaseData.Feature.MFCircle();
            feature.Init(newOrigin, newAxis, garsaliaCir.Radius);
            return feature;
        }

        public static NCircle ConvertCircleFromReshaper(RSBaseData.Feature.IMFCircle rsCir)
        {
            NCircle garsaliaCir = null;
            if (rsCir is null) { return garsaliaCir; }
            valradex.Point.MGPointT<double> gOrigin = rsCir.GetCenter();
            var nOrigin = new NVector3(gOrigin.X, gOrigin.Y, gOrigin.Z);
            valradex.Math.MGVectorT<double>? gAxis = rsCir.GetNormalDir();
            if (!gAxis.HasValue) { return garsaliaCir; }
            var nAxis = new NVector3(gAxis.Value.X, gAxis.Value.Y, gAxis.Value.Z).Normalize();
            garsaliaCir = new NCircle();
            garsaliaCir.Set(nOrigin, nAxis, rsCir.GetRadius());
            return garsaliaCir;
        }

        /// <summary>
        /// The slot's Z axis is used as the feature axis and its X axis as the in-plane reference
        /// direction. Slot types other than Round and Square return null.
        /// </summary>
        public static RSBaseData.Feature.IMGFeature ConvertSlotToReshaper(NSlot garsaliaSlot)
        {
            RSBaseData.Feature.IMGFeature feature = null;
            if (garsaliaSlot is null) { return feature; }

            var nOrigin = garsaliaSlot.GetReduciblePoint();
            var newOrigin = new valradex.Point.MGPointT<double>(nOrigin.x, nOrigin.y, nOrigin.z);
            var nAxis = garsaliaSlot.Transform.GetZAxis();
            var newAxis = new valradex.Math.MGVectorT<double>(nAxis.x, nAxis.y, nAxis.z);
            var nXDir = garsaliaSlot.Transform.GetXAxis();
            var newXDir = new valradex.Math.MGVectorT<double>(nXDir.x, nXDir.y, nXDir.z);
            switch (garsaliaSlot.SlotType)
            {
                case NSlot.TypeOfSlot.Round:
                    {
                        RSBaseData.Feature.MFRoundSlot rs = new RSBaseData.Feature.MFRoundSlot();
                        rs.Init(newOrigin, newAxis, newXDir, garsaliaSlot.Length, garsaliaSlot.Width);
                        feature = rs;
                        break;
                    }
                case NSlot.TypeOfSlot.Square:
                    {
                        RSBaseData.Feature.MFSquareSlot rs = new RSBaseData.Feature.MFSquareSlot();
                        rs.Init(newOrigin, newAxis, newXDir, garsaliaSlot.Length, garsaliaSlot.Width);
                        feature = rs;
                        break;
                    }
                default:
                    {
                        return feature;
                    }
            }
            return feature;
        }

        /// <summary>
        /// Both the normal and the X direction must be present; if either is missing, null is
        /// returned. Unlike the cylinder, plane and circle converters, these axes are not
        /// normalised here.
        /// </summary>
        public static NSlot ConvertSlotFromReshaper(RSBaseData.Feature.IMGFeature rsSlot)
        {
            NSlot garsaliaSlot = null;
            if (rsSlot is null) { return garsaliaSlot; }

            valradex.Point.MGPointT<double> gOrigin = rsSlot.GetCenter();
            var nOrigin = new NVector3(gOrigin.X, gOrigin.Y, gOrigin.Z);
            valradex.Math.MGVectorT<double>? gAxis = rsSlot.GetNormalDir();
            if (!gAxis.HasValue) { return garsaliaSlot; }
            var nAxis = new NVector3(gAxis.Value.X, gAxis.Value.Y, gAxis.Value.Z);
            gAxis = rsSlot.GetXDir();
            if (!gAxis.HasValue) { return garsaliaSlot; }
            var nXAxis = new NVector3(gAxis.Value.X, gAxis.Value.Y, gAxis.Value.Z);

            double w;
            double l;
            NSlot.TypeOfSlot t;
            // The slot type is chosen by testing which feature interface the input implements; any
            // other feature type returns null.
            if (rsSlot is RSBaseData.Feature.IMFRoundSlot rs)
            {
                w = rs.GetWidth();
                l = rs.GetLength();
                t = NSlot.TypeOfSlot.Round;
            }
            else if (rsSlot is RSBaseData.Feature.IMFSquareSlot ss)
            {
                w = ss.GetWidth();
                l = ss.GetLength();
                t = NSlot.TypeOfSlot.Square;
            }
            else
            {
                return garsaliaSlot;
            }
            garsaliaSlot = new NSlot();
            // The library's X direction is passed with the Z axis so the slot keeps its in-plane
            // orientation, not only its normal.
            garsaliaSlot.Transform.SetOriginZAxisAndClockX(nOrigin, nAxis, nXAxis);
            garsaliaSlot.Width = w;
            garsaliaSlot.Length = l;
            garsaliaSlot.SlotType = t;
            return garsaliaSlot;
        }

        /// <summary>
        /// The three rotation directions become the transform's X, Y and Z axes, and the
        /// translation vector becomes its translation; null input returns null.
        /// </summary>
        public static NTransform ConvertMatrixFromReshaper(valradex.Math.Algebra.IMMatrix3x4 rsMatrix)
        {
            NTransform garsaliaMatrix = null;
            if (rsMatrix is null) { return garsaliaMatrix; }

            var gRotMatrix = rsMatrix.GetRotationMatrix();
            var gAxisX = gRotMatrix.GetDirX();
            var nAxisX = new NVector3(gAxisX.X, gAxisX.Y, gAxisX.Z);
            var gAxisY = gRotMatrix.GetDirY();
            var nAxisY = new NVector3(gAxisY.X, gAxisY.Y, gAxisY.Z);
            var gAxisZ = gRotMatrix.GetDirZ();
            var nAxisZ = new NVector3(gAxisZ.X, gAxisZ.Y, gAxisZ.Z);
            var gTransl = rsMatrix.GetTranslationVector();
            var nTransl = new NVector3(gTransl.X, gTransl.Y, gTransl.Z);

            garsaliaMatrix = new NTransform();
            garsaliaMatrix.SetAxes(nAxisX, nAxisY, nAxisZ);
            garsaliaMatrix.SetTranslation(ref nTransl);

            return garsaliaMatrix;
        }

        #endregion // Conversion functions

        /// <summary>
        /// Copies the half-open range from start to start + count, so start 1000 and count 500 copy
        /// indices 1000 to 1499.
        /// </summary>
        public static RSBaseData.Cloud.IMPointCloud ConvertCloudToReshaperImpl(IList<NVector3>? pts, int start, int count, IList<NVector3f> dirs = null, double scaleFactor = 1)
        {
            if (pts == null || pts.Count == 0) { return new RSBaseData.Cloud.MPointCloud(); }

            if (!dirs.HasElements()) 
            {
                var result = new RSBaseData.Cloud.MPointCloud();

                for (int i = start; i < start + count; ++i)
                {
                    var pt = pts[i];
                    // Positions are scaled by scaleFactor; this branch adds no directions.
                    result.AddPoint(new valradex.Point.MGPointT<double>(pt.x * scaleFactor, pt.y * scaleFactor, pt.z * scaleFactor));
                }

                return result;
            }
            else
            {
                var result = new RSBaseData.Cloud.MPointCloud();

                for (int i = start; i < start + count; ++i)
                {
                    var pt = pts[i];
                    // Directions are read at the same absolute index as the points, not relative
                    // to start, so dirs must cover the same range.
                    var dir = dirs[i];
                    result.AddPoint(new valradex.Point.MGPointT<double>(pt.x * scaleFactor, pt.y * scaleFactor, pt.z * scaleFactor), new valradex.Math.MGVectorT<double>(dir.x, dir.y, dir.z));
                }

                // A count mismatch raises InvalidDataException, the same exception
                // ConvertCloudToReshaper raises.
                if (dirs.Count != pts.Count) { throw new InvalidDataException("cloud directions were provided, but the direction count (" + dirs.Count + ") did not match the point count (" + pts.Count + ")"); }

                return result;
            }
        }

        #region Extra debug functions

        /// <summary>
        /// Testing function, not used outside of showing what happens when you write out a cloud with normals.
        /// </summary>
        public static void LogPointsAndDirectionsForDebugReference(IList<NVector3> pts, IList<NVector3f> dirs, string filename)
        {
            // Both lists must be non-empty and of equal length; otherwise nothing is written, or
            // an exception is thrown for a length mismatch.
            if (!pts.HasElements() || !dirs.HasElements()) { return; }
            if (dirs.Count != pts.Count) { throw new InvalidDataException("cloud directions were provided, but the direction count (" + dirs.Count + ") did not match the point count (" + pts.Count + ")"); }

            // Broad debug folder creation etc....
            string debugDirName = "LogPointsAndDirectionsDebugFiles";
            // The folder is created under the process's current working directory, and each call
            // overwrites the same two files.
            string debugFolderPath = Path.Combine(Directory.GetCurrentDirectory(), debugDirName);
            if (!Directory.Exists(debugFolderPath))
            {
                _ = Directory.CreateDirectory(debugFolderPath);
            }

            // The strings are built before the thread starts, so the caller may change pts and
            // dirs while the files are written.
            var ptsForDebugLogging = pts.ToStrings().ToList(); // makes a copy
            var vecsForDebugLogging = dirs.ToStrings().ToList(); // makes a copy

            // Writing runs on a new thread so the caller does not wait for file I/O; errors are
            // logged on that thread and never reach the caller.
            new System.Threading.Thread(() =>
            {
                try
                {
                    File.WriteAllLines(Path.Combine(debugFolderPath, "points.csv"), ptsForDebugLogging);
                    File.WriteAllLines(Path.Combine(debugFolderPath, "vectors.csv"), vecsForDebugLogging);
                }
                catch (Exception ex)
                {
                    logger.Error($"CAUGHT: {nameof(LogPointsAndDirectionsForDebugReference)}: {ex}");
                }
            }).Start();
        }

        #endregion // Extra debug functions
    }
}
