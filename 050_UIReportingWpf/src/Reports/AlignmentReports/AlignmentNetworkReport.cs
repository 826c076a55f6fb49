/*
 * Reports a network alignment. It lists instruments, point groups and any nominal point groups
 * under subheaders in an inputs table. Under numbered options it adds a fit-error summary, an
 * error chart, and details made of nested error items, a nominal best-fit summary and the nominal
 * error items. Nothing is written unless the alignment is an AlignmentNetwork with
 * AlignmentNetworkBehavior. When the options are not network options, the summary defaults to
 * shown, while the chart and details stay off.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.AlignmentReports;

public class AlignmentNetworkReport : AlignmentReport
{
    public override void GenerateReportItems()
    {
        if (Alignment is not AlignmentNetwork network) return;
        if (network.Behavior is not AlignmentNetworkBehavior) return;

        var options = ReportItemOptions as NetworkAlignmentReportItemOptionsViewModel;

        ReportGenerator.TableReportProvider.SetupNewTable(
            $"{string.Format(PropertyStrings._0__Inputs, ToyVmToReport.GetToy().Name)}",
            TableReportProvider.ColumnFormats.None, ToyVmToReport.IconResource);
        // Each input row holds just a name with an empty value cell.
        AddIntermediateHeaderToTable(HorizontalAlignment.Left, new List<object> { Strings.Instruments });
        foreach (var instrument in Alignment.GetInstruments())
        {
            AddString(instrument.Name, "");
        }

        AddIntermediateHeaderToTable(HorizontalAlignment.Left, new List<object> { Strings.Point_Groups });
        foreach (var pg in network.GetPointGroups())
        {
            AddString(pg.Name, "");
        }

        // The null-conditional chain yields null when the bucket or its children are missing. The
        // subheader is written only when at least one point group exists.
        List<PointGroupToy> nominalPoints = network.GetNominalPointsBucket()?.GetChildToysAndDrillContainers()?.OfType<PointGroupToy>().ToList();
        if (nominalPoints is not null && nominalPoints.Any())
        {
            AddIntermediateHeaderToTable(HorizontalAlignment.Left, new List<object> { PropertyStrings.Nominal_Points });
            foreach (var pg in nominalPoints)
            {
                AddString(pg.Name, "");
            }
        }

        FinalizeAndAddTable(true);

        // Option 2 defaults to true when no network options are present.
        if (options?.GetReportOption(2) ?? true)
        {
            ReportGenerator.TableReportProvider.SetupNewTable(
                $"{string.Format(PropertyStrings._0__Summary, ToyVmToReport.GetToy().Name)}",
                TableReportProvider.ColumnFormats.StatisticValueTolAmtOut);

            // All three error rows here carry Tolerance, unlike the other alignment reports, which
            // check only the max error.
            var fitResults = network.LastFitResults;
            AddLength(PropertyStrings.Max_Error, fitResults?.Max, Tolerance);
            AddLength(PropertyStrings.RMS_Error, fitResults?.Rms, Tolerance);
            AddLength(PropertyStrings.Avg_Error, fitResults?.Avg, Tolerance);
            AddLong(PropertyStrings.Count, (ulong?)fitResults?.Count, default);
            FinalizeAndAddTable(false);
        }

        // This hard cast requires a NetworkAlignmentViewModel; any other type throws.
        var fitDetails = ((NetworkAlignmentViewModel)ToyVmToReport).FitDetailsBindable;
        if (fitDetails.ShowErrorChart && options?.GetReportOption(3) == true)
            AddFitGraphToReport(fitDetails);
        if (options?.GetReportOption(4) == true)
        {
            var eSet = network.LastErrorSet;
            // This table is set up and finalized even when LastErrorSet is null, which leaves it
            // with no rows.
            ReportGenerator.TableReportProvider.SetupNewTable(
                $"{string.Format(PropertyStrings._0__Details, ToyVmToReport.GetToy().Name)}",
                TableReportProvider.ColumnFormats.NameError);
            if (eSet is not null)
                foreach (var err in eSet.ErrorList)
                {
                    // Top-level items carry no tolerance. Their sub-items are indented by three
                    // spaces and checked against Tolerance.
                    AddLength(err.Name, err.Value);
                    if (err is ErrorItemWithItems errI)
                        foreach (var mini in errI.ErrorList)
                        {
                            AddLength($"   {mini.Name}", mini.Value, Tolerance);
                        }
                }
            FinalizeAndAddTable();

            // The nominal summary is always written under the details option; its values are null
            // when there are no nominal fit results.
            var nomFit = network.NominalFitResults;
            ReportGenerator.TableReportProvider.SetupNewTable(
                $"{string.Format(Strings._0__Nominal_Best_Fit_Details, ToyVmToReport.GetToy().Name)}",
                TableReportProvider.ColumnFormats.StatisticValueTolAmtOut);
            AddLength(PropertyStrings.Max_Error, nomFit?.Max, Tolerance);
            AddLength(PropertyStrings.RMS_Error, nomFit?.Rms, Tolerance);
            AddLength(PropertyStrings.Avg_Error, nomFit?.Avg, Tolerance);
            AddLong(PropertyStrings.Count, (ulong?)nomFit?.Count, default);
            FinalizeAndAddTable();

            // The eSet variable is reused for the nominal errors, whose items are listed flat
            // without sub-items.
            eSet = network.NominalErrorSet;
            if (eSet is not null)
            {
                ReportGenerator.TableReportProvider.SetupNewTable(
                $"{string.Format(PropertyStrings._0__Details, ToyVmToReport.GetToy().Name)}",
                TableReportProvider.ColumnFormats.NameError);

                foreach (var err in eSet.ErrorList)
                {
                    AddLength(err.Name, err.Value);
                }
                FinalizeAndAddTable();
            }

        }
    }
}
