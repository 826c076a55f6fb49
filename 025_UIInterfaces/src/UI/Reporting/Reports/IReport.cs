/*
 * A report that generates its items when asked.
 */
namespace UI.Reporting.Reports;

public interface IReport
{
    void GenerateReportItems();
}
