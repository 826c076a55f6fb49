/*
 * Applies a batch of cells to a DynamicCells store by assigning each key through the indexer, so
 * an existing entry at the same cell context is overwritten.
 */
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.Commands.Spreadsheet.ModifyDynamicCells.Operations.Actions;

public class AddCells : IModifyDynamicCells
{
    public static readonly AddCells Instance = new();

    private AddCells() { }

    public void Operate(DynamicCells dynamicCells, SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> cells)
    {
        foreach (var c in cells)
        {
            dynamicCells[c.Key] = c.Value;
        }
    }

    public override string? ToString() => GetType().Name;
}
