/*
 * Wraps an NMesh so points can be projected onto it. The constructor stores the mesh, and
 * PrepareMesh converts it once to a native polyhedron. MeshProjectPoints compares a point list
 * with that polyhedron and returns a surface point and a unit normal for each compared point.
 * PrepareMesh must run first, or projection returns null.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using GARSALIA.Core;
using GARSALIA.Logging;
using GARSALIA.Reshaper.Common;

using valradex;
using valradex.Data.Cloud;
using valradex.Data.Surface;
using valradex.Point;
using valradex.Math;

namespace GARSALIA.Meshing.Reshaper
{

    internal class ProjectionMesh : IProjectableMesh, IDisposable
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("GridMesh");

        private NMesh ProjMesh { get; set; }
        private IMGPolyhedron ProjPoly { get; set; }

        public ProjectionMesh(NMesh meshIn)
        {
            ProjMesh = meshIn;
        }

        public bool PrepareMesh()
        {
            ProjPoly = Operations.ConvertNMeshToPoly(ProjMesh, new CancellationToken());

            // The mesh is ready only when conversion gave a polyhedron that is not disposed and
            // has at least one triangle.
            return ProjPoly != null && !ProjPoly.IsDisposed && !(ProjPoly.GetTriangleNumber() < 1);
        }

        public GARSALIA.Core.PointAndNormal[] MeshProjectPoints(IList<NVector3> points, CancellationToken cancelToken)
        {
            if (ProjPoly is null)
            {
                return null;
            }

            var pointsToCheck = Operations.ConvertCloudToReshaper(points, null);
            var pointsAsIMGCloud = pointsToCheck.Convert();
            IMGCloud deviationVal;
            try
            {
                using MMesh projectionMesh = new MMesh(new MGPolyhedron(ProjPoly, true));
                {
                    deviationVal = pointsAsIMGCloud.CompareInspectWithMesh(projectionMesh, 1000000.0, 12);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the comparison is logged and turned into a null result.
                logger.Error($"CompareInspectWithMesh - exception caught: {ex}");
                return null;
            }

            var size = deviationVal.GetNumber();
            var deviationVals = new double[size];
            var points1 = new MGPointT<double>[size];
            var normals = new MGVectorT<double>[size];
            double maxVal = 0.0f, expectedMin = 0.0f;
            // Fills three parallel arrays, all sized to the comparison's result count, so index i
            // gives one point and its normal.
            new MGCloudExt(deviationVal).GetDeviationValPointsAndNormalTri(deviationVals, points1, normals, ref maxVal, ref expectedMin);
            
            var returnVal = new GARSALIA.Core.PointAndNormal[size];
            for (var i = 0; i < size; i++)
            {
                // Cancellation is checked for each point and ends the call with
                // OperationCanceledException, not with a null return.
                cancelToken.ThrowIfCancellationRequested();
                returnVal[i] = new GARSALIA.Core.PointAndNormal(new NVector3(points1[i].X, points1[i].Y, points1[i].Z), new NVector3(normals[i].X, normals[i].Y, normals[i].Z).Normalize());
            }

            return returnVal;
        }

        #region IDisposable

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _disposed = true;

            if (!disposing)
                return;

            // Only an explicit Dispose releases the polyhedron. Later calls return early because
            // of _disposed.
            ProjPoly?.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
