/*
 * Extracts a point as the centroid of measured points captured around the nominal point. Capture
 * uses a sphere of captureRadius, or, when cylindricZone is set, a cylinder of that radius trimmed
 * to ±captureLength. Distances from each kept point to the centroid become the fit errors and
 * statistics. Points and directions are mapped back to world through the nominal frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry;

public class PointExtraction : GeometryExtraction
{
    public double captureRadius = 0.25; // diameter of 0.5
    public double captureLength = 1.0;
    public bool cylindricZone = false;

    public PointExtraction(PointGeometry nominalGeometryInWorld, NVector3 filterDirection) : base(nominalGeometryInWorld)
    {
        _filterDirection = filterDirection;
    }

    protected override List<BoundingBox> GetBoundingBoxesInNominal()
    {
        // The box is larger than the capture zone. With the defaults, the cylinder case gives
        // (-0.375,-0.375,-1.1) to (0.375,0.375,1.1).
        var boundingRadius = captureRadius * 1.5;
        var boundingLength = captureLength * 1.1;
        NVector3 beMax;
        if (cylindricZone)
            beMax = new NVector3(boundingRadius, boundingRadius, boundingLength);
        else
            beMax = new NVector3(boundingRadius);
        var beMin = beMax.Reverse();

        var nominalBEZone = new BoundingBox(ref beMin, ref beMax);
        return new List<BoundingBox>() { nominalBEZone };
    }

    public override bool ExtractGeometry()
    {
        List<NVector3> filteredPts;
        List<NVector3f> filteredDirs;
        if (cylindricZone)
        {
            (filteredPts, filteredDirs) = FilterToCylinder(pointsInNominalGeom, pointDirections, 0, captureRadius);
            (filteredPts, filteredDirs) = FilterToPlane(filteredPts, filteredDirs, -captureLength, captureLength);
        }
        else
        {
            (filteredPts, filteredDirs) = FilterToSphere(pointsInNominalGeom, pointDirections, 0, captureRadius);
        }
        // With no captured points nothing is set and extraction fails.
        if (!filteredPts.Any())
            return false;
        filteredPts.GetLimitedSubsetWithCompanionList(filteredDirs, MaxPointCountInFit);

        var avg = filteredPts.Avg();
        // Errors are distances to the centroid, so a single captured point yields an error of 0.
        var errors = filteredPts.Select(inSpherePt => inSpherePt.Distance(avg)).ToList();

        var extractedPoint = new PointGeometry(avg);
        // The centroid is in the nominal frame, so premultiplying by the nominal frame puts it in
        // world.
        extractedPoint.Frame = nominalGeometry.Frame * extractedPoint.Frame;
        extractedGeometryInWorld = extractedPoint;
        extractionFitErrors = errors;
        extractionResults = new ErrorStatistics(errors);

        // return points to world frame
        extractionPointsInWorld = filteredPts.MapPointsToWorld(nominalGeometry.Frame);
        if (filteredDirs.HasElements() && filteredDirs.Count == filteredPts.Count)
        {
            extractionDirsInWorld = filteredDirs.MapDirectionsToWorld(nominalGeometry.Frame);
        }

        extractionPointsInWorldForGDT = extractionPointsInWorld;
        extractionDirsInWorldForGDT = extractionDirsInWorld;

        return true;
    }

    /// <summary>
    /// Returns the direction given to the constructor.
    /// </summary>
    public override NVector3 FilterDirection => _filterDirection;
    private readonly NVector3 _filterDirection;
}
