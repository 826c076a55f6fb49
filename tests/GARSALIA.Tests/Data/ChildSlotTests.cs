using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Tests.Fitting;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// Child slots made under one name and asked for under another (issue 24), as the commands make the toys:
    /// report items, watch and criteria windows, play steps, cross-section cuts, dimensions and constructions.
    /// </summary>
    public class ChildSlotTests
    {
        [Fact]
        public void AReportItemPutOnADrawingHasItsOptions()
        {
            // DrawingItemFactory: a report item for the object, made with its required children, in a table.
            var bld = new MetrologyBuilding();
            var point = (PointToy)bld.AddToy("P1", new PointToy { Point = new NVector3(1, 2, 3) }).GetToy();
            var drawing = (DrawingToy)bld.AddDrawing("Drawing", new DrawingToy()).GetToy();
            var reportItem = new ReportItemToy { Name = "P1-Report Item1" };
            reportItem.MakeRequiredChildren();
            reportItem.SetItemToReport(point);
            var table = new DrawingTable();
            table.SetItemsToy(reportItem);
            bld.AddDrawingItemToDrawing(drawing, "P1-Table1", table);

            Assert.Same(point, reportItem.GetItemToReport());
            Assert.Equal(Strings.Options, reportItem.GetReportOptions().Name);
        }

        [Fact]
        public void WatchAndCriteriaWindowsShowTheInstrumentTheyWereGiven()
        {
            // AddWatchWindowToyCommand and AddCriteriaWindowToyCommand; their shared view model reads the
            // instrument back as PrescribedChild.ChildInstrument (WindowWithInstrumentBaseViewModel).
            var bld = new MetrologyBuilding();
            var inst = FitTestData.AddInstrument(bld);
            var point = (PointToy)bld.AddToy("P1", new PointToy { Point = new NVector3(1, 2, 3) }).GetToy();

            var watch = new WatchWindowToy();
            bld.AddWatchWindowToy("Watch Window", watch);
            watch.GetReferenceBucket().AddChild(new Cubby(point));
            watch.SetInstrument(inst);

            var criteria = new CriteriaWindowToy();
            bld.AddCriteriaWindowToy("Criteria Window", criteria);
            criteria.SetInstrument(inst);

            Assert.Equal(Strings.Reference, watch.GetReferenceBucket().Name);
            Assert.Same(point, Assert.Single(watch.GetReferenceBucket().GetDirectChildToys()));
            Assert.Same(inst, watch.GetPrescribedChildsToy(PrescribedChild.ChildInstrument));
            Assert.Same(inst, criteria.GetPrescribedChildsToy(PrescribedChild.ChildInstrument));
        }

        [Fact]
        public void ABucketStepTakesItsInputsInItsData()
        {
            // AddInputsToNewPlayToyInputBucketCommand: AddPlayToyCommand adds the step, then the inputs are copied
            // under GetData(), the step's input bucket.
            var bld = new MetrologyBuilding();
            var frozen = (PlayFrozenStateWithInputBucket)bld.AddToy(bld.ActivePlayList, "Frozen State", new PlayFrozenStateWithInputBucket()).GetToy();

            var bucket = Assert.IsType<InputBucket>(frozen.GetData());
            Assert.Equal(Strings.Features, bucket.Name);
        }

        public static TheoryData<string> Jobs => new()
        {
            "auto-measure step", "perimeter scan steps", "cross-section cut", "dimension in a frame", "construction diagnostics",
        };

        [Theory]
        [MemberData(nameof(Jobs))]
        public void ToysMakeTheSlotsTheirJobsAskFor(string job)
        {
            var bld = new MetrologyBuilding();
            switch (job)
            {
                case "auto-measure step":
                    var auto = (PlayAutoMeasureToys)bld.AddToy(bld.ActivePlayList, "Auto Measure", new PlayAutoMeasureToys()).GetToy();
                    Assert.Equal(Strings.Automeasure, auto.GetAutoMeasureBucket().Name);
                    break;
                case "perimeter scan steps":
                    // A perimeters step holds scan-instruction sets, each with its instrument and instructions, each
                    // instruction with its perimeters.
                    var perimeters = (PlayMeasurePerimetersToy)bld.AddToy(bld.ActivePlayList, "Measure Perimeters", new PlayMeasurePerimetersToy()).GetToy();
                    var set = new ScanInstructionSetToy([], []);
                    perimeters.GetInstructionsBucket().AddChild(new Cubby(set), true, true);
                    var instruction = new ScanInstructionToy(null, null);
                    set.GetScanInstructionsBucket().AddChild(new Cubby(instruction), true, true);
                    Assert.Null(set.Instrument);
                    Assert.Same(set, Assert.Single(perimeters.ScanInstructions));
                    Assert.Same(instruction, Assert.Single(set.GetScanInstructions()));
                    Assert.Empty(instruction.GetPerimeterToys());
                    break;
                case "cross-section cut":
                    // The building's file upgrade asks a cut for CrossSectionSlice/CrossSectionVectors
                    // (MetrologyBuilding.2.cs): the cut's own slice and vectors.
                    var cut = (CrossSectionCutToy)bld.AddToy("Cut1", new CrossSectionCutToy()).GetToy();
                    Assert.Same(cut.GetCloudSlice(), cut.GetPrescribedChildsToy(PrescribedChild.CrossSectionSlice));
                    Assert.Same(cut.GetVectorGroup(), cut.GetPrescribedChildsToy(PrescribedChild.CrossSectionVectors));
                    Assert.Equal("Cut1 " + Strings.Cloud_Slice, cut.GetCloudSlice().Name);
                    break;
                case "dimension in a frame":
                    var dim = (LinearDimensionFeatureToy)bld.AddLinearDimensionFeature("D1").GetToy();
                    var frame = (FrameToy)bld.AddFrame("F1", new NTransform(new NVector3(1, 2, 3), new NVector3(0, 0, 1), new NVector3(0, 1, 0))).GetToy();
                    dim.SetFrameOfReference(frame);
                    Assert.Same(frame, dim.GetFrameOfReference());
                    break;
                case "construction diagnostics":
                    // GeometryBehavior's extraction clouds and PointBehavior's error vectors, asked of the construction.
                    var plane = (Construction)bld.AddConstruction(bld.DataNode, "Plane1", new PlaneBehavior()).GetToy();
                    Assert.Equal("Plane1 " + Strings.Extraction_Cloud, plane.GetFeatureExtractionCloudOrAdd(PrescribedChild.AcceptedPointsCloud).Name);
                    Assert.Equal("Plane1 " + Strings.RingBand_Cloud, plane.GetFeatureExtractionCloudOrAdd(PrescribedChild.BandedTolCloud).Name);
                    Assert.Equal("Plane1 " + Strings.BestFitPoints_Cloud, plane.GetFeatureExtractionCloudOrAdd(PrescribedChild.ExtremaEvaluationCloud).Name);
                    Assert.Equal("Plane1 " + Strings.Filtered_Cloud, plane.GetFilteredCloudOrAdd().Name);
                    Assert.Equal("Plane1 " + Strings.Fit_Error_Vectors, plane.GetVectorGroupOrAdd(PrescribedChild.ErrorVectorGroup).Name);
                    break;
            }
        }
    }
}
