/*
 * Extracts a sphere near a nominal sphere. When a mesh is set, it hands the work to the shared
 * extraction provider. Otherwise it fits sampled points given in nominal coordinates: it keeps
 * those within tolerance of the nominal radius, pushes them into a SphereFit started from the
 * nominal radius, fits with outlier removal, and rejects results whose radius strays too far from
 * nominal. It then maps the fitted sphere, points and reversed probing directions into world
 * coordinates through the nominal frame.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;

namespace GARSALIA.Fitting.Geometry;

public class SphereExtraction : GeometryExtraction
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SphereExtraction");
    private bool ExtractGeometryFromMesh()
    {
        var clonedNominal = typedNominal.MakeCopy();
        clonedNominal.InwardPositiveNormals = false;

        GeometryExtractionResult fit = null;
        try
        {
            // The provider receives the mesh, the nominal's representative points and the
            // extraction tolerance. Any exception is logged and reported as a failed extraction.
            fit = provider.ExtractSphereFromMesh(mesh, nominalGeometry.GetRepresentativePoints(), ExtractionTolerance, default);
        }
        catch (Exception e)
        {
            logger.Error($"ExtractGeometrySphere - exception caught: {e}");
            return false;
        }

        // A null result and an unsuccessful result are both treated as failure.
        if (fit?.Successful != true)
            return false;

        var resultSphere = fit.GeometryResult as Sphere;
        if (resultSphere == null)
            return false;
        if (!CheckCriticalSizes(resultSphere))
            return false;

        extractedGeometryInWorld = resultSphere;
        // The mesh path records only the maximum error and RMS; no per-point errors, points or
        // directions are set here.
        extractionResults = new ErrorStatistics(fit.MaxError, fit.Rms);
        return true;
    }
    public SphereExtraction(Sphere nominalGeometryInWorld)
        : base(nominalGeometryInWorld) {}

    public Sphere typedNominal
    {
        get
        {
            return nominalGeometry as Sphere;
        }
    }

    /// <summary>
    /// Returns a single box in nominal coordinates whose corners are built from the nominal radius.
    /// </summary>
    protected override List<BoundingBox> GetBoundingBoxesInNominal()
    {
        double r = typedNominal.Radius;
        var max = new NVector3(r);
        var min = max.Reverse();
        return new List<BoundingBox> { new BoundingBox(ref min, ref max) };
    }

    public override bool ExtractGeometry()
    {
        if (mesh != null)
            return ExtractGeometryFromMesh();

        // Stage 1:
        // "seed" points and directions: all the points and all the directions
        var (seedingPts, seedingDirs) = FilterToSphereByTolerance(pointsInNominalGeom,
                                                                  pointDirections,
                                                                  typedNominal.Radius,
                                                                  ExtractionTolerance);
        // Stage 2:
        /* Add as many points as computational cost allows, forming al least 1 best-fit
         * mini cluster, avoid coincident points (which will just break LSF).  
         * Those seedingDirs (if any) need to pair up with respective seedingPts */
        var fit = new SphereFit();
        // Only the radius is carried over, because the seed points are already in nominal
        // coordinates.
        var nomSphere = new Sphere { Radius = typedNominal.Radius };
        // MaxPointCountInFit caps how many filtered points go into the fit.
        PushDataIntoFit(seedingPts, seedingDirs, fit, MaxPointCountInFit);
        fit.SetParamsFromGeometry(nomSphere);

        // Modifies the fit, if successful
        if (!RunFitWithOutliersRemoved(fit))
            return false;

        // The coverage factor is logged only and does not affect success.
        logger.Info($"Sphere extraction COVERAGE = {fit.GetCoverageFactor()}");



        // Stage 3: extract points and directions

        Sphere resultSphere = (Sphere) fit.GetGeometryFromParams();

        // The radius check runs before the frame is composed, since the radius does not depend on
        // the frame.
        if (!CheckCriticalSizes(resultSphere))
            return false;
        // The fitted frame is relative to the nominal frame; pre-multiplying by the nominal frame
        // places the sphere in world coordinates.
        resultSphere.Frame = nominalGeometry.Frame * resultSphere.Frame;  // To compare with nominal (just like in real life)

        extractedGeometryInWorld = resultSphere; // Successful bool causes Extract to throw if this is null
        extractionFitErrors = fit.GetErrors().ToList();
        extractionResults = fit.GetFitResults();

        extractionPointsInWorld = fit.GetPoints().ToList().MapPointsToWorld(nominalGeometry.Frame);

        // Directions are output only when there is one per seed point. Otherwise the direction
        // outputs keep whatever they held before.
        if (seedingDirs.HasElements() && seedingDirs.Count == seedingPts.Count)
        {
            extractionDirsInWorld =
                // reverse required:
                fit.points.Select(fp => fp.probingDir.ToNVector3f().Reverse())
                          .ToList()
                          .MapDirectionsToWorld(nominalGeometry.Frame);
        }

        // Whatever points are used for the GDT corresponds to the extracted points and directions
        extractionPointsInWorldForGDT = extractionPointsInWorld;
        extractionDirsInWorldForGDT = extractionDirsInWorld;

        return true;
    }
    IFeatureExtractionProvider provider => FeatureExtractionProviderInstance.featureExtractionProvider;

    /// <summary>
    /// Keeps vertices whose distance from the sphere centre, after transforming into the nominal
    /// frame, lies within radius plus or minus the tolerance. For example, radius 10 and tolerance
    /// 0.5 keep distances from 9.5 to 10.5 inclusive.
    /// </summary>
    public override NMesh GetFilteredExtractionMesh(NMesh original)
    {
        var sphere = (Sphere)nominalGeometry;

        double minR = sphere.Radius - ExtractionTolerance;
        double maxR = sphere.Radius + ExtractionTolerance;

        NTransform frameInverse = !sphere.Transform;

        var filteredMesh = original.GetFilteredMesh(vert =>
                     {
                         var vertInSphericalNominalFrame = new NVectorSpheric(frameInverse * vert);

                         return vertInSphericalNominalFrame.r <= maxR && vertInSphericalNominalFrame.r >= minR;
                     });
        return filteredMesh;
    }
    // check vs nominal: critical radius thresholds
    bool CheckCriticalSizes(Sphere result)
    {
        // A non-positive factor turns the size check off.
        if (CriticalSizeFactor <= 0)
            return true;

        double deltaRadii = Math.Abs(result.Radius - typedNominal.Radius);
        // The allowed radius change is the nominal radius times the factor. For example, nominal
        // 10 and factor 0.1 allow 1.0, so a fitted radius of 11.2 fails and 10.8 passes.
        if (deltaRadii > typedNominal.Radius * CriticalSizeFactor)
        {
            logger.Info($"Sphere extraction failed critical size check.  Radial delta = {deltaRadii}");
            return false;
        }
        return true;
    }
}
