using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

/// <summary>
/// Adds nothing beyond the base TableReport.
/// </summary>
public class CloudReport : TableReport
{
    public CloudReport() { }
}
