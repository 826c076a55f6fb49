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

    /// <summary>
    /// Criteria table shown in the SPC chart column layout. The factory builds it only for view
    /// models that implement ICriteria.
    /// </summary>
    public class SPCCriteriaReport : TableReport
    {
        public SPCCriteriaReport() : base() { }

        public override void GenerateReportItems()
        {
            if (ToyVmToReport is not ICriteria criteria)
            {
                return;
            }
            // The headings match the cells AddCriteriaToTable writes, with the characteristic ID
            // column when the ID setting is on.
            bool includeCharacteristicIds = criteria.Toy.CharacteristicsIdSettings.UsingCharacteristicIds;
            var columnFormat = includeCharacteristicIds
                ? TableReportProvider.ColumnFormats.EmptyCharacteristicIdNomActDeltaTolAmtOut
                : TableReportProvider.ColumnFormats.EmptyNomActDeltaTolAmtOut;

            // Title
            ReportGenerator.TableReportProvider.SetupNewTable(TableTitle(), columnFormat, ToyVmToReport.IconResource, null, null);

            AddCriteriaToTable(criteria, includeCharacteristicIds);

            FinalizeAndAddTable();
        }
    }



}
