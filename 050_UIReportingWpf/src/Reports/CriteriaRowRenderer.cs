/*
 * Writes one CriteriaRowInfo into the table: it adds the row's cells, then, if the row asks for
 * it, overwrites the amount-out cell with its text and sets that cell's background colour.
 */
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports
{
    public class CriteriaRowRenderer
    {
        public CriteriaRowRenderer(TableReportProvider tableReportProvider)
        {
            _tableReportProvider = tableReportProvider;
        }

        private readonly TableReportProvider _tableReportProvider;

        public void RenderCriteriaRow(CriteriaRowInfo rowInfo, bool includeCharacteristicIds)
        {
            // The amount-out index from GetCells already accounts for the optional ID column, so
            // SetCell targets the right column in both layouts.
            var cells = rowInfo.GetCells(includeCharacteristicIds, out int amtOutCellNum);
            _tableReportProvider.AddRow(cells);

            if (rowInfo.NeedToColorAmtOutCell(out string amtOutText, out var cellColor))
            {
                _tableReportProvider.SetCell(amtOutCellNum, amtOutText, 1);
                _tableReportProvider.SetCellBkgndColor(cellColor, amtOutCellNum);
            }
        }
    }
}
