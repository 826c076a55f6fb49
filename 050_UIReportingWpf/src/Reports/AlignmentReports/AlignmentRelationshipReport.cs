/*
 * Reports a relationship alignment as a summary table followed by a per-contributor detail table.
 * The summary has a distance section and an angle section, each with max, RMS and average error
 * against its own tolerance plus a residual count row, and ends with the robustness factor. The
 * detail table gets one row per contributor per kind that has residuals, showing the applied
 * weight and that kind's max, RMS, average and count.
 */
using System.Collections.Generic;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;


namespace UI.Reporting.Wpf.Reports.AlignmentReports
{

  public class AlignmentRelationshipReport : AlignmentReport
  {

    public override void GenerateReportItems()
    {
      var alignmentRel = Alignment.Behavior as AlignmentRelationship;
      if (alignmentRel == null) return;

      var linearFitDetails = alignmentRel.RelationshipLinearResults;
      // Linear errors use the alignment tolerance wrapped in a SetToleranceDeviation, while
      // angular errors use the angular tolerance from the behavior's settings.
      var linearTolerance = new SetToleranceDeviation(Tolerance);

      var angularFitDetails = alignmentRel.RelationshipAngularResults;
      var angularTolerance = alignmentRel.TypedSettings.AngularTolerance;

      var robustnessFactor = alignmentRel.RelationshipFitRobustnessFactor;

      ReportGenerator.TableReportProvider.SetupNewTable($"{ToyVmToReport.GetToy().Name} ({alignmentRel.DescriptiveName})", TableReportProvider.ColumnFormats.StatisticValueTolAmtOut, ToyVmToReport.IconResource);
      
      AddIntermediateHeaderToTable(HorizontalAlignment.Left, new List<object> { Strings.Distance });

      AddLength(PropertyStrings.Max_Error, linearFitDetails?.Max, linearTolerance);
      AddLength(PropertyStrings.RMS_Error, linearFitDetails?.Rms, linearTolerance);
      AddLength(PropertyStrings.Avg_Error, linearFitDetails?.Avg, linearTolerance);

      // The count row is added directly as name and count; "?? 0" shows 0 when there are no linear
      // results rather than an empty cell.
      ReportGenerator.TableReportProvider.AddRow(new List<object>
      {
        Strings.Residuals,
        linearFitDetails?.Count ?? 0
      }.ToArray());

      AddIntermediateHeaderToTable(HorizontalAlignment.Left, new List<object> { PropertyStrings.Angle });
      
      AddAngle(PropertyStrings.Max_Error, angularFitDetails?.Max, angularTolerance);
      AddAngle(PropertyStrings.RMS_Error, angularFitDetails?.Rms, angularTolerance);
      AddAngle(PropertyStrings.Avg_Error, angularFitDetails?.Avg, angularTolerance);

      ReportGenerator.TableReportProvider.AddRow(new List<object>
      {
        Strings.Residuals,
        angularFitDetails?.Count ?? 0
      }.ToArray());

      // The robustness factor is blanked whenever the alignment reports an invalid-computation
      // reason, so a stale value from a failed fit is not printed.
      AddUnitless(PropertyStrings.Robustness_Factor, Alignment.InvalidComputationReason != null ? null : robustnessFactor);

      FinalizeAndAddTable();

      var contributorSummary = alignmentRel.RelationshipResults;

      // The detail table is built only when there is at least one contributor entry.
      if (contributorSummary != null && contributorSummary.Count > 0)
      {
        ReportGenerator.TableReportProvider.SetupNewTable(string.Format(PropertyStrings._0__Details, ToyVmToReport.GetToy().Name), TableReportProvider.ColumnFormats.RelationshipAlignmentDetails);

        foreach (var summaryDetails in contributorSummary)
        {
          // Null entries in the contributor list are skipped, not reported as empty rows.
          if (summaryDetails == null) continue;

          // The weight's overall and per-kind parts are multiplied below, e.g. overall 0.5 and
          // linear 0.8 show as a distance weight of 0.4 after ToDisplayScale.
          var weight = summaryDetails.WeightUsed;

          //LINEAR
          var linearFitReport = summaryDetails.SummaryResultsLinear;
          // A contributor gets a distance row only when it has linear residuals, so one with
          // angular data alone yields just the angle row.
          if (linearFitReport != null && linearFitReport.Count > 0)
          {
            // Detail cells are formatted display strings from Converter with no tolerance check,
            // unlike the summary rows built by AddLength and AddAngle.
            var rowContents = new List<object>
            {
              $"{summaryDetails.Name} ({Strings.Distance})",
              Converter.ToDisplayScale(weight.OverallWeight * weight.LinearWeight).DisplayValue,
              Converter.ToDisplay(linearFitReport.Max).DisplayValue,
              Converter.ToDisplay(linearFitReport.Rms).DisplayValue, 
              Converter.ToDisplay(linearFitReport.Avg).DisplayValue,
              linearFitReport.Count
            };

            ReportGenerator.TableReportProvider.AddRow(rowContents.ToArray());
          }

          //ANGULAR
          var angularFitReport = summaryDetails.SummaryResultsAngular;
          // Same rule for angles: the row appears only when angular residuals exist.
          if (angularFitReport != null && angularFitReport.Count > 0)
          {
            var rowContents = new List<object>
            {
              $"{summaryDetails.Name} ({PropertyStrings.Angle})",
              Converter.ToDisplayScale(weight.OverallWeight * weight.AngularWeight).DisplayValue,
              Converter.ToDisplay(angularFitReport.Max).DisplayValue,
              Converter.ToDisplay( angularFitReport.Rms).DisplayValue,
              Converter.ToDisplay(angularFitReport.Avg).DisplayValue,
              angularFitReport.Count
            };

            ReportGenerator.TableReportProvider.AddRow(rowContents.ToArray());
          }
        }

        FinalizeAndAddTable();
      }
    }

  }

}
