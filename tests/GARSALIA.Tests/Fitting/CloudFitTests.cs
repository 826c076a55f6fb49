using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Core.Octrees;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;

namespace GARSALIA.Tests.Fitting
{
    /// <summary>Features whose input is a cloud, built as the create buttons build them with a selected cloud.</summary>
    public class CloudFitTests
    {
        public CloudFitTests() => FitTestData.InstallBootstrapperProviders();

        [Fact]
        public void TorusFromCloudIsFittedToTheCloud()
        {
            var frame = FitTestData.TiltedFrame();
            var bld = new MetrologyBuilding();
            var cloudCubby = bld.AddCloud(bld.DataNode, "Cloud1", CloudType.Imported);
            var points = new Torus { Frame = frame, MajorRadius = 20, MinorRadius = 5 }.SimulateMeasurements(1.5).Item1;
            ((Cloud)cloudCubby.GetToy()).AddDataInWorld(new CloudData(points));
            // As CreateConstructionCommand does with a selected cloud: the torus added, the cloud copied into its input, a sweep.
            var con = (Construction)bld.AddConstruction(bld.DataNode, "Torus1", new TorusBehavior()).GetToy();
            FitTestData.Copy(bld, [cloudCubby], con.GetInputBucket());
            bld.ComputeEngine.DemandSweep();

            var torus = ((TorusToy)con.GetActual()).TorusGeom;
            Assert.Null(con.InvalidComputationReason);
            Assert.Equal(ConstructionMethod.FitToCloud, con.Behavior.LastConstructionMethod);
            Assert.Equal(20, torus.MajorRadius, 1e-3);
            Assert.Equal(5, torus.MinorRadius, 1e-3);
        }

        [Fact]
        public void SlotExtractedInACrossSectionViewTakesTheCutPoints()
        {
            // As ExtractGeometryFromCloudCommand makes it in a cross-section view: Automatic off, RadialRandomSearch,
            // the slot as filter geometry, the cloud (points of a cut of a 40 x 10 slot at its plane) in the input.
            var slot = new Slot { Frame = FitTestData.TiltedFrame(), Length = 40, Width = 10 };
            var bld = new MetrologyBuilding();
            var cloud = (Cloud)bld.AddCloud(bld.DataNode, "Cloud1", CloudType.Imported).GetToy();
            cloud.AddDataInWorld(new CloudData(slot.SimulateMeasurements(0.5).Item1));
            var behavior = new SlotBehavior { DesiredConstructionMethod = ConstructionMethod.ExtractFromCloud };
            var con = FitTestData.AddConstruction(bld, behavior);
            var settings = (SlotCloudExtractionSettings)behavior.TypedSettings.CloudExtractionSettings;
            settings.Automatic = false;
            settings.DesiredExtractionMethod = SlotExtraction.SlotExtractionMethod.RadialRandomSearch;
            con.SetFilterGeometry(new SlotToy { SlotGeom = new Slot(slot) });
            con.GetInputBucketOrAdd().AddChild(new Cubby(cloud, PrescribedChild.Cloud));
            bld.ComputeEngine.DemandSweep();

            var extracted = (SlotToy)con.GetActual();
            Assert.True(extracted.Valid, con.InvalidComputationReason);
            Assert.Equal(40, extracted.SlotGeom.Length, 0.1);
            Assert.Equal(10, extracted.SlotGeom.Width, 0.1);
        }

        [Fact]
        public void ADecimatedCloudSubsetKeepsTheBoundaryFlagsOfItsSampledPoints()
        {
            var cloud = new Cloud("Cloud1", CloudType.Imported);
            cloud.AddDataInWorld(new CloudData(Enumerable.Range(0, 10).Select(i => new NVector3(i, 0, 0)), boundaries: [1, 2, 3, 4, 5, 6]));

            // Five of ten points are kept: 0, 2, 4, 6 and 8, of which 2, 4 and 6 are boundary points.
            var subset = Cloud.GetSubsetFromMultipleCloudsInWorld([cloud], 5, false, true);
            Assert.Equal([2.0, 4, 6], subset.BoundaryIndices.Order().Select(i => subset.Points[i].x));
        }

