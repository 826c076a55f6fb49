/*
 * Reports a point group as one XYZ row per descendant point toy, each labelled with that point's
 * name. With no descendant points, it emits a NoData table instead.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class PointGroupToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not PointGroupToy pgt)
        {
            return;
        }

        var points = pgt.GetDescendentToysOfType<PointToy>();

        // An empty group still gets a titled table, finalized with different flags from the
        // populated one.
        if (points.Count == 0)
        {
            ReportGenerator.TableReportProvider.SetupNewTable(
                TableTitle(),
                colFormats: TableReportProvider.ColumnFormats.NoData,
                iconPath: ToyVmToReport.IconResource);

            FinalizeAndAddTable(true, false);

            return;
        }
        
        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats: TableReportProvider.ColumnFormats.EmptyXYZ,
            iconPath: ToyVmToReport.IconResource);
        
        foreach (PointToy point in points)
        {
            // Rows follow the order returned by GetDescendentToysOfType.
            AddNVector(point.Name, point.Point,false, null);
        }

        FinalizeAndAddTable(true, true);
    }

    public PointGroupToyReport() { }
}
