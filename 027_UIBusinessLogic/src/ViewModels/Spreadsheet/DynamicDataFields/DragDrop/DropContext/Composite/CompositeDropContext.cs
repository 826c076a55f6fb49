/*
 * Stacks several drop contexts vertically into one grid: Rows is the sum of their rows and Columns
 * is the widest of them. Each lookup is routed to the context that owns the row, and the result is
 * memoized by (row, column).
 */
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.DropContext.Composite;

public class CompositeDropContext : IDropContext
{
    private readonly IReadOnlyList<IDropContext> _contexts;
    private readonly Dictionary<(int rowIndex, int columnIndex), IDynamicDataField> _cache;

    public IReadOnlyList<IDropContext> Contexts => _contexts;
    
    public CompositeDropContext(IReadOnlyList<IDropContext> contexts)
    {
        _contexts = contexts;
        _cache = new Dictionary<(int rowIndex, int columnIndex), IDynamicDataField>();
    }
    
    public int Rows => _contexts.Sum(c => c.Rows);
    public int Columns => _contexts.Max(c => c.Columns);

    public IDynamicDataField GetFieldForPosition(int row, int column)
    {
        var cacheKey = (row, column);

        // Cached entries, null results included, are returned without asking the child contexts
        // again, so later changes in those contexts are not seen.
        if (_cache.TryGetValue(cacheKey, out var data))
        {
            return data;
        }

        var dynamicData = CalculateFieldForPosition(row, column);
        _cache[cacheKey] = dynamicData;
        
        return dynamicData;
    }

    /// <summary>
    /// Walks the contexts and subtracts each one's row count. With contexts of 2 and 3 rows, row 3
    /// maps to row 1 of the second context. Rows past the total return null.
    /// </summary>
    private IDynamicDataField CalculateFieldForPosition(int row, int column)
    {
        var currentRowOffset = 0;
        foreach (var context in _contexts)
        {
            if (row < currentRowOffset + context.Rows)
            {
                return context.GetFieldForPosition(row - currentRowOffset, column);
            }
            
            currentRowOffset += context.Rows;
        }

        return null;
    }
}
