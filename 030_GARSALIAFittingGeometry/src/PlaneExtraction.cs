/*
 * Fits a bounded plane to measured points, or takes one from a mesh when a mesh is set. Points are
 * first filtered by FilterToPlaneByTolerance with offset 0 and ExtractionTolerance. If the nominal
 * has XY boundary polygons, only points inside a polygon are kept, with their directions carried
 * along when the counts match. The survivors feed a PlaneFit run with outlier removal, and the
 * fitted plane then gets boundaries, a world frame and error results. GetBoundingBoxesInNominal
 * builds one thin box per polygon.
 */
using GARSALIA.Core;
using GARSALIA.Fitting;
using GARSALIA.Fitting.PointsGeneration;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Fitting.Geometry;

public class PlaneExtraction : GeometryExtraction
{
    public PlaneExtraction(BoundedPlane nominalGeometry) : base(nominalGeometry) { }

    public BoundedPlane typedNominal => nominalGeometry as BoundedPlane;
    
    protected override List<BoundingBox> GetBoundingBoxesInNominal()
    {
        var boundingXYSets = typedNominal.BoundingXYSetsInPlaneFrame;
        // Returns null rather than an empty list when there are no polygons.
        if( boundingXYSets == null || boundingXYSets.Count < 1 )
            return null;

        var retVal = new List<BoundingBox>();
        foreach( var boundingPoints in typedNominal.BoundingXYSetsInPlaneFrame )
        {
            // Only the XY extent of each polygon is kept, and Z becomes ±ExtractionTolerance. With
            // tolerance 0.1, a polygon over x 0..10 and y 0..5 gives the box (0,0,-0.1) to
            // (10,5,0.1).
            boundingPoints.GetMinMaxComponents(out var min, out var max);
            min = min.SetComponent(NVector3.Component.Z, -ExtractionTolerance);
            max = max.SetComponent(NVector3.Component.Z, ExtractionTolerance);

            retVal.Add(new BoundingBox(ref min, ref max));
        }
        return retVal;
    }

