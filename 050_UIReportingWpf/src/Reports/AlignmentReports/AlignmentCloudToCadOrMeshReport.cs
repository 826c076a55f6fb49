/*
 * Writes a single summary table for a cloud-to-CAD-or-mesh alignment: the maximum, RMS and average
 * fit error in the display length unit, then the fitted count. Nothing is written when the
 * alignment behavior is of another type, and only the max error row gets a tolerance check.
 */
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.AlignmentReports;

public class AlignmentCloudToCadOrMeshReport : AlignmentReport
{
    public AlignmentCloudToCadOrMeshReport(){}

    public override void GenerateReportItems()
    {
        if (Alignment.Behavior is not AlignmentCloudToCADOrMesh behavior) return;

        // When no fit has run, this is null and every row below gets a null value.
        var fitResults = Alignment.LastFitResults;
        ReportGenerator.TableReportProvider.SetupNewTable(
            ToyVmToReport.GetToy().Name + " (" + behavior.DescriptiveName + ")",
            TableReportProvider.ColumnFormats.StatisticValueTolAmtOut, ToyVmToReport.IconResource);

        var lengthUnit = Facade.Building.Converter.DisplayFormatter.LengthUnits.GetLocalizationKey().Translate();
        AddLength(string.Format(PropertyStrings.Max_Error___0__, lengthUnit), fitResults?.Max, Tolerance);
        AddLength(string.Format(PropertyStrings.RMS_Error___0__, lengthUnit), fitResults?.Rms);
        AddLength(string.Format(Strings.Avg_Error___0__, lengthUnit), fitResults?.Avg);
        AddLong(PropertyStrings.Count, (ulong?)fitResults?.Count, default);
        FinalizeAndAddTable(true);
    }
}
