/*
 * Reports a scale bar as a one-row table of nominal length, measured length and their ratio. When
 * the bar's computation is marked invalid, it gives an empty no-data table instead.
 */
namespace UI.Reporting.Wpf.Reports
{
    using GARSALIA.Data.Metrology;
    using GARSALIA.Core;
    using UI.Localization;
    using UI.Reporting.Wpf.ReportGenerator;

    public class ScaleBarReport : TableReport
    {
        public override void GenerateReportItems()
        {
            if (!(ToyVmToReport.GetToy() is ScaleBarToy scaleBarToy))
            {
                return;
            }

            // Any non-null reason counts as invalid, and the lengths below are then never read.
            if (scaleBarToy.InvalidComputationReason != null)
            {
                ReportGenerator.TableReportProvider.SetupNewTable(TableTitle(), TableReportProvider.ColumnFormats.NoData,
                    ToyVmToReport.IconResource, null, null);
                FinalizeAndAddTable();
                return;
            }


            ReportGenerator.TableReportProvider.SetupNewTable(TableTitle(), TableReportProvider.ColumnFormats.NominalLengthActualLengthScaleFactor,
                ToyVmToReport.IconResource, null, null);


            var nominalLength = Converter.ToDisplay(scaleBarToy.NominalLength).DisplayValue;
            var measuredLength = Converter.ToDisplay(scaleBarToy.MeasuredLength).DisplayValue;
            // The ratio is measured over nominal, so 1000.5 measured against 1000 nominal gives
            // 1.0005, formatted as a scale value. The row's first cell is left blank.
            var scaleFactor = Converter.ToDisplayScale(scaleBarToy.RatioMeasuredToNominal).DisplayValue;
            ReportGenerator.TableReportProvider.AddRow("", nominalLength, measuredLength, scaleFactor);


            FinalizeAndAddTable();
        }
    }
}
