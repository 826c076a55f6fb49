/*
 * Applies one action to dynamic cells, given the affected cells keyed and sorted by their
 * spreadsheet cell context.
 */
using System.Collections.Generic;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.Commands.Spreadsheet.ModifyDynamicCells.Operations.Actions;

public interface IModifyDynamicCells
{
    void Operate(DynamicCells dynamicCells, SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> cells);
}
