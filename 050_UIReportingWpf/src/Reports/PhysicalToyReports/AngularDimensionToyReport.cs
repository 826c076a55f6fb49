/*
 * Reports an angular dimension as a single Angle row showing the nominal and actual span, both
 * converted to display angles.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class AngularDimensionToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not AngularDimensionToy adt)
        {
            return;
        }

        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats: TableReportProvider.ColumnFormats.NameNominalActual,
            iconPath: ToyVmToReport.IconResource);

        // A missing Nominal or Actual passes null to ToDisplayAngle, so that side of the row shows
        // whatever the converter displays for null and the row is still written.
        string nominalAngle = Converter.ToDisplayAngle(adt.Nominal?.SpanDeg).DisplayValue;
        string actualAngle = Converter.ToDisplayAngle(adt.Actual?.SpanDeg).DisplayValue;
        ReportGenerator.TableReportProvider.AddRow(UI.Localization.PropertyStrings.Angle, nominalAngle, actualAngle);

        FinalizeAndAddTable(true, false);
    }

    public AngularDimensionToyReport() { }
}
