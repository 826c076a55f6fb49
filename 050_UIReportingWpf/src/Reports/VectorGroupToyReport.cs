using GARSALIA.Core;
using GARSALIA.Fitting;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;
using UI.Settings;
using UI.WpfCore.Controls;
using UI.WpfCore.ViewModels;
using UI.WpfCore.Views;

namespace UI.Reporting.Wpf.Reports
{
    /// <summary>
    /// This class manages the data bound to a vector group toy report document.  This document contains
    /// the summary statistics of the vector group and, optionally, its details.
    /// </summary>
    public class VectorGroupToyReport : ComparisonBaseReport
    {
        public override void GenerateReportItems()
        {
            // Accepts the vector group toy directly or its working-content child. When neither is
            // present, nothing is reported.
            var toy = ToyVmToReport.GetToy() as VectorGroupToy ?? ToyVmToReport.GetToy()?.GetPrescribedChildsToy(PrescribedChild.WorkingContent) as VectorGroupToy;
            if (toy == null)
                return;

            ReportGenerator.TableReportProvider.SetupNewTable(TableTitle(), TableReportProvider.ColumnFormats.StatisticValueLowTolHighTolAmtOut, ToyVmToReport.IconResource);

            // Summary statistics come from the view model of the vector group toy accepted above.
            if (Facade.ViewModelManager.ViewModelForToy(toy) is VectorGroupToyViewModel vectorGroupToyVm)
                ReportSummaryStatistics(vectorGroupToyVm);
            FinalizeAndAddTable(true, true);

            // Null options, or options of another type, skip the details table.
            var options = ReportItemOptions as ReportItemOptionsDetailsAndReportingFrameToyViewModel;
            if (options?.GetReportOption(ToyReportOption.Details) == true)
                AddVectorGroupTable(toy, options.GetReportOption(ToyReportOption.NestedObjects));
        }

    }
}
