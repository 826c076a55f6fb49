/*
 * An undoable change to dynamic cells: OnDo applies it, OnUndo reverses it, and AffectedDataFields
 * lists the cell contexts it touches.
 */
using System.Collections.Generic;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.Commands.Spreadsheet.ModifyDynamicCells.Operations;

public interface IModifyDynamicCellsOperation
{
    void OnDo(DynamicCells d);
    void OnUndo(DynamicCells d);
    List<SpreadsheetCellContext> AffectedDataFields { get; }
}
