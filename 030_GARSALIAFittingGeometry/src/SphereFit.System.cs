using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry;

public partial class SphereFit
{
    /// <summary>Distance from the centre less the radius, with the probe offset taken towards the material.</summary>
    public override void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
    {
        for (int i = 0; i < points.Count; i++)
        {
            cancelToken.ThrowIfCancellationRequested();
            FitPoint p = points[i];
            double offset = IgnoreOffset ? 0 : p.offset;
            p.error = p.errorRadial = p.pt.Distance(localOrigin) - radius - (MeasuredOutside ? offset : -offset);
            rhsResult[i] = p.error;
        }
    }

    public override void SetParamsFromGeometry(GeometryBase geomIn)
    {
        ComputeDataCentroidIfNeeded();
        if (geomIn is not Sphere sphere)
            return;
        localOrigin = sphere.GetOrigin();
        radius = sphere.Radius;
    }

    protected override void GetGeometryFromParams(out GeometryBase geomOut)
    {
        geomOut = new Sphere(localOrigin, radius) { InwardPositiveNormals = !MeasuredOutside };
    }

    /// <summary>Positive when the direction points in towards the centre (measured from outside).</summary>
    protected override double? IsDirectionInward(NVector3 point, NVector3 probingDirection)
    {
        return -(point - localOrigin).Normalize().Dot(probingDirection);
    }
}
