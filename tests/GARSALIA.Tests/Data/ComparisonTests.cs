/*
 * Tests comparisons of measured points against a nominal plane, and one against a flat mesh. The
 * Compare helper builds every plane case the same way: it creates a comparison toy and sets its
 * surface offset, then copies a plane into the reference bucket and points into the input bucket.
 * One compute sweep follows, and the tests read the results back. Later changes to output or frame
 * go through UpdateOutput and then another sweep. The mesh test swaps the shared meshing provider
 * for a proxy and restores it afterwards.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Geometry;
using GARSALIA.Meshing;
using System.Reflection;
using GARSALIA.Tests.Fitting;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// A comparison of measured points to a nominal plane, made and filled as AddComparisonCommand and the
    /// reference and actual input steps do (each step copies the picked toys into the comparison's bucket).
    /// </summary>
    public class ComparisonTests
    {
        /// <summary>
        /// The plane lies at z = 0, so each point's deviation is its z value: 0.5, −0.25 and 1. The
        /// expected numbers below are read straight off these.
        /// </summary>
        static readonly NVector3[] Measured = { new(1, 2, 0.5), new(3, -1, -0.25), new(0, 0, 1) };

        /// <summary>
        /// Everything is in place before the single DemandSweep, so the returned comparison already
        /// holds computed results. A null measured falls back to Measured, and the points are named
        /// P0, P1 and so on.
        /// </summary>
        static (MetrologyBuilding bld, ComparisonToy comp) Compare(double surfaceOffset = 0, NVector3[] measured = null)
        {
            var bld = new MetrologyBuilding();
            var comp = (ComparisonToy)bld.AddComparisonToy(bld.DataNode, "Comparison1").GetToy();
            comp.Settings.SurfaceOffset = surfaceOffset;
            var plane = new PlaneToy();
            // With coefficients (0, 0, 1), the tests treat this as the plane z = 0 with normal +Z.
            plane.BoundedPlaneGeom.SetFromCoefficients(new NVector3(0, 0, 1));
            var planeCubby = bld.AddToy("Plane1", plane);
            var points = (measured ?? Measured).Select((p, i) => bld.AddPoint($"P{i}", p)).ToList();
            FitTestData.Copy(bld, new[] { planeCubby }, comp.GetReferenceBucket());
            FitTestData.Copy(bld, points, comp.GetInputBucket());
            bld.ComputeEngine.DemandSweep();
            return (bld, comp);
        }

        [Fact]
        public void PointsComparedToANominalPlaneGiveTheirSignedDeviationsLessTheSurfaceOffset()
        {
            var (_, comp) = Compare(surfaceOffset: 0.1);

            // Each value is z less the 0.1 offset: 0.5 − 0.1 = 0.4, −0.25 − 0.1 = −0.35 and 1 −
            // 0.1 = 0.9. Rounding to 9 places removes floating-point noise.
            double[] expected = { 0.4, -0.35, 0.9 };
            Assert.Null(comp.InvalidComputationReason);
            Assert.Equal(expected, comp.GetErrorSet().ErrorList.Select(e => Math.Round(e.Value, 9)));
            Assert.Equal(3, comp.Statistics.Count);
            Assert.Equal(0.9, comp.Statistics.MaxAbsMagnitude.Value, 9);
            // High and low points and each vector, read as ComparisonToyReport reads them; each vector runs from
            // the plane to the probed surface point, as long as its deviation.
            Assert.Equal(Measured[2], ((PointToy)comp.GetOutputPointFeature(PrescribedChild.ComparisonBucketPointFeatureHighChild).GetActualPhysicalToy()).Point);
            // Measured[1] has −0.35, the lowest signed deviation. Measured[2] has 0.9, which is
            // both the highest and the largest magnitude.
            Assert.Equal(Measured[1], ((PointToy)comp.GetOutputPointFeature(PrescribedChild.ComparisonBucketPointFeatureLowChild).GetActualPhysicalToy()).Point);
            var vectors = comp.GetVectorGroup(PrescribedChild.ComparisonBucketVectorGroupChild).Vectors.ToList();
            Assert.Equal(expected, vectors.Select(v => Math.Round(v.GetSignedMagnitude(), 9)));
            // Origins at z = 0 show that each vector starts on the plane, not at the measured
            // point.
            Assert.All(vectors, v => Assert.Equal(0, v.Origin.z, 9));
        }

        [Fact]
        public void DeviationsFarFromTheNominalWithASmallSpreadKeepTheirStandardDeviation()
        {
            // Points 10 m above the plane, 0.1 um apart.
            double[] spread = { 0, 1e-4, -1e-4, 2e-4, -2e-4 };
            // The squares of values near 10000 are near 1e8, where the spacing between doubles is
            // about 1.5e-8, the same size as the squared spreads. The expected spread therefore
            // survives only if values are taken relative to their mean before squaring.
            var (_, comp) = Compare(measured: spread.Select((d, i) => new NVector3(i, 0, 10000 + d)).ToArray());

            var stats = comp.GetVectorGroup(PrescribedChild.ComparisonBucketVectorGroupChild).ComputeRegionalValueStatistics();
            Assert.Equal(5, stats.Count);
            Assert.Equal(10000, stats.Avg, 9);
            // The sample standard deviation is sqrt((0 + 1e-8 + 1e-8 + 4e-8 + 4e-8) / (5 − 1)) =
            // sqrt(1e-7 / 4), about 1.58e-4.
            Assert.Equal(Math.Sqrt(1e-7 / 4), stats.StdDev, 9);
        }

        [Fact]
        public void ProjectionModeSetByTheUserPlacesTheErrorCloud()
        {
            // Compare() leaves the offset at 0, so each error equals the point's z.
            var (bld, comp) = Compare();
            // As SetComparisonDesiredOutputModeCommand does, then SetComparisonDesiredProjectionModeCommand.
            comp.Settings.DesiredOutput = ComparisonSettings.OutputMode.Cloud;
            comp.Settings.DesiredOutputSetByUser = true;
            comp.UpdateOutput(bld);
            bld.ComputeEngine.DemandSweep();
            var onPlane = comp.GetColoredCloud().GetPointsInWorldFrameStartingFromIndex(0);
            // In the default mode the cloud lies on the plane: each point keeps its x and y and
            // gets z = 0. Both sides are rounded to 6 places.
            Assert.Equal(Measured.Select(p => new NVector3(p.x, p.y, 0)), onPlane.Select(p => new NVector3(Math.Round(p.x, 6), Math.Round(p.y, 6), Math.Round(p.z, 6))));

            comp.Settings.DesiredProjectionMode = ComparisonSettings.ProjectionMode.ProjectToActuals;
            comp.UpdateOutput(bld);
            bld.ComputeEngine.DemandSweep();
            var atActuals = comp.GetColoredCloud().GetPointsInWorldFrameStartingFromIndex(0);
            // ProjectToActuals moves the cloud back to the measured points, but the error values
            // stay the z values. The mode changes where the colours sit, not the deviations.
            Assert.Equal(Measured, atActuals.Select(p => new NVector3(Math.Round(p.x, 6), Math.Round(p.y, 6), Math.Round(p.z, 6))));
            Assert.Equal(Measured.Select(p => p.z), comp.GetErrorSet().ErrorList.Select(e => Math.Round(e.Value, 9)));
        }

        [Fact]
        public void VectorsWithAnAxisOffInAShiftedFrameStayAtTheirPoints()
        {
            var (bld, comp) = Compare();
            // X is switched off and the frame is moved 5 along X, yet each vector end must keep
            // its point's own x and y. Since the plane normal is along Z, no deviation has an X
            // part.
            comp.Settings.UseX = false;
            comp.SetFrameOfReference((FrameToy)bld.AddFrame("Frame1", new NTransform(new NVector3(5, 0, 0))).GetToy());
            comp.UpdateOutput(bld);
            bld.ComputeEngine.DemandSweep();

            var ends = comp.GetVectorGroup(PrescribedChild.ComparisonBucketVectorGroupChild).Vectors.Select(v => v.GetEndPoint());
            Assert.Equal(Measured.Select(p => (p.x, p.y)), ends.Select(e => (Math.Round(e.x, 9), Math.Round(e.y, 9))));
        }

        [Fact]
        public void ATaskUsedAsATargetGivesOneProjectionPerInputPoint()
        {
            var plane = new PlaneToy();
            plane.BoundedPlaneGeom.SetFromCoefficients(new NVector3(0, 0, 1));
            // The middle point lies beyond the rejection tolerance.
            IProjectionTarget task = new ProjectionTask([plane], new ProjectionSettings(0, 1));

            // Three inputs give three results in input order. The rejected middle point leaves
            // null in its slot, so indices still line up. The last point drops onto the plane at
            // (2, 0, 0).
            var projected = task.ProjectPoints([new(0, 0, 0.5), new(1, 0, 5), new(2, 0, 0.2)]);

            Assert.Equal(3, projected.Count);
            Assert.Null(projected[1]);
            Assert.Equal(new NVector3(2, 0, 0), projected[2].point);
        }
    }

    /// <summary>
    /// DisableParallelization keeps this collection from running alongside any other test
    /// collection. The name ties it to the Collection attribute below.
    /// </summary>
    [CollectionDefinition(nameof(ComparisonToMeshTests), DisableParallelization = true)]
    public class ComparisonToMeshCollection
    {
    }

    /// <summary>
    /// A comparison coloured onto a mesh reference. The meshing provider is swapped in the shared hub, so these run alone.
    /// </summary>
    [Collection(nameof(ComparisonToMeshTests))]
    public class ComparisonToMeshTests
    {
        /// <summary>Projects onto the mesh's plane z = 0; the colouring is cancelled, as the kernel does when the sweep is.</summary>
        public class CancelledWhileColouring : DispatchProxy
        {
            /// <summary>
            /// Projects each point straight down to z = 0 with normal +Z, which is exact for the
            /// flat square used below.
            /// </summary>
            class FlatMesh : IProjectableMesh
            {
                public bool PrepareMesh() => true;
                public PointAndNormal[] MeshProjectPoints(IList<NVector3> points, CancellationToken cancelToken) =>
                    points.Select(p => new PointAndNormal(new NVector3(p.x, p.y, 0), new NVector3(0, 0, 1))).ToArray();
                public void Dispose() { }
            }

            /// <summary>
            /// The proxy answers by method name alone: a FlatMesh for CreateProjectableMesh, a
            /// cancellation from ComparePointsAndMeshMakeColorMesh, and null for any other member.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
            {
                nameof(IMeshingOperations.CreateProjectableMesh) => new FlatMesh(),
                nameof(IMeshingOperations.ComparePointsAndMeshMakeColorMesh) => throw new OperationCanceledException(),
                _ => null,
            };
        }

        [Fact]
        public void AColouringCancelledLeavesTheErrorMeshFreeToWrite()
        {
            var bld = new MetrologyBuilding();
            var comp = (ComparisonToy)bld.AddComparisonToy(bld.DataNode, "Comparison1").GetToy();
            comp.Settings.DesiredOutput = ComparisonSettings.OutputMode.Mesh;
            comp.Settings.DesiredOutputSetByUser = true;
            // Four corners of a 5 by 5 square in z = 0. The last array holds 3, 0, 1, 2 and 3, 0,
            // 2, 3: two three-vertex faces meeting along the diagonal from corner 0 to corner 2.
            var square = NMesh.NewMeshFromData([new(0, 0, 0), new(5, 0, 0), new(5, 5, 0), new(0, 5, 0)], [], [], [3, 0, 1, 2, 3, 0, 2, 3]);
            var meshCubby = bld.AddToy("Mesh1", new MeshToy(square));
            var points = new[] { new NVector3(1, 2, 0.5), new NVector3(3, 1, 0.25) }.Select((p, i) => bld.AddPoint($"P{i}", p)).ToList();
            FitTestData.Copy(bld, new[] { meshCubby }, comp.GetReferenceBucket());
            FitTestData.Copy(bld, points, comp.GetInputBucket());

            // The previous provider is kept so the finally block can restore it whatever the sweep
            // throws. Other tests then find the hub as it was.
            var before = ProviderStubHub.MeshingOperations;
            ProviderStubHub.MeshingOperations = DispatchProxy.Create<IMeshingOperations, CancelledWhileColouring>();
            try
            {
                // The cancellation may surface from the sweep. Catching it lets the test go on to
                // check the mesh's lock.
                try { bld.ComputeEngine.DemandSweep(); } catch (OperationCanceledException) { }
            }
            finally
            {
                ProviderStubHub.MeshingOperations = before;
            }

            var mesh = comp.GetColoredMesh();
            Assert.NotNull(mesh);
            // The write lock is taken and released on a pool thread. If the cancelled colouring
            // left a lock held, Wait returns false after 10 seconds instead of hanging the test
            // thread.
            Assert.True(Task.Run(() => { mesh.EnterWriteLock(); mesh.ExitWriteLock(); }).Wait(TimeSpan.FromSeconds(10)));
        }
    }
}
