using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Spreadsheet.Model;
using UI.Interfaces.Spreadsheet;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.ReflectionHelpers.CommandContextAdapter
{
    // Adapter for Cell Range. __Assumes one full column, one full row or cell range. Whole Sheet handled specially__
    public class CellRangeAdapter : ITextCommandContextAdapter
    {
        readonly CellRange _cellRange;
        readonly string _worksheetName;
        readonly string _workbookName;
        bool? _isFullSheetOperation;

        public CellRangeAdapter(RadSpreadsheet sheet, CellRange cellRange)
        {
            // The sheet and workbook names are captured once here, so later changes to the active
            // sheet do not affect this adapter.
            _worksheetName = sheet.ActiveWorksheet.Name;
            _workbookName = sheet.Workbook.Name;
            _cellRange = cellRange;
        }

        // Get cells that belong to cellrange and which have data fields
        public bool ContainsCells(List<SpreadsheetCellContext> cells, out List<SpreadsheetCellContext> dynamicDataFieldCells)
        {
            // For some reason, Defined Names (Named Ranges in UI) can get cell contexts with empty or null sheet names
            // In that case, the command context can be applied to a different sheet
            // Fix: check if the cells themselves match the sheet/workbook before proceeding
            dynamicDataFieldCells = new List<SpreadsheetCellContext>();
            // A null or empty list returns false before any filtering, leaving
            // dynamicDataFieldCells as an empty list.
            if (cells == null || cells.Count == 0)
            {
                return false;
            }

            // Cells from another workbook or sheet are dropped, so a range with the same indexes
            // elsewhere never matches.
            var allCells = cells.Where(d => d.WorkbookName == _workbookName && d.WorksheetName == _worksheetName).ToList();


            // It is set to full sheet, so just return all cells - no need to check the cell range.
            if (CheckIfFullSheetOperation())
            {
                // For a whole-sheet operation every cell on this sheet is taken without checking
                // bounds.
                dynamicDataFieldCells = allCells;
                return dynamicDataFieldCells.Any();
            }




            // FromIndex and ToIndex bound the range inclusively on both ends, so a single cell has
            // equal from and to indexes.
            int rows1 = _cellRange.FromIndex.RowIndex;
            int rows2 = _cellRange.ToIndex.RowIndex;

            int cols1 = _cellRange.FromIndex.ColumnIndex;
            int cols2 = _cellRange.ToIndex.ColumnIndex;

            // If the new cell got some data field, add the binding for it
            foreach (var c in allCells)
            {
                // All four bounds must hold, so a cell sharing only a row or only a column with
                // the range is skipped.
                if (c.Row >= rows1 && c.Row <= rows2 && c.Column >= cols1 && c.Column <= cols2)
                {
                    dynamicDataFieldCells.Add(c);
                }
            }

            return dynamicDataFieldCells.Any();
        }


        // dictionary cell - DynamicDataField with instance
        // Get cells that belong to the cellrange and which have data fields
        public bool HasCellsWithDynamicDataFields(IEnumerable<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>> dynamicCells, out SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> affectedCells)
        {
            var dynamicField = new SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>();

            // For some reason, Defined Names (Named Ranges in UI) can get cell contexts with empty or null sheet names
            // In that case, the command context can be applied to a different sheet
            // Fix: check if the cells themselves match the sheet/workbook before proceeding
            var dynamicCellsForCurrentSheet = dynamicCells.Where(d => d.Key.WorkbookName == _workbookName && d.Key.WorksheetName == _worksheetName).ToDictionary(c => c.Key, c => c.Value);
            // Counting the filtered dictionary decides whether anything on this sheet can be
            // affected at all.
            int count = dynamicCellsForCurrentSheet.Count();

            affectedCells = dynamicField;

            // With no cells on this sheet, affectedCells is still an empty dictionary rather than
            // null.
            if (count == 0)
            {
                return false;
            }


            if (CheckIfFullSheetOperation())
            {
                // IMPORTANT: Preserve sorting so columns remain aligned with InitValArray
                affectedCells = new SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>((IDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>)dynamicCellsForCurrentSheet);
                return true;
            }




            // check every cell with a dynamic data field whether it's in the cell range
            foreach (var c in dynamicCellsForCurrentSheet)
            {
                var key = c.Key;
                if (key.Row >= _cellRange.FromIndex.RowIndex &&
                    key.Row <= _cellRange.ToIndex.RowIndex &&
                    key.Column >= _cellRange.FromIndex.ColumnIndex &&
                    key.Column <= _cellRange.ToIndex.ColumnIndex)
                {
                    // IMPORTANT: assigning into SortedDictionary keeps it automatically sorted by key
                    affectedCells[key] = c.Value;
                }
            }
            // The result is true only when at least one cell fell inside the range.
            return affectedCells.Any();
        }

        /// <summary>
        /// The result is cached in _isFullSheetOperation, so the range is measured at most once per
        /// adapter.
        /// </summary>
        bool CheckIfFullSheetOperation()
        {
            // OPTIMIZATION: If the lambda has already ran, do not check again
            if (_isFullSheetOperation.HasValue)
            {
                return _isFullSheetOperation.Value;
            }
            // Counts are inclusive; rows 0 to 9 give a rowCount of 10.
            int rowCount = _cellRange.ToIndex.RowIndex - _cellRange.FromIndex.RowIndex + 1;
            int cellCount = _cellRange.ToIndex.ColumnIndex - _cellRange.FromIndex.ColumnIndex + 1;
            int range = rowCount * cellCount;
            // Covering at least the default row and column counts makes this a whole-sheet
            // operation.
            if (rowCount >= SpreadsheetDefaultValues.RowCount && cellCount >= SpreadsheetDefaultValues.ColumnCount)
            {
                _isFullSheetOperation = true;
                return true;
            }

            // A range whose cell total equals the default cell count is also treated as the whole
            // sheet, whatever its shape.
            if (range == SpreadsheetDefaultValues.CellCount)
            {
                _isFullSheetOperation = true;
                return true;
            }

            _isFullSheetOperation = false;

            return _isFullSheetOperation.Value;
        }
    }
}
