/*
 * Generates a report from a report view model and returns a string. The file name is optional and
 * defaults to empty.
 */
namespace UI.Reporting.Reports;

public interface IReportGenerator
{
    string GenerateReport(IReportToyViewModel reportToyViewModel, string reportFileName = "");
}
