/*
 * Builds one table for a cloud-to-cloud alignment from its last fit: max, RMS and average error
 * plus the point count, with the tolerance applied only to the max row.
 */
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;



namespace UI.Reporting.Wpf.Reports.AlignmentReports
{

  /// <summary>
  /// Derives from TableReport rather than AlignmentReport, so the toy and tolerance come through
  /// the typed view-model.
  /// </summary>
  public class CloudToCloudAlignmentReport : TableReport
  {

    public override void GenerateReportItems()
    {
      ReportGenerator.TableReportProvider.SetupNewTable(ToyVmToReport.GetToy().Name, TableReportProvider.ColumnFormats.StatisticValueTolAmtOut, ToyVmToReport.IconResource);

      // The hard cast throws InvalidCastException if the reported view-model is another type.
      var toyVm = (CloudToCloudAlignmentToyViewModel)ToyVmToReport;
      // With no fit yet, fitDetails is null and every row receives a null value.
      var fitDetails = toyVm.Toy.LastFitResults;

      AddLength(PropertyStrings.Max_Error, fitDetails?.Max, toyVm.Toy.GetTolerance());
      AddLength(PropertyStrings.RMS_Error, fitDetails?.Rms);
      AddLength(PropertyStrings.Avg_Error, fitDetails?.Avg);
      AddLong(PropertyStrings.Count, (ulong?) fitDetails?.Count, 0);

      FinalizeAndAddTable();
    }

  }

}
