/*
 * Removes each key of the given batch from a DynamicCells store; the batch's values are ignored,
 * so only the cell contexts matter.
 */
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.Commands.Spreadsheet.ModifyDynamicCells.Operations.Actions;

public class RemoveCells : IModifyDynamicCells
{
    public static readonly RemoveCells Instance = new();

    private RemoveCells() { }

    public void Operate(DynamicCells dynamicCells, SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> cells)
    {
        foreach (var c in cells)
        {
            dynamicCells.Remove(c.Key);
        }
    }

    public override string? ToString() => GetType().Name;
}
