/*
 * Returns the report generator for a given report view model.
 */
namespace UI.Reporting.Reports;

public interface IReportGeneratorFactory
{
    IReportGenerator GetGenerator(IReportToyViewModel reportToyVm);
}
