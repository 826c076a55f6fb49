using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Spreadsheet.Model;
using UI.BusinessLogic.Helpers.FasterReflection;
using UI.Interfaces.Spreadsheet;
using GARSALIA.Logging;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.ReflectionHelpers.CommandContextAdapter
{
    // Adapter for CompressedList. __Assumes at most one range__
    public class CompressedListAdapter : ITextCommandContextAdapter
    {
        readonly string _worksheetName;
        readonly IEnumerable _compressedList;
        readonly string _workbookName;

        bool? _isFullSheetOperation;

        // for performance
        private static readonly Delegate CellToLongConverter;
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("CommandContextHelperFactory");

        // Cached accessors for the "start" and "end" fields of the compressed list items
        Func<object, long> _getStartField;
        Func<object, long> _getEndField;

        /// <summary>
        /// If the method is not found, the converter stays null and only an error is logged here.
        /// </summary>
        static CompressedListAdapter()
        {
            // Cache the delegate once to avoid repeated reflection
            var method = Get_ConvertCellIndexToLong_Method();
            if (method is not null)
            {
                CellToLongConverter = FieldAccessorProvider.FA.GetMethodDelegate(method);
            }
            else
            {
                // Only error if we haven't found it, logic is still there to handle delegate alternatives but we don't want it to get relectedly constantly
                logger.Error("Failed to access ConvertLongToRowAndColumnIndexes");
            }
        }

        static MethodInfo Get_ConvertCellIndexToLong_Method()
        {
            // The type is looked up by assembly-qualified name, so Type.GetType returns null if
            // the name does not resolve.
            var type = Type.GetType("Telerik.Windows.Documents.Spreadsheet.PropertySystem.WorksheetPropertyBagBase, Telerik.Windows.Documents.Spreadsheet");
            if (type is null)
            {
                logger.Error("Could not find WorksheetPropertyBagBase type");
                return null;
            }
            // The signature filter selects the static non-public overload taking two int
            // parameters, row then column.
            var method = type.GetMethod(
                "ConvertCellIndexToLong",
                BindingFlags.Static | BindingFlags.NonPublic,
                null,
                new Type[] { typeof(int), typeof(int) },
                null);
            if (method is null)
            {
                logger.Error("Could not find ConvertCellIndexToLong(int, int) method");
            }
            return method;
        }

        /// <summary>
        /// The compressed list is enumerated again on every check, so it must be re-enumerable.
        /// </summary>
        public CompressedListAdapter(RadSpreadsheet sheet, IEnumerable compressedList)
        {
            _worksheetName = sheet.ActiveWorksheet.Name;
            _workbookName = sheet.Workbook.Name;
            _compressedList = compressedList;
        }

        // dictionary cell - DynamicDataField with instance
        // Get cells that belong to the cellrange and which have data fields
        public bool HasCellsWithDynamicDataFields(IEnumerable<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>> dynamicCells, out SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> affectedCells)
        {
            affectedCells = new SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>();

            // For some reason, Defined Names (Named Ranges in UI) can get cell contexts with empty or null sheet names
            // In that case, the command context can be applied to a different sheet
            // Fix: check if the cells themselves match the sheet/workbook before proceeding
            var dynamicCellsForCurrentSheet = dynamicCells.Where(d => d.Key.WorkbookName == _workbookName && d.Key.WorksheetName == _worksheetName).ToDictionary(c => c.Key, c => c.Value);
            int dictSize = dynamicCellsForCurrentSheet.Count;
            if (dictSize == 0)
            {
                return false;
            }

            if (CheckIfFullSheetOperation())
            {
                // IMPORTANT: Preserve sorting so columns remain aligned with InitValArray
                affectedCells = new SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>((IDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>)dynamicCellsForCurrentSheet);
                return true;
            }

            // The cells are converted to the long cell index used by the compressed list,
            // so they can be compared directly against its ranges
            var dict = new Dictionary<long, KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>>(dictSize);
            foreach (var c in dynamicCellsForCurrentSheet)
            {
                var cell = c.Key;
                // DynamicInvoke boxes the arguments and the result, and the cast assumes the
                // converter returns a long.
                long converted = (long)CellToLongConverter.DynamicInvoke(cell.Row, cell.Column);
                dict[converted] = c;
            }

            // A copy of the keys is taken so the loop can walk a fixed list while dict shrinks.
            var keysToCheck = dict.Keys.ToList();

            foreach (object compressedListItem in _compressedList)
            {
                // PERFORMANCE: Create the field accessors once and reuse them for every item
                if (_getStartField == null)
                {
                    // The accessors are created on the first item only and typed on object, so
                    // every item must have long "start" and "end" fields.
                    _getStartField = FieldAccessorProvider.FA.CreateTypedFieldAccessDelegate<object, long>("start");
                }
                if (_getEndField == null)
                {
                    _getEndField = FieldAccessorProvider.FA.CreateTypedFieldAccessDelegate<object, long>("end");
                }
                var startField = _getStartField(compressedListItem);
                var endField = _getEndField(compressedListItem);

                // A cell matched by an earlier range stays in keysToCheck but not in dict, so it
                // must not be looked up again.
                for (int i = keysToCheck.Count - 1; i >= 0; i--)
                {
                    long ccIndex = keysToCheck[i];
                    // Both ends are inclusive; start 5 and end 7 cover indexes 5, 6 and 7.
                    if (ccIndex >= startField && ccIndex <= endField)
                    {
                        var cell = dict[ccIndex];
                        affectedCells[cell.Key] = cell.Value;
                        dict.Remove(ccIndex);
                        // Once every cell on this sheet is matched, the remaining ranges are
                        // skipped.
                        if (affectedCells.Count == dictSize)
                        {
                            return true;
                        }
                    }
                }

                if (affectedCells.Count == dictSize)
                {
                    return true;
                }
            }

            // True when at least one cell was inside some range.
            return affectedCells.Any();
        }


        // Get cells that belong to cell range and which have data fields
        public bool ContainsCells(List<SpreadsheetCellContext> cells, out List<SpreadsheetCellContext> dynamicDataFieldCells)
        {
            dynamicDataFieldCells = new List<SpreadsheetCellContext>();

            // For some reason, Defined Names (Named Ranges in UI) can get cell contexts with empty or null sheet names
            // In that case, the command context can be applied to a different sheet
            // Fix: check if the cells themselves match the sheet/workbook before proceeding
            if (cells == null || cells.Count == 0)
            {
                return false;
            }

            var allCells = cells.Where(d => d.WorkbookName == _workbookName && d.WorksheetName == _worksheetName).ToList();

            if (CheckIfFullSheetOperation())
            {
                dynamicDataFieldCells = allCells;
                return dynamicDataFieldCells.Any();
            }


            // check every cell with a dynamic data field whether it's in the cell range
            foreach (var cell in allCells)
            {
                // Each cell is converted once, then tested against the ranges until the first
                // match.
                long converted = (long)CellToLongConverter.DynamicInvoke(cell.Row, cell.Column);
                foreach (object compressedListItem in _compressedList)
                {
                    // Values are read by name per item on every cell, unlike the cached accessors
                    // used above.
                    long start = FieldAccessorProvider.FA.GetDynamicFieldValue<long>(compressedListItem, "start");
                    long end = FieldAccessorProvider.FA.GetDynamicFieldValue<long>(compressedListItem, "end");

                    if (converted >= start && converted <= end)
                    {
                        dynamicDataFieldCells.Add(cell);
                        // Stopping at the first matching range keeps each cell in the result only
                        // once.
                        break;
                    }
                }
            }
            return dynamicDataFieldCells.Any();
        }

        /// <summary>
        /// Only the first eleven ranges are inspected, and the answer is cached for this adapter.
        /// </summary>
        bool CheckIfFullSheetOperation()
        {
            // OPTIMIZATION: If the lambda has already ran, do not check again
            if (_isFullSheetOperation.HasValue)
            {
                return _isFullSheetOperation.Value;
            }
            // minimize reflection calls
            int actualCount = 0;
            long rangeSizeSum = 0;
            foreach (object compressedListItem in _compressedList)
            {
                actualCount++;
                // minimize reflection calls
                long compressedListStart = FieldAccessorProvider.FA.GetDynamicFieldValue<long>(compressedListItem, "start");
                // Range size is inclusive; start 0 and end 9 give a size of 10.
                long rangeSize = FieldAccessorProvider.FA.GetDynamicFieldValue<long>(compressedListItem, "end") - compressedListStart + 1;
                rangeSizeSum += rangeSize;
                // Only a single range covering the default cell count counts as whole-sheet;
                // several smaller ranges summing to it do not.
                if (rangeSize == SpreadsheetDefaultValues.CellCount)
                {
                    _isFullSheetOperation = true;
                    return true;
                }

                // performance fix: don't check every item because it takes too much time
                if (actualCount > 10)
                {
                    break;
                }

            }
            _isFullSheetOperation = false;
            return _isFullSheetOperation.Value;
        }
    }
}
