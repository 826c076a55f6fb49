using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry;

public partial class PlaneFit
{
    /// <summary>The plane is n.x + localD = 0 about the data centroid: it passes -localD along the normal from it.</summary>
    private NVector3 PlaneOrigin => (DataCentroid.IsValid() ? DataCentroid : new NVector3()) - normal * localD;

    /// <summary>Signed distance along the normal, less the probe offset on the measured side.</summary>
    public override void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
    {
        NVector3 origin = PlaneOrigin;
        for (int i = 0; i < points.Count; i++)
        {
            cancelToken.ThrowIfCancellationRequested();
            FitPoint p = points[i];
            double offset = IgnoreOffset ? 0 : p.offset;
            p.error = p.errorPlanar = normal.Dot(p.pt - origin) - (MeasuredOnPositiveNormalSide ? offset : -offset);
            rhsResult[i] = p.error;
        }
    }

    public override void SetParamsFromGeometry(GeometryBase geomIn)
    {
        ComputeDataCentroidIfNeeded();
        if (geomIn is not Plane plane)
            return;
        normal = plane.GetAxis().Normalize();
        localD = -normal.Dot(plane.GetOrigin() - (DataCentroid.IsValid() ? DataCentroid : new NVector3()));
    }

    protected override void GetGeometryFromParams(out GeometryBase geomOut)
    {
        geomOut = MakeProperGeometryType();
        ((Plane)geomOut).Frame = new NTransform(PlaneOrigin, normal);
        if (ReverseFinalPlaneNormal)
            geomOut.FlipZAxisWhilePreservingXAxis();
    }
}
