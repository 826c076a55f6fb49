/*
 * Extracts a measured cone from points held in the nominal cone's frame, whose axis runs along z
 * from the vertex at the origin. The crop box and the cone filter drop a margin at each end, and
 * the surviving points go to a cone fit seeded with the nominal included angle. The fitted cone,
 * its errors and its points are stored in world coordinates for display and tolerance evaluation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using GARSALIA.Logging;


namespace GARSALIA.Fitting.Geometry;

public class ConeExtraction : GeometryExtraction
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(ConeExtraction));
    public ConeExtraction(Cone nominalGeometryInWorld)
            : base(nominalGeometryInWorld)
    {
        SetParametersFromLength(nominalGeometryInWorld.Length);
    }

    public Cone typedNominal => nominalGeometry as Cone;

    // Extraction Paramters
    public double edgeLinearOffset = 0.1;

    /// <summary>
    /// Example: length 50 gives a 5-unit margin at each end.
    /// </summary>
    public void SetParametersFromLength(double length)
    {
        edgeLinearOffset = length * 0.1;
    }

    /// <summary>
    /// Radial extent is the cone radius at the far margin; z runs from the near margin to the far
    /// one, excluding both ends.
    /// </summary>
    protected override List<BoundingBox> GetBoundingBoxesInNominal()
    {
        var radialExtent = typedNominal.GetRadiusAtDistanceFromVertex(typedNominal.Length - edgeLinearOffset);
        var box = new BoundingBox(new NVector3(-radialExtent, -radialExtent, edgeLinearOffset),
                                 new NVector3(radialExtent, radialExtent, typedNominal.Length - edgeLinearOffset));
        return [box];
    }

    public override bool ExtractGeometry()
    {
        // Unlike the circle routes, the result gets no critical-size check against the nominal.
        var (ptsInCone, dirsInCone) = FilterToCone(pointsInNominalGeom, pointDirections, typedNominal.IncludedAngle, ExtractionTolerance);

        var fit = new ConeFit();
        var geom = new Cone() { IncludedAngle = typedNominal.IncludedAngle };

        PushDataIntoFit(ptsInCone, dirsInCone, fit, MaxPointCountInFit);
        fit.SetParamsFromGeometry(geom);

        if (!RunFitWithOutliersRemoved(fit)) return false;
        var result = fit.GetGeometryFromParams() as Cone;

        // Composes the nominal frame with the local fit frame to place the cone in world.
        result.Frame = nominalGeometry.Frame * result.Frame;

        extractedGeometryInWorld = result;
        extractionFitErrors = fit.GetErrors().ToList();
        extractionResults = fit.GetFitResults();

        extractionPointsInWorld = fit.GetPoints().ToList().MapPointsToWorld(nominalGeometry.Frame, false);
        if (dirsInCone.HasElements() && dirsInCone.Count == ptsInCone.Count)
        {
            // Directions are kept only when they pair one-to-one with the points, and are taken
            // reversed from the fit's probing directions.
            extractionDirsInWorld = fit.points.Select(fp => fp.probingDir.ToNVector3f().Reverse()).ToList().MapDirectionsToWorld(nominalGeometry.Frame, false);
        }
        extractionPointsInWorldForGDT = extractionPointsInWorld;
        extractionDirsInWorldForGDT = extractionDirsInWorld;
        return true;
    }


    public static (List<NVector3> points, List<NVector3f> normals) FilterToCone(List<NVector3> ptsInCone,
                                                                                List<NVector3f> dirsInCone,
                                                                                double inclAngle,
                                                                                double radialTolerance)
    {
        // Slope is the tangent of the half angle, with the angle taken in degrees. Example: 90
        // degrees gives slope 1, so a point at z = 3 must lie within radialTolerance of radius 3.
        var slope = Math.Tan((inclAngle / 2) * (Math.PI / 180.0));
        return GeometryExtraction.FilterPointsAndDirections(ptsInCone, dirsInCone, i =>
        {
            var pt = ptsInCone[i];
            var expectedRadius = pt.z * slope;
            return Math.Abs((pt.x * pt.x + pt.y * pt.y).SafeSqrt() - expectedRadius) <= radialTolerance;
        });
    }
}
