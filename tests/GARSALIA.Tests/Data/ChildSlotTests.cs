using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Tests.Fitting;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// Toys the commands add under a drawing and to the play list, and what the building
    /// derives from where they stand.
    /// </summary>
    public class ChildSlotTests
    {
        [Fact]
        public void AReportItemPutOnADrawingRefreshesThatDrawing()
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

            // A change to the item refreshes the drawing that holds it (the drawing view rebuilds on that).
            Assert.Same(drawing, table.ToUpdateAfterBatch());
            Assert.Same(table, Assert.Single(drawing.GetDrawingItems()));
        }

        [Fact]
        public void ThePlayListRunsItsStepsInTheirOrderAndNotTheirInputs()
        {
            // AddPlayToyCommand adds each step to the active play list; a run takes GetPlayToys() in order.
            var bld = new MetrologyBuilding();
            var frozen = (PlayFrozenStateWithInputBucket)bld.AddToy(bld.ActivePlayList, "Frozen State", new PlayFrozenStateWithInputBucket()).GetToy();
            var auto = (PlayAutoMeasureToys)bld.AddToy(bld.ActivePlayList, "Auto Measure", new PlayAutoMeasureToys()).GetToy();
            // A step held as the input of another step is not run on its own.
            bld.AddToy(frozen.GetData(), "Nested", new PlayFrozenStateWithInputBucket());

            Assert.Equal(new PlayToy[] { frozen, auto }, bld.ActivePlayList.GetPlayToys());
        }
    }
}
