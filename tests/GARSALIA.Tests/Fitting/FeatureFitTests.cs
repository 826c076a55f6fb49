/*
 * Fits cylinders, tori, cones and circles to noisy points laid out on a known shape around a
 * tilted frame, and checks that the fitted shape recovers the size and axis that built the points.
 * Each test builds points through FitTestData, runs the fit or extraction, reads the geometry back
 * and compares it with the nominal. The fit providers are static globals, so the constructor
 * installs them before any fit is made. The last two tests cover a fit with too few points and how
 * circle deviations are split into radial and planar parts.
 */
using GARSALIA.Core;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Optimization;

namespace GARSALIA.Tests.Fitting
{
    /// <summary>
    /// Feature fits with the providers the Bootstrapper installs. Cylinders, tori and inscribed or
    /// circumscribed circles are fitted by the PrizMetrik provider. Least-squares planes, circles and
    /// spheres go to SystemSolver on the Extreme Optimization math provider, whose licence check refuses
    /// the placeholder key, so those fits fail and report no results.
    /// </summary>
    public class FeatureFitTests
    {
        /// <summary>
        /// The frame is tilted and moved off the origin, so a fit that only works around the world
        /// Z axis would fail these checks.
        /// </summary>
        private readonly NTransform _frame = FitTestData.TiltedFrame();

        /// <summary>
        /// xUnit creates a new instance for each test, so the providers are installed again before
        /// every test.
        /// </summary>
        public FeatureFitTests() => FitTestData.InstallBootstrapperProviders();

        [Fact]
        public void CylinderFitFindsAxisAndRadius()
        {
            // 36 points with heights cycling through 0, 4, 8 and 12 spread the points along the
            // axis, and each coordinate is jittered by at most Noise.
            var fit = new CylinderFit { points = FitTestData.AroundAxis(_frame, 5, 36, [0, 4, 8, 12]) };

            Assert.True(fit.GuessAndRunFit());
            var cylinder = (Cylinder)fit.GetGeometryFromParams();
            Assert.Equal(5, cylinder.Radius, 0.002);
            // Abs allows the fitted axis to point either way along the frame's Z.
            Assert.Equal(1, Math.Abs(cylinder.GetAxis().Dot(_frame.GetZAxis())), 1e-4);
            // The distance from the frame origin to the fitted axis line checks where the axis
            // lies, not only its direction.
            Assert.True(_frame.GetTranslation().DistanceFromAxisToPointGivenStartAndDirection(cylinder.GetOrigin(), cylinder.GetAxis()) < 0.002);
            Assert.True(fit.GetFitResults().Rms < FitTestData.Noise);
        }

        [Fact]
        public void TorusFitSeedsFromThePoints()
        {
            var torus = new Torus { Frame = _frame, MajorRadius = 15, MinorRadius = 3 };
            var fit = new TorusFit { points = torus.SimulateMeasurements(1.5).Item1.Select(p => new FitPoint(p)).ToList() };

            // No starting geometry is given, so the fit must seed itself from the points.
            Assert.True(fit.GuessAndRunFit());
            var fitted = (Torus)fit.GetGeometryFromParams();
            Assert.Equal(15, fitted.MajorRadius, 1e-3);
            Assert.Equal(3, fitted.MinorRadius, 1e-3);
        }

        [Fact]
        public void ConeExtractionStartsFromTheNominalCone()
        {
            // A scan of one half of a 90 degree cone, extracted against its nominal.
            var nominal = new Cone { Frame = _frame, IncludedAngle = 90, Length = 20 };
            var rnd = new Random(5);
            var points = Enumerable.Range(0, 80).Select(i =>
            {
                // Ten angles at steps of π/10 cover half a turn, and integer division gives
                // heights 3 to 10. Radius always equals height, so the surface lies at 45° to the
                // axis. For example, i = 23 gives a = 3π/10 and z = 5.
                double a = i % 10 * Math.PI / 10, z = 3 + i / 10;
                return FitTestData.Jitter(_frame * new NVector3(z * Math.Cos(a), z * Math.Sin(a), z), rnd);
            }).ToList();
            var extraction = new ConeExtraction(nominal) { ExtractionTolerance = 0.05 };
            extraction.SetData(points);

            Assert.True(extraction.ExtractGeometry());
            var cone = (Cone)extraction.extractedGeometryInWorld;
            Assert.Equal(90, cone.IncludedAngle, 0.05);
            // There is no Abs here, so the extracted axis must point along the frame's Z and not
            // against it.
            Assert.Equal(1, cone.GetAxis().Dot(_frame.GetZAxis()), 1e-4);
        }

        [Fact]
        public void InscribedAndCircumscribedCirclesComeFromTheProvider()
        {
            // Both fits use the same seed, so they get the same 24 points on one circle.
            var inscribed = new CircleFit { points = FitTestData.AroundAxis(_frame, 12.5, 24, [0]), desiredFitType = CircleFit.FitType.MaxInscribe };
            var circumscribed = new CircleFit { points = FitTestData.AroundAxis(_frame, 12.5, 24, [0]), desiredFitType = CircleFit.FitType.MinCircumscribe };

            Assert.True(inscribed.GuessAndRunFit());
            Assert.True(circumscribed.GuessAndRunFit());
            double rIn = ((Circle)inscribed.GetGeometryFromParams()).Radius, rOut = ((Circle)circumscribed.GetGeometryFromParams()).Radius;
            Assert.True(rIn < rOut);
            // Jitter of at most 0.002 per coordinate moves a point by at most about 0.0035, which
            // stays within the 0.005 tolerance.
            Assert.Equal(12.5, rIn, 0.005);
            Assert.Equal(12.5, rOut, 0.005);
        }

        [Fact]
        public void TooFewPointsFail()
        {
            var points = FitTestData.AroundAxis(_frame, 5, 4, [0, 4]);

            Assert.False(new CylinderFit { points = points }.GuessAndRunFit());
            // Calling the provider directly gives the same refusal, and it leaves the out cylinder
            // null.
            Assert.False(GeomFitProviderInstance.geomFitProvider.DoCylinderFit(new Cylinder { Radius = 5 }, false, points,
                CylinderFitMethod.LeastSquares, new UnitsProfile(), false, false, out Cylinder cylinder));
            Assert.Null(cylinder);
        }

        [Fact]
        public void CircleErrorSetKeepsRadialAndPlanarDeviationsApart()
        {
            // The first point sits at radius 5.5 and height 0.2, and the second at radius 4.75 and
            // height -0.1.
            var fit = new CircleFit { points = [new FitPoint(new NVector3(5.5, 0, 0.2)), new FitPoint(new NVector3(0, 4.75, -0.1))] };
            fit.SetParamsFromGeometry(new Circle { Radius = 5 });
            fit.EvaluateSystem(new double[4]);

            var errors = GARSALIA.Data.Metrology.GeometryFitHelper.GetErrorSet(fit).ErrorList.Cast<GARSALIA.Data.Metrology.ErrorItemRadialPlanar>().ToList();
            // The expected values match a circle of radius 5 at the origin in the XY plane: 5.5 −
            // 5 = 0.5 and 4.75 − 5 = −0.25 radially, with the heights as planar deviations.
            // Rounding removes floating-point noise.
            Assert.Equal([0.5, -0.25], errors.Select(e => Math.Round(e.Radial, 9)));
            Assert.Equal([0.2, -0.1], errors.Select(e => Math.Round(e.Planar, 9)));
        }
    }
}
