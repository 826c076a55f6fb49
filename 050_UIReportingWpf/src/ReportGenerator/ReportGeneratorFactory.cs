/*
 * Exported as a shared MEF part, it picks the generator by report format: Excel gets an
 * ExcelReportGenerator that is passed the negation of ExcelSingleSheet, and every other format
 * gets a WpfReportGenerator.
 */
using System.Composition;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Reporting.Reports;

namespace UI.Reporting.Wpf.ReportGenerator
{
    [Export(typeof(IReportGeneratorFactory))]
    [Shared]
    public class ReportGeneratorFactory : IReportGeneratorFactory
    {
        public IReportGenerator GetGenerator(IReportToyViewModel reportToyVm)
        {
            if (reportToyVm.ReportFormat == ReportFormats.Excel)
                return new ExcelReportGenerator(reportToyVm.Facade, !reportToyVm.ExcelSingleSheet);
            return new WpfReportGenerator(reportToyVm.Facade);
        }
    }
}
