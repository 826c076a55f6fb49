/*
 * Converts an NMesh into a kernel polyhedron, keeps the cloud points that kernel noise reduction
 * accepts, and finds a CAD edge point's nominal and measured positions. ConvertNMeshToPoly
 * flattens the vertices and fans each face into triangles before handing both to the kernel.
 * NoiseReduction maps the indices returned by NoiseReductionSplit back to the input points.
 * FindEdgePoint reads the nominal pose from the CAD edge point and, given a reference, runs the BH
 * or BK extraction to get the measured point. All three report failure as null or false and log it
 * through the shared logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.CAD;
using GARSALIA.CloudOperations;
using GARSALIA.Core;
using belleLix.AutomotiveFeature.Data;
using RSBaseData = valradex.Data;

namespace GARSALIA.Reshaper.Common
{
    public static partial class Operations
    {
        #region Mesh functions

        /// <summary>
        /// Converts an NMesh into the kernel's polyhedron. Faces of more than three vertices are
        /// split into a fan of triangles; an empty mesh gives an empty polyhedron. Returns null for
        /// no mesh, a cancelled token or faces the kernel rejects.
        /// </summary>
        public static RSBaseData.Surface.IMGPolyhedron ConvertNMeshToPoly(NMesh mesh, CancellationToken cancelToken = default)
        {
            if (mesh is null)
            {
                return null;
            }

            // Flat x, y, z layout: vertex i fills slots 3i, 3i+1 and 3i+2.
            var vertices = new double[mesh.Vertices.Count * 3];
            for (int i = 0; i < mesh.Vertices.Count; i++)
            {
                (vertices[i * 3], vertices[i * 3 + 1], vertices[i * 3 + 2]) = (mesh.Vertices[i].x, mesh.Vertices[i].y, mesh.Vertices[i].z);
            }

            var triangles = new List<uint>(mesh.Faces.Count);
            // Faces is one flat list in which each face is its vertex count followed by that many
            // indices, so stepping by count + 1 reaches the next face; for [4,0,1,2,3, 3,4,5,6]
            // the faces start at 0 and 5.
            for (int f = 0; f < mesh.Faces.Count; f += mesh.Faces[f] + 1)
            {
                // Cancellation is checked once per face, and any partial triangle list is dropped.
                if (cancelToken.IsCancellationRequested)
                {
                    return null;
                }
                // Fans from the face's first vertex into count − 2 triangles: the quad 0,1,2,3
                // gives (0,1,2) and (0,2,3). A face with fewer than three vertices adds nothing.
                for (int k = 2; k < mesh.Faces[f]; k++)
                {
                    triangles.Add((uint)mesh.Faces[f + 1]);
                    triangles.Add((uint)mesh.Faces[f + k]);
                    triangles.Add((uint)mesh.Faces[f + k + 1]);
                }
            }

            var poly = new RSBaseData.Surface.MGPolyhedron();
            short resultCode = new RSBaseData.Surface.MGPolyhedronExt(poly).SetVerticesAndTriangles(vertices, triangles.ToArray());
            // On rejection the polyhedron is disposed here, because the caller receives null and
            // never sees it.
            if (resultCode != (short)valradex.ExtensionResultCode.EXT_OK)
            {
                logger.Error($"{nameof(ConvertNMeshToPoly)}: the kernel rejected the mesh with code {resultCode}.");
                poly.Dispose();
                return null;
            }
            return poly;
        }

        #endregion // Mesh functions

        #region Point Cloud functions

        /// <summary>
        /// Returns the points the kernel's noise reduction keeps, or null when it fails.
        /// </summary>
        public static List<NVector3> NoiseReduction(IList<NVector3> cloudPoints, uint iThreshold, valradex.ProgressDelegate iThermo)
        {
            // A null result from the split passes through as null. Otherwise the points follow the
            // order of the returned indices.
            return NoiseReductionSplit(cloudPoints, iThreshold, iThermo)?.Select(i => cloudPoints[i]).ToList();
        }

        #endregion // Point Cloud functions

        #region Edge Points

        /// <summary>
        /// The nominal point and normal come from the CAD edge point. With a reference (a cloud or a
        /// mesh), the kernel's edge point extraction (BH: highest point, BK: trim) gives the measured
        /// point. False when the method or the CAD edge point is missing or the kernel finds no point.
        /// </summary>
        private static bool FindEdgePoint(valradex.IWrapper reference, CADEdgePoint cadEdgePoint, ICloudOperations.EdgePointMethod edgePointMethod, string name, bool noiseFilter, out NVector3 nominalSurfacePoint, out NVector3 nominalSurfaceNormal, out NVector3 measuredSurfacePoint)
        {
            // Measured stays Invalid on every false return, but the nominal values are already set
            // when a later step fails.
            nominalSurfacePoint = NVector3.Invalid;
            nominalSurfaceNormal = NVector3.Invalid;
            measuredSurfacePoint = NVector3.Invalid;
            var edgePoint = cadEdgePoint?.EdgePoint;
            if (edgePoint is null || edgePointMethod == ICloudOperations.EdgePointMethod.Invalid)
            {
                logger.Error($"{nameof(FindEdgePoint)} '{name}': no CAD edge point or no method ({edgePointMethod}).");
                return false;
            }

            nominalSurfacePoint = edgePoint.point;
            nominalSurfaceNormal = edgePoint.normal;
            // Without a reference the method succeeds with only the nominal pose, leaving the
            // measured point Invalid.
            if (reference is null)
            {
                return true;
            }

            var nominalPoint = new valradex.Point.MGPointT<double>(edgePoint.point.x, edgePoint.point.y, edgePoint.point.z);
            var nominalNormal = new valradex.Math.MGVectorT<double>(edgePoint.normal.x, edgePoint.normal.y, edgePoint.normal.z);
            var parameters = new NonMeasurableParameters { FilterAdditionalData = noiseFilter };
            try
            {
                ExitCode exitCode;
                RSBaseData.Feature.IMFSurfacePoint computed;
                // Any method other than BH (Invalid was rejected above) takes the BK trim path.
                if (edgePointMethod == ICloudOperations.EdgePointMethod.BH)
                {
                    var input = new belleLix.AutomotiveFeature.Contour.HighestPoint.BH.Input { Reference = reference, NominalPoint = nominalPoint, NominalNormal = nominalNormal };
                    var result = belleLix.AutomotiveFeature.Contour.HighestPoint.MBH.Compute(input, parameters);
                    (exitCode, computed) = (result.ExitCode, result.Output?.ComputedPoint);
                }
                else
                {
                    var input = new belleLix.AutomotiveFeature.Contour.Trim.BK.Input { Reference = reference, NominalPoint = nominalPoint, NominalNormal = nominalNormal };
                    var result = belleLix.AutomotiveFeature.Contour.Trim.MBK.Compute(input, parameters);
                    (exitCode, computed) = (result.ExitCode, result.Output?.ComputedPoint);
                }

                // Warnings count as success, but a missing computed point is a failure even with a
                // good exit code.
                if ((exitCode != ExitCode.Success && exitCode != ExitCode.WarningsOccurs) || computed is null)
                {
                    logger.Error($"{nameof(FindEdgePoint)} '{name}': {edgePointMethod} returned {exitCode}.");
                    return false;
                }
                // The measured point is the centre of the kernel's computed surface point.
                var measured = computed.GetCenter();
                measuredSurfacePoint = new NVector3(measured.X, measured.Y, measured.Z);
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from the kernel calls are logged and turned into false so callers
                // only test the return value.
                logger.Error($"CAUGHT: {nameof(FindEdgePoint)} '{name}' {edgePointMethod}: {ex}");
                return false;
            }
        }

        #endregion // Edge Points
    }
}
