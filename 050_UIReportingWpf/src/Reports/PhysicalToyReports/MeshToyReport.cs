/*
 * Reports a mesh as a one-row count table; the count shown under the Points label is the mesh's
 * vertex count.
 */
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

/// <summary>
/// Reports the number of points.
/// </summary>
public class MeshToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not GARSALIA.Data.Metrology.MeshToy mesh)
        {
            return;
        }

        // Toys that are not meshes return earlier, without any table.
        ReportGenerator.TableReportProvider.SetupNewTable(TableTitle(), TableReportProvider.ColumnFormats.EmptyCount, ToyVmToReport.IconResource);
        AddLong(Strings.Points, mesh.GetVertexCount());
        FinalizeAndAddTable();
    }

    public MeshToyReport() { }
}
