/*
 * Builds an SPC composite table for a criteria view model. The SPC manager builds per-sample
 * details for the reported control item in the resolved reporting frame and combines them into
 * composite statistics. Each composite entry becomes one row of limits, statistics and capability
 * ratios, named and formatted from the first sample's matching detail. NaN values and non-finite
 * ratios show as "---".
 */
namespace UI.Reporting.Wpf.Reports
{
    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology;
    using GARSALIA.Core;
    using UI.BusinessLogic.ViewModels.Toys;
    using UI.Interfaces;
    using UI.Interfaces.UI;
    using UI.Localization;
    using UI.Reporting.Wpf.ReportGenerator;
    using UI.WpfCore.PropertiesDialogTemplates;
    using UI.WpfCore.ViewModels;

    public class SPCCriteriaReport : TableReport
    {
        public SPCCriteriaReport() : base() { }

        public override void GenerateReportItems()
        {
            if (ToyVmToReport is not ICriteria criteria)
            {
                return;
            }
            // The composite columns hold no characteristic ID column: with the ID setting on, the
            // ID follows the criterion's name.
            bool includeCharacteristicIds = criteria.Toy.CharacteristicsIdSettings.UsingCharacteristicIds;

            // Title
            ReportGenerator.TableReportProvider.SetupNewTable(TableTitle(), TableReportProvider.ColumnFormats.EmptySPCChart, ToyVmToReport.IconResource, null, null);

            AddCompositeCriteriaToTable(includeCharacteristicIds);

            FinalizeAndAddTable();
        }

        /// <summary>
        /// One row per criterion of the first sample: its limits and its statistics over every
        /// sample of the reported control item. No samples give no rows.
        /// </summary>
        private void AddCompositeCriteriaToTable(bool includeCharacteristicIds)
        {
            var spcManager = Facade.SPCManager;
            // FrameOfReference resolves by the base class order, so an explicitly passed frame
            // takes precedence here.
            var sampleDetails = spcManager.BuildSampleDetailsFromControl(ToyVmToReport.GetToy(), FrameOfReference);
            if (sampleDetails.Count == 0)
            {
                return;
            }

            var firstSampleDetails = sampleDetails.First().Value;
            var composite = spcManager.CalculateCompositeCriteriaDetails(sampleDetails);
            // Composite entries are matched to the first sample's details by index. Both lists
            // must share criterion order, and the first sample needs at least as many details as
            // there are composite entries.
            for (int i = 0; i < composite.Count; i++)
            {
                var detail = firstSampleDetails[i];
                var stats = composite[i].statisticsDouble;
                var display = ((ICriteriaDisplaySingleFactory)detail.CriteriaDisplayFactory).DoubleDisplayFactory;
                string name = includeCharacteristicIds
                    ? $"{detail.Name.BindableText} ({detail.CharacteristicId.BindableText})"
                    : detail.Name.BindableText;
                // The columns run name, LSL, USL, max, min, average, median, standard deviation,
                // Cp and Cpk. The seven statistics after the name use the criterion's own display
                // conversion.
                ReportGenerator.TableReportProvider.AddRow(name,
                    Display(display, stats.Lsl), Display(display, stats.Usl),
                    Display(display, stats.Max), Display(display, stats.Min),
                    Display(display, stats.Avg), Display(display, stats.Median),
                    Display(display, stats.StdDev),
                    Ratio(stats.Cp), Ratio(stats.Cpk));
                ReportGenerator.TableReportProvider.SetCellAlignment();
            }
        }

        private static string Display(IConvertDoubleToDisplayString display, double value) =>
            double.IsNaN(value) ? "---" : display.ConvertValueToDisplay(value);

        /// <summary>
        /// Cp and Cpk print as two-decimal numbers in the current culture, so 1.3333 gives "1.33".
        /// Infinity shows as "---" just like NaN.
        /// </summary>
        private static string Ratio(double value) =>
            double.IsNaN(value) || double.IsInfinity(value) ? "---" : value.ToString("F2");
    }



}
