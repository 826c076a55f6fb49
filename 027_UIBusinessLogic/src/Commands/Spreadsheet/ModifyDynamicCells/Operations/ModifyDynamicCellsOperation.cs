/*
 * Pairs a batch of cells with two actions, one run on do and the other on undo. The factories
 * build these pairs: Add sets the cells on do and removes them on undo, Remove does the opposite,
 * and Replace chains a Remove of the old field and an Add of the new one in a composite. The batch
 * dictionary is stored as passed, not copied, so do and undo act on the same cells.
 */
using UI.BusinessLogic.Commands.Spreadsheet.ModifyDynamicCells.Operations.Actions;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.Commands.Spreadsheet.ModifyDynamicCells.Operations;

/// <summary>
/// An class that handles the model work behind a undoable command
/// </summary>
public class ModifyDynamicCellsOperation : IModifyDynamicCellsOperation
{
    private readonly SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> _dataFieldsOperatedOn;
    private readonly IModifyDynamicCells _onDo;
    private readonly IModifyDynamicCells _onUndo;

    /// <summary>
    /// Built fresh on each call from the sorted keys, so callers get a new list in key order.
    /// </summary>
    public List<SpreadsheetCellContext> AffectedDataFields => _dataFieldsOperatedOn.Keys.ToList();

    private ModifyDynamicCellsOperation(SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> dataFieldsOperatedOn, IModifyDynamicCells onDo, IModifyDynamicCells onUndo)
    {
        _dataFieldsOperatedOn = dataFieldsOperatedOn;
        _onDo = onDo;
        _onUndo = onUndo;
    }

    public void OnDo(DynamicCells d) => _onDo.Operate(d, _dataFieldsOperatedOn);

    public void OnUndo(DynamicCells d) => _onUndo.Operate(d, _dataFieldsOperatedOn);

    public static IModifyDynamicCellsOperation Add(SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> affectedDataFields) =>
        new ModifyDynamicCellsOperation(affectedDataFields, AddCells.Instance, RemoveCells.Instance);

    public static IModifyDynamicCellsOperation Add(SpreadsheetCellContext c, IDynamicDataFieldWithInstance d) => Add(new SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>() { { c, d } });

    public static IModifyDynamicCellsOperation Remove(SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> affectedDataFields) =>
        new ModifyDynamicCellsOperation(affectedDataFields, RemoveCells.Instance, AddCells.Instance);

    public static IModifyDynamicCellsOperation Remove(SpreadsheetCellContext c, IDynamicDataFieldWithInstance d) => Remove(new SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>() { { c, d } });

    /// <summary>
    /// Traced through the composite, do removes the old field at the context and then sets the new
    /// one. Undo first removes the new field and then sets the old one back.
    /// </summary>
    public static IModifyDynamicCellsOperation Replace(SpreadsheetCellContext context, IDynamicDataFieldWithInstance existing, IDynamicDataFieldWithInstance newField)
    {
        var remove = Remove(new SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>() { { context, existing } });
        var add = Add(new SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>() { { context, newField } });

        return new ModifyDynamicCellsComposite(remove, add);
    }

    public override string ToString()
    {
        return $"Do: {_onDo.GetType().Name}, Undo: {_onUndo.GetType().Name} on cells: {string.Join(", ", AffectedDataFields.Select(a => a.ToShortString()))}";
    }
}
