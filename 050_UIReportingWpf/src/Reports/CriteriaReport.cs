/*
 * Renders the toy's criteria as a single table, but only when the view model implements ICriteria
 * and its toy carries a toleranced criteria set; otherwise no table is produced.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports
{
    /// <summary>
    /// Report showing the toy criteria results
    /// </summary>
    public class CriteriaReport : TableReport
	{
        public override void GenerateReportItems()
        {
            if (ToyVmToReport is UI.Interfaces.ICriteria criteria)
            {
                if (ToyVmToReport.GetToy() is IToyWithTolerancedCriteriaSet tolerancedCriteriaSetToy)
                {
                    // When characteristic IDs are in use, the format switches to one with a
                    // reference-ID column, and the same flag tells AddCriteriaToTable to fill it.
                    bool useRefIds = tolerancedCriteriaSetToy.CharacteristicsIdSettings.UsingCharacteristicIds;
                    TableReportProvider.ColumnFormats format = useRefIds
                        ? TableReportProvider.ColumnFormats.CriteriaRefIdTolDimError
                        : (TableReportProvider.ColumnFormats.CriteriaTolDimError);


                    ReportGenerator.TableReportProvider.SetupNewTable($"{TableTitle()}", format,
                        ToyVmToReport.IconResource);

                    AddCriteriaToTable(criteria, useRefIds);

                    FinalizeAndAddTable(true);
                }
            }
        }
    }
}
