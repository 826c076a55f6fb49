/*
 * A grid of Rows by Columns that returns the dynamic data field at a given row and column.
 */
namespace UI.Interfaces.Spreadsheet;

public interface IDropContext
{
    int Rows { get; }

    int Columns { get; }

    IDynamicDataField GetFieldForPosition(int row, int column);
}
