/*
 * Builds the report tables for a points-to-points best-fit alignment. It writes a summary of the
 * maximum, RMS and average fit error plus the fitted count, an optional fit-error chart, and an
 * optional table of per-point vector deltas. Each section is gated by a numbered option in the
 * report item options. When those options are not of the points-to-points type, the summary still
 * appears, but the chart and the details table do not.
 */
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.AlignmentReports;

public class AlignmentBestFitReport : AlignmentReport
{
    public AlignmentBestFitReport()
    {
    }

    public override void GenerateReportItems()
    {
        ReportGenerator.TableReportProvider.SetupNewTable(
            Alignment.Name + " (" + Alignment.Behavior.DescriptiveName + ")",
            TableReportProvider.ColumnFormats.StatisticValueTolAmtOut,
            ToyVmToReport.IconResource
        );

        // These option numbers are passed to GetReportOption. The network alignment report uses
        // the same numbers for its summary (2), chart (3) and details (4) sections.
        const int maxMinAvgOptionEnum = 2;
        const int detailsOptionEnum = 4;
        const int fitGraphOptionEnum = 3;
        // The result is null when the options are of another type, and the checks below fall back
        // on that null.
        var specificReportOptionsToy = (object)ReportItemOptions as PointsToPointsAlignmentReportItemOptionsViewModel;
        if (specificReportOptionsToy?.GetReportOption(maxMinAvgOptionEnum) ?? true)
        {
            var lengthUnit = Facade.Building.Converter.DisplayFormatter.LengthUnits.GetLocalizationKey().Translate();
            // Only the max error row receives Tolerance. The RMS and average rows are listed
            // without a tolerance check.
            AddLength(string.Format(PropertyStrings.Max_Error___0__, lengthUnit), Alignment.LastFitResults?.Max, Tolerance);
            AddLength(string.Format(PropertyStrings.RMS_Error___0__, lengthUnit), Alignment.LastFitResults?.Rms);
            AddLength(string.Format(Strings.Avg_Error___0__, lengthUnit), Alignment.LastFitResults?.Avg);
            // The count is null when no fit results exist.
            AddLong(PropertyStrings.Count, (ulong?)Alignment.LastFitResults?.Count, default);
            FinalizeAndAddTable(true);
        }

        // This hard cast requires the reported view model to be a
        // PointsToPointsAlignmentViewModel; any other type throws.
        var fitDetails = ((PointsToPointsAlignmentViewModel)ToyVmToReport).FitDetailsBindable;

        if (fitDetails.ShowErrorChart && specificReportOptionsToy?.GetReportOption(fitGraphOptionEnum) == true)
            AddFitGraphToReport(fitDetails);


        // Details need an existing, non-empty error set and the details option explicitly set to
        // true.
        if (Alignment.LastErrorSet != null && ((Alignment.LastErrorSet.ErrorList.Count > 0) &&
                                               (specificReportOptionsToy?.GetReportOption(detailsOptionEnum) == true)))
        {
            ReportGenerator.TableReportProvider.SetupNewTable(
                $"{string.Format(PropertyStrings._0__Details, ToyVmToReport.GetToy().Name)}",
                TableReportProvider.ColumnFormats.NamedXdYdZdMag
            );
            // Non-vector error items are skipped. Each vector row is flagged when its delta lies
            // outside the tolerance.
            foreach (var item in Alignment.LastErrorSet.ErrorList)
                if (item is ErrorItemVec vec)
                    AddFreeVector(vec.Name, vec.Delta, true, delta => Tolerance.IsOutsideTolerance(delta));

            FinalizeAndAddTable();
        }
    }
}
