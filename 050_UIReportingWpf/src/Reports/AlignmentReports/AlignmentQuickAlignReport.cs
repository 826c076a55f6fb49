/*
 * Fills the report for a quick-align alignment with up to two tables and an error chart, each
 * controlled by a report option. The summary table (max, RMS and average error plus count) appears
 * unless option 2 is set to false, so it shows when options are absent. The chart and the per-item
 * detail table need options 3 and 4 to be explicitly true. Nothing is emitted when the alignment's
 * behavior is not quick-align, and the detail table is skipped when there is no error set.
 */
using System.Windows;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;


namespace UI.Reporting.Wpf.Reports.AlignmentReports
{
  public class AlignmentQuickAlignReport : AlignmentReport
  {

    public override void GenerateReportItems()
    {
      var alignment = Alignment.Behavior as AlignmentQuickAlign;
      if (alignment == null) return;

      // opts is null when the options are of another type; the null-conditional checks below then
      // use their defaults.
      var opts = ReportItemOptions as QuickAlignmentReportItemOptionsViewModel;

      if (opts?.GetReportOption(2) ?? true)
      {
        ReportGenerator.TableReportProvider.SetupNewTable($"{ToyVmToReport.GetToy().Name} ({alignment.DescriptiveName})", TableReportProvider.ColumnFormats.StatisticValueTolAmtOut, ToyVmToReport.IconResource);
        var fitResults = Alignment.LastFitResults;

        // Only the max error is checked against the tolerance; the RMS and average rows carry no
        // tolerance.
        AddLength(PropertyStrings.Max_Error, fitResults?.Max, Tolerance);
        AddLength(PropertyStrings.RMS_Error, fitResults?.Rms);
        AddLength(PropertyStrings.Avg_Error, fitResults?.Avg);
        AddLong(PropertyStrings.Count, (ulong?) fitResults?.Count, 0);

        FinalizeAndAddTable();
      }

      // The hard cast throws InvalidCastException if the reported view-model is not a
      // QuickAlignmentViewModel, even when the chart option is off.
      var fitDetailsBindable = ((QuickAlignmentViewModel)ToyVmToReport).FitDetailsBindable;

      if (fitDetailsBindable.ShowErrorChart &&
          opts?.GetReportOption(3) == true)
      {
        AddFitGraphToReport(fitDetailsBindable);
      }

      if (Alignment.LastErrorSet == null) return;

      if (opts?.GetReportOption(4) == true)
      {
        ReportGenerator.TableReportProvider.SetupNewTable(string.Format(PropertyStrings._0__Details, ToyVmToReport.GetToy().Name), TableReportProvider.ColumnFormats.NameError);

        // Each error item becomes one row with its name and value, checked against the alignment
        // tolerance.
        foreach (var errorItem in Alignment.LastErrorSet.ErrorList) AddLength(errorItem.Name, errorItem.Value, Tolerance);

        FinalizeAndAddTable(false);
      }
    }

  }

}
