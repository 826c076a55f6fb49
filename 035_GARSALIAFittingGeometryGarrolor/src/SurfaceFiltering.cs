/*
 * Runs a Gaussian filter on areal scans through the Garrolor MetrologyFiltering library, which
 * works on arrays rather than on vector lists. The method checks its inputs, copies the three
 * vector lists into n-by-3 arrays in parallel and wraps them in a MeltaRio request. It ties the
 * cancellation token to that request and passes the SHA-1 routine as the license callback. It then
 * turns the result arrays back into lists. An error the filter reports comes back as text with
 * null lists, while an exception is logged and rethrown.
 */
using GARSALIA.Core;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Logging;
using System.Collections.Generic;
using System.Threading;
using System.Linq;

namespace GARSALIA.Fitting.Geometry.Garrolor;

internal class SurfaceFiltering : ISurfaceFiltering
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SurfaceFiltering");
    /// <summary>
    /// Returns the filtered points, their normals as float vectors, the indices of the points kept,
    /// a point-density warning flag and an error text that is empty on success; lambda_c and robust
    /// go to the library unchanged.
    /// </summary>
    public (List<NVector3>, List<NVector3f>, List<int>, bool, string) GaussianFilterForArealScans(List<NVector3> nominalPoints, List<NVector3> nominalSurfaceNormals, List<NVector3> measuredPoints, double lambda_c, bool robust, bool enablePointThinning, CancellationToken cancellationToken = default)
    {
        // All three lists must be non-null and the same length, because one index reads all three
        // during conversion; for example, 100 nominal points with 99 measured points throws.
        if (nominalPoints == null || nominalSurfaceNormals == null || measuredPoints == null || nominalPoints.Count != nominalSurfaceNormals.Count || nominalPoints.Count != measuredPoints.Count)
        {
            throw new System.InvalidOperationException();
        }
        // Empty input skips the library call and returns empty lists, no warning and no error.
        if (measuredPoints.Count == 0)
        {
            return (new List<NVector3>(), new List<NVector3f>(), new List<int>(), false, string.Empty);
        }
        double[,] convertedNomPoints = new double[nominalPoints.Count, 3];
        double[,] convertedNomSurfaceNormals = new double[nominalSurfaceNormals.Count, 3];
        double[,] convertedMeasuredPoints = new double[measuredPoints.Count, 3];
        // Each iteration writes only its own row, so parallel iterations never touch the same
        // cells.
        System.Threading.Tasks.Parallel.For(0, nominalPoints.Count, (i) =>
        {
            convertedNomPoints[i, 0] = nominalPoints[i].x;
            convertedNomPoints[i, 1] = nominalPoints[i].y;
            convertedNomPoints[i, 2] = nominalPoints[i].z;
            convertedNomSurfaceNormals[i, 0] = nominalSurfaceNormals[i].x;
            convertedNomSurfaceNormals[i, 1] = nominalSurfaceNormals[i].y;
            convertedNomSurfaceNormals[i, 2] = nominalSurfaceNormals[i].z;
            convertedMeasuredPoints[i, 0] = measuredPoints[i].x;
            convertedMeasuredPoints[i, 1] = measuredPoints[i].y;
            convertedMeasuredPoints[i, 2] = measuredPoints[i].z;
        });
        global::Garrolor.MetrologyFiltering.ScanFiltering.FilteredData filteredData = null;
        global::Garrolor.MetrologyFiltering.ScanFiltering.MeltaRio meltaRio = new global::Garrolor.MetrologyFiltering.ScanFiltering.MeltaRio
        {
            nominalPoints = convertedNomPoints,
            nominalSurfaceNormals = convertedNomSurfaceNormals,
            measuredPoints = convertedMeasuredPoints,
            allowReducingPointCount = enablePointThinning
        };
        // Cancelling the token calls cancelFiltering on this request while the library call below
        // runs.
        cancellationToken.Register(() =>
        {
            meltaRio.cancelFiltering();
        });
        try
        {
            filteredData = global::Garrolor.MetrologyFiltering.ScanFiltering.gaussianFilterForArealScans(meltaRio, lambda_c, robust, new global::Garrolor.MetrologyFiltering.LicenseValidator(LicenseValidator.ValidateLicense));
        }
        catch (System.Exception ex)
        {
            // Only the message is logged, and the bare throw keeps the original stack trace.
            logger.Error("Surface Filter failed: " + ex.Message);
            throw;
        }
        double[,] results = filteredData.filteredPoints;

        // Convert filterError to string for result (0 means success)
        string filterErrorString = filteredData.filterError == default(global::Garrolor.MetrologyFiltering.ScanFiltering.FilterError)
            ? string.Empty
            : filteredData.filterError.ToString();

        if (!string.IsNullOrEmpty(filterErrorString))
        {
            // The error path returns null lists rather than empty ones, so callers must check the
            // text before using the lists.
            return (null, null, null, false, filterErrorString);
        }

        // With thinning enabled the library may return fewer rows than it was given; without it
        // the row count must match the input count.
        if (results == null || (results.GetLength(0) != nominalPoints.Count && !enablePointThinning))
        {
            throw new System.InvalidOperationException("Surface Filter returned unexpected results.");
        }
        // The lists are created at full size so the parallel loop can assign by index.
        List<NVector3> filteredPoints = ListExtensions.CreateListWithSize<NVector3>(results.GetLength(0));
        List<NVector3f> filteredNorms = ListExtensions.CreateListWithSize<NVector3f>(results.GetLength(0));

        System.Threading.Tasks.Parallel.For(0, results.GetLength(0), (i) =>
        {
            filteredPoints[i] = new NVector3(results[i, 0], results[i, 1], results[i, 2]);
            // Normals are read from the library's returned nominalSurfaceNormals with the same row
            // index as the filtered points and narrowed from double to float.
            filteredNorms[i] = new NVector3f((float)filteredData.nominalSurfaceNormals[i, 0], (float)filteredData.nominalSurfaceNormals[i, 1], (float)filteredData.nominalSurfaceNormals[i, 2]);
        });
        return (filteredPoints, filteredNorms, filteredData.filteredPointsIndices.ToList(), filteredData.recommendShowingAWarningToTheUserAboutPointDensity, filterErrorString);
    }
}
