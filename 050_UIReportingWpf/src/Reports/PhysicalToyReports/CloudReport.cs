/*
 * Reports a point cloud as a one-row count table holding its point count; any other toy type
 * produces no table.
 */
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

/// <summary>
/// Reports the number of points.
/// </summary>
public class CloudReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not GARSALIA.Data.Metrology.Physical_Toys.Cloud cloud)
        {
            return;
        }

        // The EmptyCount column format matches the single label-plus-count row added next.
        ReportGenerator.TableReportProvider.SetupNewTable(TableTitle(), TableReportProvider.ColumnFormats.EmptyCount, ToyVmToReport.IconResource);
        AddInt(Strings.Points, cloud.PointCount, 0);
        FinalizeAndAddTable();
    }

    public CloudReport() { }
}
