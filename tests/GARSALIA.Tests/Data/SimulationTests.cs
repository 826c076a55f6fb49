using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Tests.Fitting;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// Simulated measurements on a feature's nominal, as SimulateMeasurementsCommand asks a construction for
    /// them (the nominal toy's geometry makes the points and their probing directions).
    /// </summary>
    public class SimulationTests
    {
        const double Spacing = 2, Noise = 0.01;

        /// <summary>A construction given the nominal toy (as SetNominalCommand does), then its nominal as the command finds it.</summary>
        static PhysicalToy Nominal(ConstructionBehavior behavior, PhysicalToy nominal)
        {
            var con = FitTestData.AddConstruction(new MetrologyBuilding(), behavior);
            con.SetNominal(nominal);
            return con.GetNominalOrComputedNominal();
        }

        /// <summary>Every point lies off the feature by the probe offset (within the noise), probed from outside.</summary>
        static void AssertOnFeature(PhysicalToy nominal, GeometryBase geom, double planarOffset, double radialOffset, double expectedOffset)
        {
            var (pts, dirs) = nominal.SimulateMeasurements(Spacing, Noise, planarOffset, radialOffset);

            Assert.NotNull(pts);
            Assert.True(pts.Count > 10);
            Assert.Equal(pts.Count, dirs.Count);
            for (int i = 0; i < pts.Count; i++)
            {
                var pn = geom.ProjectPointBounded(pts[i]);
                Assert.NotNull(pn);
                NVector3 off = pts[i] - pn.point;
                Assert.InRange(off.Length(), expectedOffset - Noise, expectedOffset + Noise);
                Assert.True(dirs[i].Dot(off) < 0);
            }
        }

        [Fact]
        public void SimulatedPointsLieOnAPlaneAndACylinderAtTheProbeOffset()
        {
            NTransform frame = FitTestData.TiltedFrame();

            var plane = new PlaneToy();
            plane.BoundedPlaneGeom.Frame = new NTransform(frame);
            plane.BoundedPlaneGeom.SetBoundingPoints(10, 6);
            AssertOnFeature(Nominal(new PlaneBehavior(), plane), plane.BoundedPlaneGeom, 0.5, 0.75, 0.5);

            // A cylinder compensates radially: the radial offset applies where no planar one is given.
            var cylinder = new CylinderToy();
            cylinder.CylinderGeom.Frame = new NTransform(frame);
            cylinder.CylinderGeom.Radius = 5;
            cylinder.CylinderGeom.Length = 12;
            AssertOnFeature(Nominal(new CylinderBehavior(), cylinder), cylinder.CylinderGeom, 0, 0.75, 0.75);
        }
    }
}
