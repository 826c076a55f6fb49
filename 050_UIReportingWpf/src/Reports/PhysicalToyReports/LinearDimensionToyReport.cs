/*
 * Reports a linear dimension as one Length row, with nominal and actual distances formatted by the
 * display converter.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class LinearDimensionToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not LinearDimensionToy ldt)
        {
            return;
        }

        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats: TableReportProvider.ColumnFormats.NameNominalActual,
            iconPath: ToyVmToReport.IconResource);

        // Null-conditional access passes null to Converter.ToDisplay when Nominal or Actual is
        // missing, so the row is still written.
        string nominalDistance = Converter.ToDisplay(ldt.Nominal?.Length).DisplayValue;
        string actualDistance = Converter.ToDisplay(ldt.Actual?.Length).DisplayValue;
        ReportGenerator.TableReportProvider.AddRow(Strings.Length, nominalDistance, actualDistance);
        FinalizeAndAddTable(true, false);
    }

    public LinearDimensionToyReport() { }
}
