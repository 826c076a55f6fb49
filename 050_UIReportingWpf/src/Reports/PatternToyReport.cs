/*
 * Reports a pattern toy as a criteria table titled with its name and the localized pattern label,
 * with the rows filled in by the shared criteria helper.
 */
namespace UI.Reporting.Wpf.Reports
{
    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology;
    using GARSALIA.Core;
    using UI.Interfaces;
    using UI.Localization;
    using UI.Reporting.Wpf.ReportGenerator;
    using Strings = UI.Localization.Strings;

    public class PatternToyReport : TableReport
    {
        public override void GenerateReportItems()
        {
            if (!(ToyVmToReport.GetToy() is PatternToy patternToy))
            {
                return;
            }

            bool includeCharacteristicIds = patternToy.CharacteristicsIdSettings.UsingCharacteristicIds;
            // The characteristic-ID setting picks the column layout, and the same flag is passed
            // to the criteria rows so they match that layout.
            TableReportProvider.ColumnFormats tableColumnFormat = includeCharacteristicIds
                    ? TableReportProvider.ColumnFormats.CriteriaWithCharacteristicIds
                    : TableReportProvider.ColumnFormats.Criteria;

            ReportGenerator.TableReportProvider.SetupNewTable(patternToy.Name + " (" + Strings.Pattern + ")",
                tableColumnFormat, ToyVmToReport.IconResource, null, null);


            // The view model must implement ICriteria, since the direct cast throws otherwise.
            AddCriteriaToTable((ICriteria)ToyVmToReport, includeCharacteristicIds);



            FinalizeAndAddTable();
        }
    }
}
