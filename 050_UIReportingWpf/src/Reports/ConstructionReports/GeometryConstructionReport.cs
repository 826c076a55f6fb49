/*
 * Builds the report for a geometry construction. It resolves the construction's view model and
 * sets up a table that includes an ID column only when characteristic IDs are in use. It fills
 * that table with criteria and, optionally, a fit summary, then finalizes it. After the table, it
 * appends the fit error chart and the worst-error fit details, each gated by a report option from
 * the options view model.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.ConstructionReports;

public class GeometryConstructionReport : TableReport
{
    /// <summary>
    /// The cast has no type check, so this report assumes the toy being reported is a
    /// GeometryConstruction; any other toy throws InvalidCastException here.
    /// </summary>
    protected GeometryConstruction GeometryConstruction => (GeometryConstruction)ToyVmToReport.GetToy();

    public override void GenerateReportItems()
    {
        // If the view model registered for the construction is not a
        // GeometryConstructionToyViewModel, nothing is emitted, not even an empty table.
        if (Facade.ViewModelManager.ViewModelForToy(GeometryConstruction) is not GeometryConstructionToyViewModel toyVm)
        {
            return;
        }

        bool showIds = toyVm.Toy.CharacteristicsIdSettings.UsingCharacteristicIds;

        TableReportProvider.ColumnFormats colFormats = showIds
            ? TableReportProvider.ColumnFormats.IdNameNominalActualXDevnSpecConf
            : TableReportProvider.ColumnFormats.NameNominalActualXDevnSpecConf;

        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats,
            ToyVmToReport.IconResource,
            GeometryConstruction.DatumLabel, null);
        AddCriteriaToTable(toyVm, showIds);

        // A null or differently typed options object makes every model?.GetReportOption check
        // false, so all optional sections are skipped.
        GeometryConstructionReportItemOptionsViewModel model = ReportItemOptions as GeometryConstructionReportItemOptionsViewModel;

        ErrorStatistics errorStatistics = GeometryConstruction.ErrorStatistics;
        if (errorStatistics != null && model?.GetReportOption(2) is true)
        {
            AddFitSummary(errorStatistics);
        }

        FinalizeAndAddTable(true, true);

        if (toyVm.FitDetailsBindable.ShowErrorChart && model?.GetReportOption(3) is true)
        {
            AddFitGraphToReport(toyVm.FitDetailsBindable);
        }

        if (model?.GetReportOption(4) is true)
        {
            AddFitDetails(toyVm.FitDetailsWorstErrors, model.GetReportOption(5));
        }
    }

    public override string TableTitle()
    {
        if (ToyVmToReport.GetToy() is not Construction construction)
        {
            return "";
        }

        // The title is the construction name followed by its actual behavior's descriptive name in
        // parentheses.
        string geomName = construction.GetActualBehavior().DescriptiveName;

        return construction.Name + " (" + geomName + ")";
    }

    public GeometryConstructionReport() { }
}