    public override bool ExtractGeometry()
    {
        // The mesh path skips all point filtering and fitting below.
        if (mesh != null)
        {
            return ExtractGeometryFromMesh();
        }

        (var planePts, var planeDirs) = FilterToPlaneByTolerance(pointsInNominalGeom, pointDirections, 0, ExtractionTolerance);

        if (typedNominal.BoundingXYSetsInPlaneFrame?.Any() == true)
        {
            var allPtsInNomBounding = new List<NVector3>();
            // Directions are only gathered when there is one per point; otherwise this is null and
            // planeDirs becomes null below.
            var allPtDirsInNomBounding = planeDirs.HasElements() && planeDirs.Count == planePts.Count ? new List<NVector3f>() : null;

            // get the pts in each blob bounding area
            foreach (var boundingPoints in typedNominal.BoundingXYSetsInPlaneFrame)
            {
                var ptAnalyzer = new PointAnalyzer(boundingPoints);
                (var ptsInNomBounding, var ptDirsInNomBounding) = FilterPointsAndDirections(planePts, planeDirs, i => ptAnalyzer.IsPointInPolygon(new NVector3(planePts[i].x, planePts[i].y, 0)));

                allPtsInNomBounding.AddRange(ptsInNomBounding);
                allPtDirsInNomBounding?.AddRange(ptDirsInNomBounding);
            }
            logger.Debug($"before bounding {planePts.Count}, after {allPtsInNomBounding.Count}");
            planePts = allPtsInNomBounding;
            planeDirs = allPtDirsInNomBounding;
        }
        var fit = new PlaneFit();
        var nominalPlane = new Plane();
        PushDataIntoFit(planePts, planeDirs, fit, MaxPointCountInFit);
        // The fit starts from a default Plane, whose Z axis sets the desired normal direction.
        fit.SetParamsFromGeometry(nominalPlane);
        fit.SetDesiredPlaneDirection(nominalPlane.Frame.GetZAxis());

        var fitResult = RunFitWithOutliersRemoved(fit);
        // On failure no result fields are set.
        if (!fitResult) return false;

        logger.Info($"plane extraction COVERAGE = {fit.GetCoverageFactor()}");

        var extractedPlane = (BoundedPlane)fit.GetGeometryFromParams();
        var extractedPointsInPlaneFrame = fit.GetPoints().ToList();
        // With several polygons, each gets its own boundary made from the fitted points inside it,
        // and polygons holding no fitted points are dropped. A single polygon uses the fit's own
        // boundary points.
        if (typedNominal.BoundingXYSetsInPlaneFrame?.Count > 1)
        {
            extractedPlane.BoundingXYSetsInPlaneFrame = new List<List<NVector3>>();
            foreach (var boundingPoints in typedNominal.BoundingXYSetsInPlaneFrame)
            {
                var ptAnalyzer = new PointAnalyzer(boundingPoints);
                var ptsInBounding = extractedPointsInPlaneFrame.Where(planePt => ptAnalyzer.IsPointInPolygon(planePt)).ToList();
                if( ptsInBounding.Any() )
                    extractedPlane.AppendBoundingPoints(ptsInBounding);
            }
        }
        else
            extractedPlane.BoundingXYSetsInPlaneFrame = fit.GetBoundingPoints();

        // The fitted frame is relative to the nominal frame, so premultiplying by the nominal
        // frame puts it in world.
        extractedPlane.Frame = nominalGeometry.Frame * extractedPlane.Frame;
        extractedGeometryInWorld = extractedPlane;
        extractionFitErrors = fit.GetErrors().ToList();
        extractionResults = fit.GetFitResults();

        // return points to world frame
        extractionPointsInWorld = fit.GetPoints().ToList().MapPointsToWorld(nominalGeometry.Frame);
        // This compares against planePts after bounding filtering; a null planeDirs fails the
        // check.
        if (planeDirs.HasElements() && planeDirs.Count == planePts.Count)
        {
            // Probing directions are reversed before being mapped to world.
            extractionDirsInWorld = fit.points.Select(fp => fp.probingDir.ToNVector3f().Reverse()).ToList().MapDirectionsToWorld(nominalGeometry.Frame);
        }

        // The GDT fields hold the same lists, not copies.
        extractionPointsInWorldForGDT = extractionPointsInWorld;
        extractionDirsInWorldForGDT = extractionDirsInWorld;

        return true;
    }

    private IFeatureExtractionProvider provider => FeatureExtractionProviderInstance.featureExtractionProvider;

    /// <summary>
    /// The first vertex whose normal matches the nominal direction within ExtractionTolerance seeds
    /// the provider's extraction. If no vertex matches, or an exception is caught, the method
    /// returns false. It sets no points, directions or per-point errors.
    /// </summary>
    private bool ExtractGeometryFromMesh()
    {
        GeometryExtractionResult extractionResult = null;
        try
        {
            var curDir = ((Plane)nominalGeometry).GetDirection();
            var normalsForVertices = mesh.GetNormalsForVertices();
            for( int vi = 0; vi < normalsForVertices.Count; ++vi )
            {
                var normalDir = normalsForVertices[vi];
                if (curDir.IsEqualWithinTolerance(normalDir, ExtractionTolerance))
                {
                    extractionResult = provider.ExtractPlaneFromMesh(mesh, mesh.Vertices[vi], ExtractionTolerance);
                    break;
                }
            }
        }
        catch (Exception e)
        {
            logger.Error($"ExtractGeometryPlane - exception caught: {e}");
            return false;
        }

        if( extractionResult?.Successful != true )
            return false;

        var extractedPlane = extractionResult.GeometryResult as BoundedPlane;
        if (extractedPlane == null)
            return false;

        extractedGeometryInWorld = extractedPlane;
        extractionResults = new ErrorStatistics(extractionResult.MaxError, extractionResult.Rms);

        return true;
    }

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(PlaneExtraction));
}
