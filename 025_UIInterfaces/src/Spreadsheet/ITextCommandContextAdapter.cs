/*
 * Checks spreadsheet cells for dynamic data fields. Both methods return a bool and pass cells out,
 * the first as a list and the second as a dictionary sorted by cell context.
 */
namespace UI.Interfaces.Spreadsheet;

public interface ITextCommandContextAdapter
{
    bool ContainsCells(List<SpreadsheetCellContext> cells, out List<SpreadsheetCellContext> dynamicDataFieldCells);
    bool HasCellsWithDynamicDataFields(IEnumerable<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>> dynamicCells, out SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> affectedCells);
}