        /// <summary>A multi-scan fit that keeps the first scan and moves the second by a fixed transform.</summary>
        sealed class FixedMultiScanAlignment(NTransform second) : ICADAlignment
        {
            public List<NVector3>[] Scans;
            public CADAlignmentResults DoCloudToMeshAlignment(CancellationToken cancelToken, NMesh referenceMesh, List<NVector3> cloud, List<NVector3f> directions, double offSurface, double surfaceOffset, int repeatCount, bool preciseResults, bool inertialFirst = true) => new();
            public CADAlignmentResults DoMeshToMeshAlignment(CancellationToken cancelToken, NMesh measuredMesh, NMesh referenceMesh, double offSurface, double surfaceOffset, int repeatCount, bool inertialFirst = true) => new();
            public CADAlignmentResults DoCloudToCloudAlignment(CancellationToken cancelToken, List<NVector3> refCloud, List<NVector3> moveCloud, double offSurface, double probeRadius) => new();
            public CADAlignmentResults DoMultiScanAlignment(CancellationToken cancelToken, List<NVector3>[] scans, double offSurface)
            {
                Scans = scans;
                return new CADAlignmentResults { Success = true, MultiTrans = [new NTransform(), second] };
            }
        }

        /// <summary>A cloud scanned from two instruments that stand differently, one pass each over the same points.</summary>
        static CloudWithInputs ScanFromTwoInstruments(List<NVector3> points)
        {
            var bld = new MetrologyBuilding();
            var cloud = (CloudWithInputs)bld.AddCloudWithInputs(bld.DataNode.GetToy(), "Scan1", 0, false, true).GetToy();
            for (int i = 0; i < 2; i++)
            {
                var inst = FitTestData.AddInstrument(bld);
                if (i == 1)
                    inst.InstTrans = new NTransform(90, 0, 0);
                var pass = (ScanPassToy)bld.AddScanPass(cloud, Strings.Pass_Noun + (i + 1), inst, 0, 0).GetToy();
                pass.AddChunk(new ScanChunk(points.ToList(), null));
                pass.FinishReceiving();
            }
            bld.ComputeEngine.DemandSweep();
            return cloud;
        }

        /// <summary>As FitScanPassesCommand fits the passes of a cloud, with the given multi-scan fit.</summary>
        static FitResults FitPasses(CloudWithInputs cloud, ICADAlignment fit)
        {
            var before = ProviderStubHub.CADAlignment;
            ProviderStubHub.CADAlignment = fit;
            try
            {
                return cloud.FitPassesToEachOther(0.05);
            }
            finally
            {
                ProviderStubHub.CADAlignment = before;
            }
        }

        [Fact]
        public void PassesFromTwoInstrumentsInACloudWithoutClippingPlanesAreFitted()
        {
            var cloud = ScanFromTwoInstruments([new(0, 0, 0), new(1, 0, 0), new(0, 1, 0)]);

            Assert.NotNull(FitPasses(cloud, new FixedMultiScanAlignment(new NTransform())));
        }

        [Fact]
        public void PassesFromTwoInstrumentsFittedToEachOtherLandInTheCloudWhereTheFitPutThem()
        {
            var points = new List<NVector3> { new(0, 0, 0), new(1, 0, 0), new(0, 1, 0) };
            var cloud = ScanFromTwoInstruments(points);
            var fit = new FixedMultiScanAlignment(new NTransform(new NVector3(0, 0, 1)));
            Assert.NotNull(FitPasses(cloud, fit));

            // The second scan is moved by the inverse of its fitted transform in the cloud's frame, where it was fitted.
            var second = cloud.GetInputScanPasses().ToList()[1];
            var moved = new NTransform(new NVector3(0, 0, -1));
            for (int j = 0; j < points.Count; j++)
                Assert.True((!cloud.Transform * second.Transform * points[j] - moved * fit.Scans[1][j]).Length() < 1e-9);
        }
    }
}
