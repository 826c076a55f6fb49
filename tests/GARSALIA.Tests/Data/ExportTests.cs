/*
 * Builds metrology buildings holding scanned clouds or plain points and checks what
 * ExportedPointsInfo.GetPointsAndDirectionsForExport gathers from the chosen toys: the point,
 * direction and intensity columns across several clouds, merged clouds, point groups and deleted
 * points. One further test checks that the converter gives coordinates in the working frame and in
 * display units. Every cloud test fills a scan pass with ScanChunks from an instrument made by
 * FitTestData, calls FinishReceiving, and runs a sweep before exporting.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Tests.Fitting;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// The points export: the columns gathered from the chosen toys, and the converter that gives
    /// points and directions in the working frame and display units.
    /// </summary>
    public class ExportTests
    {
        [Fact]
        public void PointsAndDirectionsShowInTheWorkingFrameAndDisplayUnits()
        {
            // The working frame stands at (1, 2, 3) inches turned 90 degrees about Z, and lengths
            // show in millimetres: one inch along the frame's X shows as (25.4, 0, 0).
            var bld = new MetrologyBuilding();
            var frame = new NTransform(0, 0, 90);
            frame.SetTranslation(1, 2, 3);
            var working = new FrameToy();
            working.SetFrame(frame);
            bld.Converter.WorkingFrameToy = working;
            bld.Converter.DisplayFormatter.LengthUnits = UnitOfLength.UnitType.Millimeters;

            // frame * v takes frame coordinates out to building coordinates, so the converter must
            // undo both the turn and the shift before it scales inches to millimetres.
            var point = bld.Converter.ToDisplayCoordinate(frame * new NVector3(1, 0, 0)).Value;
            // MultiplyRot applies only the rotation, since a direction takes no translation. The
            // expected result keeps unit length, so the change of length units leaves directions
            // alone.
            var direction = bld.Converter.ToDisplayUnitVector(frame.MultiplyRot(new NVector3(0, 1, 0))).Value;

            Assert.True((point - new NVector3(25.4, 0, 0)).Length() < 1e-9);
            Assert.True((direction - new NVector3(0, 1, 0)).Length() < 1e-9);
        }

        /// <summary>
        /// Two scanned clouds, as a scanning instrument fills them: one pass each, three points,
        /// with directions and intensities where given.
        /// </summary>
        static ExportedPointsInfo ExportTwoScans(bool dirs1, List<byte> intensities1, bool dirs2, List<byte> intensities2)
        {
            // Each call makes a fresh building with its own instrument, so the two clouds share
            // nothing with other tests.
            var bld = new MetrologyBuilding();
            var inst = FitTestData.AddInstrument(bld);
            Toy Scan(double y, bool dirs, List<byte> intensities)
            {
                // Adds the cloud under the data node, named "Scan" plus y.
                var cloud = (CloudWithInputs)bld.AddCloudWithInputs(bld.DataNode.GetToy(), "Scan" + y, 0, false, true).GetToy();
                var pass = (ScanPassToy)bld.AddScanPass(cloud, Strings.Pass_Noun + "1", inst, 0, 0).GetToy();
                // Three points on the line at height y, the last lifted 0.1 in Z; two clouds
                // therefore give 3 + 3 = 6 rows.
                var points = new List<NVector3> { new(0, y, 0), new(1, y, 0), new(2, y, 0.1) };
                // When directions are asked for, every point points along +Z; the intensity list
                // is passed as it comes, null included.
                pass.AddChunk(new ScanChunk(points, dirs ? points.Select(_ => new NVector3f(0, 0, 1)).ToList() : null, intensities));
                pass.FinishReceiving();
                return cloud;
            }
            var clouds = new List<Toy> { Scan(0, dirs1, intensities1), Scan(1, dirs2, intensities2) };
            // The sweep runs after both passes finish and before the export gathers anything.
            bld.ComputeEngine.DemandSweep();
            return ExportedPointsInfo.GetPointsAndDirectionsForExport(clouds);
        }

        [Fact]
        public void AColumnOnlyTheFirstCloudHasIsNotExported()
        {
            // Three intensities, one for each point of the first cloud; the second cloud has none.
            var data = ExportTwoScans(true, [10, 20, 30], true, null);

            Assert.Equal(6, data.CldPts.Count);
            Assert.Equal(6, data.CldDirs.Count);
            // Intensities come back null because one cloud lacks them, while all 6 points and
            // directions are still exported.
            Assert.Null(data.Intensities);
        }

        [Fact]
        public void DirectionsOnlyTheSecondCloudHasAreNotExported()
        {
            // The first cloud's rows would otherwise take the second cloud's directions.
            var data = ExportTwoScans(false, null, true, null);

            Assert.Equal(6, data.CldPts.Count);
            Assert.Null(data.CldDirs);
        }

        [Fact]
        public void AChunkWithoutTheIntensitiesOfTheChunkBeforeItIsStillExported()
        {
            var bld = new MetrologyBuilding();
            var inst = FitTestData.AddInstrument(bld);
            var cloud = (CloudWithInputs)bld.AddCloudWithInputs(bld.DataNode.GetToy(), "Scan1", 0, false, true).GetToy();
            var pass = (ScanPassToy)bld.AddScanPass(cloud, Strings.Pass_Noun + "1", inst, 0, 0).GetToy();
            // The first chunk carries intensities for both of its points and the second chunk
            // carries none.
            pass.AddChunk(new ScanChunk([new(0, 0, 0), new(1, 0, 0)], null, [10, 20]));
            pass.AddChunk(new ScanChunk([new(2, 0, 0), new(3, 0, 0)], null));
            pass.FinishReceiving();
            bld.ComputeEngine.DemandSweep();

            // All 2 + 2 = 4 points are exported: the missing intensities do not cut the rows
            // short.
            Assert.Equal(4, ExportedPointsInfo.GetPointsAndDirectionsForExport([cloud]).CldPts.Count);
        }

        [Fact]
        public void AMergedCloudExportsThePointsScannedIntoItsCloudsAfterTheMerge()
        {
            // As CombineCloudsCommand merges two scanned clouds: a new cloud, the clouds moved into its input, a sweep.
            var bld = new MetrologyBuilding();
            var inst = FitTestData.AddInstrument(bld);
            void Scan(CloudWithInputs cloud, double y)
            {
                var pass = (ScanPassToy)bld.AddScanPass(cloud, Strings.Pass_Noun + "1", inst, 0, 0).GetToy();
                pass.AddChunk(new ScanChunk([new(0, y, 0), new(1, y, 0), new(2, y, 0.1)], null));
                pass.FinishReceiving();
            }
            var clouds = new List<CloudWithInputs>();
            // Makes two scanned clouds, Scan0 and Scan1, three points each.
            for (int y = 0; y < 2; y++)
            {
                clouds.Add((CloudWithInputs)bld.AddCloudWithInputs(bld.DataNode.GetToy(), "Scan" + y, 0, false, true).GetToy());
                Scan(clouds[y], y);
            }
            bld.ComputeEngine.DemandSweep();
            var merged = (CloudWithInputs)bld.AddCloudWithInputs(bld.DataNode.GetToy(), "Merged1", 0, false, true).GetToy();
            // Moves both clouds' owning cubbies into the merged cloud's input bucket.
            new MoveCubbiesTracker(bld, clouds.Select(c => c.GetFirstHolderOfMe()).ToList(), merged.GetInputBucket()).MoveCubbies();
            bld.ComputeEngine.DemandSweep();

            // A further pass scanned into the first cloud grows it.
            Scan(clouds[0], 2);
            // Marking the grown cloud dirty lets the merged cloud pick up the new pass in the next
            // sweep.
            bld.ComputeEngine.MarkDirty(clouds[0]);
            bld.ComputeEngine.DemandSweep();

            // 3 + 3 points from the first scans plus 3 from the later pass gives 9.
            Assert.Equal(9, ExportedPointsInfo.GetPointsAndDirectionsForExport([merged]).CldPts.Count);
        }

        [Fact]
        public void APointChosenWithItsGroupIsExportedOnce()
        {
            var bld = new MetrologyBuilding();
            var group = bld.AddPointGroup("G1").GetToy();
            var point = bld.AddPoint(group, "P1", new NVector3(1, 2, 3)).GetToy();

            // PtDict holds a single entry although the point is reached both directly and through
            // its group.
            Assert.Single(ExportedPointsInfo.GetPointsAndDirectionsForExport([group, point]).PtDict);
        }

        [Fact]
        public void AScannedCloudWithAllItsPointsDeletedExportsNoPoints()
        {
            var bld = new MetrologyBuilding();
            var inst = FitTestData.AddInstrument(bld);
            var cloud = (CloudWithInputs)bld.AddCloudWithInputs(bld.DataNode.GetToy(), "Scan1", 0, false, true).GetToy();
            var pass = (ScanPassToy)bld.AddScanPass(cloud, Strings.Pass_Noun + "1", inst, 0, 0).GetToy();
            pass.AddChunk(new ScanChunk([new(0, 0, 0), new(1, 0, 0)], [new(0, 0, 1), new(0, 0, 1)], null));
            pass.FinishReceiving();
            bld.ComputeEngine.DemandSweep();
            // Deletes both of the cloud's points by index.
            cloud.DeleteIndices(new List<int> { 0, 1 });

            // With no points left, CldPts comes back null rather than as an empty list.
            Assert.Null(ExportedPointsInfo.GetPointsAndDirectionsForExport([cloud]).CldPts);
        }
    }
}
