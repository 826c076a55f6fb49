/*
 * Presents a fixed, jagged list of field rows as a drop grid, with Columns taken from the longest
 * row. GetFieldForPosition indexes the lists directly, so positions past the end of a row are
 * handled by the list's own indexer.
 */
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.DropContext;

public class BaseDropContext : IDropContext
{
    private readonly IReadOnlyList<IReadOnlyList<IDynamicDataField>> _rows;

    public BaseDropContext(IReadOnlyList<IReadOnlyList<IDynamicDataField>> rows)
    {
        _rows = rows;
    }
    
    public virtual int Rows => _rows.Count;

    /// <summary>
    /// Enumerable.Max throws on an empty row list.
    /// </summary>
    public virtual int Columns => _rows.Max(r => r.Count);

    public virtual IDynamicDataField GetFieldForPosition(int row, int column)
    {
        return _rows[row][column];
    }
}
