using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

/// <summary>
/// Adds nothing beyond the base TableReport.
/// </summary>
public class MeshToyReport : TableReport
{
    public MeshToyReport() { }
}
