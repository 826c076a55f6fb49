/*
 * Builds features the way the create buttons do and checks the construction method each one
 * reaches and what it produces. Each test starts from a new MetrologyBuilding and adds its
 * construction through FitTestData.AddConstruction, which copies any points into the input and
 * runs a compute sweep. The test then reads the actual toy, LastConstructionMethod or
 * InvalidComputationReason. Generated points use fixed seeds and FitTestData.Noise jitter, so
 * every run sees the same data and tolerances can stay tight.
 */
using GARSALIA.Core;
using GARSALIA.Core.Octrees;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace GARSALIA.Tests.Fitting
{
    /// <summary>
    /// Features built as the ribbon's create buttons build them (the behaviour the button makes, added with
    /// AddConstruction, the selected points put in its input, a compute sweep), each reaching the construction
    /// method its behaviour handles.
    /// </summary>
    public class ConstructionMethodTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the math and fit providers are installed
        /// before every test.
        /// </summary>
        public ConstructionMethodTests() => FitTestData.InstallBootstrapperProviders();

        /// <summary>
        /// The sweep runs inside AddConstruction, so the returned construction already holds its
        /// computed actual.
        /// </summary>
        static Construction Build(ConstructionBehavior behavior, IEnumerable<NVector3> points) =>
            FitTestData.AddConstruction(new MetrologyBuilding(), behavior, points);

        /// <summary>
        /// Yields 192 jittered points, 24 steps round the major circle times 8 round the tube, on a
        /// torus centred at the frame origin about its Z axis.
        /// </summary>
        static IEnumerable<NVector3> OnTorus(NTransform frame, double major, double minor)
        {
            // The fixed seed makes the jitter, and so the fit result, the same on every run.
            var rnd = new Random(4);
            for (var i = 0; i < 24; i++)
                for (var j = 0; j < 8; j++)
                {
                    // Shifting v by 0.3 per step of i staggers the tube rings. For example, i = 1
                    // and j = 0 give u = π/12 and v = 0.3.
                    double u = i * 2 * Math.PI / 24, v = j * 2 * Math.PI / 8 + i * 0.3;
                    var local = new NVector3((major + minor * Math.Cos(v)) * Math.Cos(u), (major + minor * Math.Cos(v)) * Math.Sin(u), minor * Math.Sin(v));
                    yield return FitTestData.Jitter(frame * local, rnd);
                }
        }

        [Fact]
        public void TorusFromPointsIsFittedThroughPrizMetrik()
        {
            var frame = FitTestData.TiltedFrame();
            var con = Build(new TorusBehavior(), OnTorus(frame, 20, 5));

            var torus = ((TorusToy)con.GetActual()).TorusGeom;
            Assert.Null(con.InvalidComputationReason);
            Assert.Equal(ConstructionMethod.FitToPoints, con.Behavior.LastConstructionMethod);
            Assert.Equal(20, torus.MajorRadius, 0.01);
            Assert.Equal(5, torus.MinorRadius, 0.01);
            Assert.True(torus.GetOrigin().Distance(frame.GetTranslation()) < 0.01);
        }

        [Fact]
        public void ConeFromPointsAloneIsFittedThroughPrizMetrik()
        {
            // No nominal cone on the default settings: the provider seeds the fit from the points.
            var frame = FitTestData.TiltedFrame();
            var rnd = new Random(4);
            // The 20° half angle gives the 40° included angle the test checks.
            double tan20 = Math.Tan(20 * Math.PI / 180);
            var con = Build(new ConeBehavior(), Enumerable.Range(0, 60).Select(i =>
            {
                // i / 12 is integer division, so the 60 points form 5 rings of 12 at z = 5, 7.5,
                // 10, 12.5 and 15. The angle a repeats on every ring.
                double a = i * 2 * Math.PI / 12, z = 5 + i / 12 * 2.5;
                // The radius z·tan20 grows linearly from zero at local z = 0, so the apex sits at
                // the frame's origin, which is the origin the test checks.
                return FitTestData.Jitter(frame * new NVector3(z * tan20 * Math.Cos(a), z * tan20 * Math.Sin(a), z), rnd);
            }));

            var cone = ((ConeToy)con.GetActual()).ConeGeom;
            Assert.Null(con.InvalidComputationReason);
            Assert.Equal(40, cone.IncludedAngle, 0.05);
            Assert.Equal(1, cone.GetAxis().Dot(frame.GetZAxis()), 1e-4);
            Assert.True(cone.GetOrigin().Distance(frame.GetTranslation()) < 0.01);
        }

        [Fact]
        public void SphereFromPointsReachesItsFitAndStopsAtTheLicenceCheck()
        {
            var con = Build(new SphereBehavior(), FitTestData.OnSphere(new NVector3(1, 2, 3), 8, 40).Select(f => f.pt));

            // The fit path is taken (no invalid-method throw); its solver refuses the licence key.
            Assert.Equal(ConstructionMethod.FitToPoints, con.Behavior.LastConstructionMethod);
            // The fit path is reached, and the failure shows up as this reason rather than as a
            // throw.
            Assert.Equal(Strings.GeometryFitFailed, con.InvalidComputationReason);
            Assert.False(((PhysicalToy)con.GetActual()).Valid);
        }

        [Fact]
        public void AveragePointIsTheMeanOfItsInputs()
        {
            // The average-point button's behaviour.
            var con = Build(new PointBehavior { DesiredConstructionMethod = ConstructionMethod.FitToPoints },
                new[] { new NVector3(0, 0, 0), new NVector3(4, 0, 2), new NVector3(2, 6, 1) });

            var point = (PointToy)con.GetActual();
            Assert.True(point.Valid);
            // (0+4+2, 0+0+6, 0+2+1) / 3 = (2, 2, 1).
            Assert.Equal(new NVector3(2, 2, 1), point.Point);
        }

        [Fact]
        public void PointExtractedFromCloudTakesThePanelsCylindricZone()
        {
            // As ExtractGeometryFromCloudCommand makes it, with the zone the point panel sets: two cloud points
            // on the normal, beyond the 0.1 sphere but inside the 0.2 long cylinder.
            var bld = new MetrologyBuilding();
            var cloud = (Cloud)bld.AddCloud(bld.DataNode, "Cloud1", CloudType.Imported).GetToy();
            // The two points lie 0.12 and 0.18 along the filter point's normal. Their mean of 3.15
            // is the value the test expects.
            cloud.AddDataInWorld(new CloudData(new[] { new NVector3(1, 2, 3.12), new NVector3(1, 2, 3.18) }));
            var behavior = new PointBehavior { DesiredConstructionMethod = ConstructionMethod.ExtractFromCloud };
            var con = FitTestData.AddConstruction(bld, behavior);
            var settings = (PointCloudExtractionSettings)behavior.TypedSettings.CloudExtractionSettings;
            settings.Automatic = false;
            settings.ExtractionMode = PointCloudExtractionSettings.ExtractionMethods.Cylindrical;
            con.SetFilterGeometry(new PointToy { Point = new NVector3(1, 2, 3), Normal = new NVector3(0, 0, 1) });
            con.GetInputBucketOrAdd().AddChild(new Cubby(cloud, PrescribedChild.Cloud));
            bld.ComputeEngine.DemandSweep();

            Assert.Null(con.InvalidComputationReason);
            Assert.True(((PointToy)con.GetActual()).Point.Distance(new NVector3(1, 2, 3.15)) < 1e-9);
        }

        [Fact]
        public void PlaneFromACylinderAxisLeavesTheCylinderAsItWas()
        {
            var bld = new MetrologyBuilding();
            var frame = FitTestData.TiltedFrame();
            var cylinder = new CylinderToy { CylinderGeom = new GARSALIA.Geometry.Cylinder { Frame = new NTransform(frame), Radius = 5 } };
            var cylinderCubby = bld.AddToy("Cylinder1", cylinder);
            var behavior = new PlaneBehavior { DesiredConstructionMethod = ConstructionMethod.FromObjectAxis };
            // Selects the cylinder frame's X axis as the plane's axis.
            behavior.PlaneBehaviorSettings.FromObjectAxis = NVector3.Component.X;
            var con = FitTestData.AddConstruction(bld, behavior);
            FitTestData.Copy(bld, [cylinderCubby], con.GetInputBucket());
            bld.ComputeEngine.DemandSweep();

            Assert.Equal(1, ((PlaneToy)con.GetActual()).BoundedPlaneGeom.GetAxis().Dot(frame.GetXAxis()), 1e-9);
            // The input cylinder's axis must still be the frame's Z, so building the plane leaves
            // the source toy's geometry unchanged.
            Assert.True(cylinder.CylinderGeom.GetAxis().Distance(frame.GetZAxis()) < 1e-12);
        }
    }
}
