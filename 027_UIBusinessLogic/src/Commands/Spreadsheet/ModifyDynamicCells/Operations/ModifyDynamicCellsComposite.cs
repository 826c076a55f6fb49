/*
 * Chains several operations into one undoable unit. OnDo runs them in the given order and OnUndo
 * runs their undos in reverse, so a later step is undone before the earlier step it built on. The
 * affected cells are gathered once at construction, in operation order, and duplicates are kept,
 * so a Replace lists its cell twice.
 */
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.Commands.Spreadsheet.ModifyDynamicCells.Operations;

public class ModifyDynamicCellsComposite : IModifyDynamicCellsOperation
{
    public List<SpreadsheetCellContext> AffectedDataFields { get; }
    private readonly List<IModifyDynamicCellsOperation> _operations;

    public ModifyDynamicCellsComposite(IEnumerable<IModifyDynamicCellsOperation> operations)
    {
        _operations = operations.ToList();
        AffectedDataFields = new List<SpreadsheetCellContext>(_operations.SelectMany(o => o.AffectedDataFields));
    }

    public ModifyDynamicCellsComposite(IModifyDynamicCellsOperation firstOp, IModifyDynamicCellsOperation secondOp)
        : this(new List<IModifyDynamicCellsOperation> { firstOp, secondOp })
    {
    }

    public void OnDo(DynamicCells d) => _operations.ForEach(o => o.OnDo(d));

    public void OnUndo(DynamicCells d)
    {
        for (var operationIndex = _operations.Count - 1; operationIndex >= 0; operationIndex--)
        {
            _operations[operationIndex].OnUndo(d);
        }
    }

    public override string ToString() => $"_operations: {string.Join(", ", _operations.Select(o => o.ToString()))}";
}
