/*
 * Pulls private data out of spreadsheet command event args and command contexts by reflection, to
 * tell whether a command changes cell values or adds or removes a shape, and to match the cells or
 * shapes involved against known dynamic data fields. Callers first get the context object with a
 * TryGetCommandContext overload, then pass it to ModifiesCellText, ModifiesImage or
 * GetIsFirstExecution. Field accessors are built on first use, stored in static fields and reused
 * by later calls. Most failures are caught and turned into a false result instead of an exception.
 */
using System.Collections;
using System.Reflection;
using GARSALIA.Logging;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Spreadsheet.Commands;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.Model.Shapes;
using Telerik.Windows.Documents.Spreadsheet.PropertySystem;
using UI.BusinessLogic.Helpers.FasterReflection;
using UI.Interfaces.Spreadsheet;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.ReflectionHelpers;

internal static class CommandContextHelper
{
    /// <summary>
    /// Cached accessor for the compiler-generated backing field of CommandContext, built on the
    /// first call and then reused.
    /// </summary>
    private static Func<CommandExecutingEventArgs, object>? _getCommandContextBackingField;

    private static Func<CommandExecutedEventArgs, object>? _getExecutedCommandContextBackingField;

    /// <summary>
    /// Each of these delegates is built from the first context object passed in and then reused for
    /// every later context.
    /// </summary>
    private static Func<object, CellRange>? _getCellRangeField_FromSetCellPropertyCommandContext;

    private static Func<object, CellRange>? _getCellRangeField_FromClearCellPropertyCommandContext;

    private static Func<object, IEnumerable>? _getCompressedList;

    private static Func<object, FloatingShapeBase>? _getShapeField;

    /// <summary>
    /// Returns true only when a non-null context is found.
    /// </summary>
    public static bool TryGetCommandContext(CommandExecutingEventArgs e, out object commandContext)
    {
        commandContext = null;

        // ReSharper disable once EmptyGeneralCatchClause
        try
        {
            // Reads the auto-property backing field directly; if this throws, the reflection
            // fallback below is tried.
            _getCommandContextBackingField ??=
                FieldAccessorProvider.FA.CreateTypedFieldAccessDelegate<CommandExecutingEventArgs,
                    object>("<CommandContext>k__BackingField");
            commandContext = _getCommandContextBackingField(e);
            // A null result here returns false at once, without trying the fallback.
            return commandContext != null;
        }
        catch
        {
        }

        // ReSharper restore EmptyGeneralCatchClause

        // ReSharper disable once EmptyGeneralCatchClause
        try
        {
            // Fallback that looks up the non-public CommandContext property by reflection.
            commandContext = e.GetType()
                .GetProperty("CommandContext", BindingFlags.NonPublic | BindingFlags.Instance)
                ?.GetValue(e);
            return commandContext != null;
        }
        catch
        {
        }

        // ReSharper restore EmptyGeneralCatchClause

        return false;
    }

    /// <summary>
    /// Returns true with an adapter only for contexts that set or clear the cell Value property, or
    /// that carry a set of new property values.
    /// </summary>
    public static bool ModifiesCellText(RadSpreadsheet sheet, object commandContext,
        out ITextCommandContextAdapter contextAdapter)
    {
        contextAdapter = null;

        if (commandContext == null)
        {
            return false;
        }

        var commandContextType = commandContext.GetType();

        // Merge, unmerge and shape contexts are rejected by name before any field is read.
        if (commandContextType.Name.Contains("UnmergeCellsCommandContext") ||
            commandContextType.Name.Contains("SetImageImageSourceCommandContext") ||
            commandContextType.Name.Contains("SetShapeSizeCommandContext") ||
            commandContextType.Name.Contains("AddRemoveShapeCommandContext") ||
            commandContextType.Name.Contains("SetShapePositionCommandContext") ||
            commandContextType.Name.Contains("SetShapeNameCommandContext") ||
            commandContextType.Name.Contains("MergeCellsCommandContext"))
        {
            return false;
        }


        // Modifies only the cell properties with Property=ValueProperty
        if (!TryGetField<IPropertyDefinition>(commandContext, "property", out var property) ||
            !ReferenceEquals(property, CellPropertyDefinitions.ValueProperty))
        {
            return false;
        }

        if (commandContextType.IsGenericType)
        {
            // The generic definition's name carries an arity suffix, for example
            // "SetCellPropertyCommandContext`1", so Contains is used instead of an exact match.
            if (commandContextType.GetGenericTypeDefinition().Name.Contains("SetCellPropertyCommandContext"))
            {
                _getCellRangeField_FromSetCellPropertyCommandContext ??=
                    FieldAccessorProvider.FA.CreateFieldAccessDelegate<CellRange>(commandContext,
                        "cellRange");
                var cellRange = _getCellRangeField_FromSetCellPropertyCommandContext(commandContext);
                contextAdapter = new CommandContextAdapter.CellRangeAdapter(sheet, cellRange);

                return true;
            }

            if (commandContextType.GetGenericTypeDefinition().Name.Contains("ClearCellPropertyCommandContext"))
            {
                _getCellRangeField_FromClearCellPropertyCommandContext ??=
                    FieldAccessorProvider.FA.CreateFieldAccessDelegate<CellRange>(commandContext,
                        "cellRange");
                var cellRange = _getCellRangeField_FromClearCellPropertyCommandContext(commandContext);
                contextAdapter = new CommandContextAdapter.CellRangeAdapter(sheet, cellRange);

                return true;
            }
        }

        // This non-generic type is matched by its exact name, and its newValues field is wrapped
        // in a compressed-list adapter.
        if (commandContextType.Name == "SetPropertyValuesCommandContext")
        {
            _getCompressedList ??=
                FieldAccessorProvider.FA.CreateFieldAccessDelegate<IEnumerable>(commandContext, "newValues");
            var newValues = _getCompressedList(commandContext);
            contextAdapter = new CommandContextAdapter.CompressedListAdapter(sheet, newValues);
            return true;
        }

        return false;
    }

    public static bool TryGetCommandContext(CommandExecutedEventArgs e, out object commandContext)
    {
        commandContext = null;

        // ReSharper disable once EmptyGeneralCatchClause
        try
        {
            _getExecutedCommandContextBackingField ??=
                FieldAccessorProvider.FA.CreateTypedFieldAccessDelegate<CommandExecutedEventArgs,
                    object>("<CommandContext>k__BackingField");
            commandContext = _getExecutedCommandContextBackingField(e);
            return commandContext != null;
        }
        catch
        {
        }

        // ReSharper restore EmptyGeneralCatchClause

        // ReSharper disable once EmptyGeneralCatchClause
        try
        {
            commandContext = e.GetType()
                .GetProperty("CommandContext", BindingFlags.NonPublic | BindingFlags.Instance)
                ?.GetValue(e);
            return commandContext != null;
        }
        catch
        {
        }

        // ReSharper restore EmptyGeneralCatchClause

        return false;
    }

    /// <summary>
    /// Returns an adapter only for an AddRemoveShapeCommandContext with a non-null shape and a
    /// command name of AddShapeCommand or RemoveShapeCommand; any exception gives false.
    /// </summary>
    public static bool ModifiesImage(string commandName, object commandContext, out IImageCommandContextAdapter? imageAdapter)
    {
        imageAdapter = null;

        if (commandContext == null)
        {
            return false;
        }

        {
            var commandContextType = commandContext.GetType();

            if (commandContextType.Name.Contains("UnmergeCellsCommandContext") ||
                commandContextType.Name.Contains("SetImageImageSourceCommandContext") ||
                commandContextType.Name.Contains("SetShapeSizeCommandContext") ||
                commandContextType.Name.Contains("SetShapePositionCommandContext") ||
                commandContextType.Name.Contains("SetShapeNameCommandContext") ||
                commandContextType.Name.Contains("MergeCellsCommandContext"))
            {
                return false;
            }
        }

        try
        {
            // AddRemoveShapeCommandContext is not in the exclusion list above, so it gets to this
            // check.
            if (commandContext.GetType().Name != "AddRemoveShapeCommandContext")
            {
                return false;
            }

            _getShapeField ??=
                FieldAccessorProvider.FA.CreateFieldAccessDelegate<FloatingShapeBase>(commandContext, "shape");
            var shape = _getShapeField(commandContext);
            if (shape == null)
            {
                return false;
            }

            if (commandName == null)
            {
                return false;
            }

            // The context type alone does not say whether the shape was added or removed, so the
            // command name decides the flag passed to the adapter: true for add, false for remove.
            switch (commandName)
            {
                case "AddShapeCommand":
                    imageAdapter = new CommandContextAdapter.ImageAddedRemovedAdapter(shape, true);
                    break;
                case "RemoveShapeCommand":
                    imageAdapter = new CommandContextAdapter.ImageAddedRemovedAdapter(shape, false);
                    break;
                default:
                    return false;
            }

            return true;
        }
        catch
        {
            // ignore
        }

        return false;
    }

    /// <summary>
    /// Collects the non-image dynamic cells of the active worksheet that lie inside the range, in a
    /// sorted dictionary, and returns whether any were found.
    /// </summary>
    public static bool HasTextCellsWithDynamicDataFields(RadSpreadsheet sheet, CellRange range,
        IEnumerable<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>> dynamicCells,
        out SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> affectedCells)
    {
        var worksheetName = sheet.ActiveWorksheet.Name;
        var workbookName = sheet.Workbook.Name;

        affectedCells = new SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance>();

        // Only entries for the current workbook and active worksheet are kept, so a cell context
        // built below from row, column and these names can be found by key.
        var dynamicCellsHash = dynamicCells
            .Where(d => d.Key is not SpreadsheetImageCellContext &&
                        d.Key.WorkbookName == workbookName && d.Key.WorksheetName == worksheetName)
            .ToDictionary(c => c.Key, c => c.Value);

        var totalItems = dynamicCellsHash.Count();

        for (var row = range.FromIndex.RowIndex; row <= range.ToIndex.RowIndex; row++)
        {
            for (var col = range.FromIndex.ColumnIndex; col <= range.ToIndex.ColumnIndex; col++)
            {
                // This check runs before each cell, so the scan stops once every known dynamic
                // cell is found; with no matching entries, 0 == 0 ends it on the first cell and
                // returns false.
                if (affectedCells.Count == totalItems)
                {
                    return affectedCells.Any(); // Found all companion info strings...No need to scan any more cells
                }

                // For example, range B2:C3 visits (1,1), (1,2), (2,1) and (2,2), row by row.
                var ctx = new SpreadsheetCellContext(row, col, worksheetName, workbookName);

                if (dynamicCellsHash.TryGetValue(ctx, out var dynamicDataDetails))
                {
                    affectedCells[ctx] = dynamicDataDetails;
                }
            }
        }

        return affectedCells.Any(); // Return if any of the affected cells is a companion info string
    }

    /// <summary>
    /// Does the same for image cell contexts, matching each entry's ImageId to the Id of a shape in
    /// the given sequence.
    /// </summary>
    public static bool HasCellsWithDynamicChartDataFields(RadSpreadsheet sheet,
        IEnumerable<FloatingShapeBase> shapes,
        IEnumerable<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>> dynamicCells,
        out SortedDictionary<SpreadsheetImageCellContext, IDynamicDataFieldWithInstance> affectedCells)
    {
        var worksheetName = sheet.ActiveWorksheet.Name;
        var workbookName = sheet.Workbook.Name;

        affectedCells = new SortedDictionary<SpreadsheetImageCellContext, IDynamicDataFieldWithInstance>();

        // img, cellctx
        var dynamicCellsHash = dynamicCells
            .Where(d => d.Key is SpreadsheetImageCellContext &&
                        d.Key.WorkbookName == workbookName && d.Key.WorksheetName == worksheetName)
            .Select(c => new KeyValuePair<SpreadsheetImageCellContext, IDynamicDataFieldWithInstance>(
                (SpreadsheetImageCellContext)c.Key, c.Value))
            .ToDictionary(c => c.Key, c => c.Value);

        // Once every image entry has been matched, the remaining shapes are skipped.
        var totalItems = dynamicCellsHash.Count();

        foreach (var shape in shapes)
        {
            if (affectedCells.Count == totalItems)
            {
                return affectedCells.Any(); // Found all companion info strings...No need to scan any more cells
            }

            var curShapeID = shape.Id;

            // The break adds at most one entry per shape: the first one whose ImageId matches.
            foreach (var di in dynamicCellsHash)
            {
                if (di.Key.ImageId == curShapeID)
                {
                    affectedCells[di.Key] = di.Value;
                    break;
                }
            }
        }

        return affectedCells.Any(); // Return if any of the affected cells is a companion info string
    }

    /// <summary>
    /// Gives false when the context is null, when it has no isFirstExecution field, or when that
    /// field cannot be read as a bool.
    /// </summary>
    public static bool GetIsFirstExecution(object commandContext)
    {
        if (commandContext == null)
        {
            return false;
        }

        return TryGetField<bool>(commandContext, "isFirstExecution", out var isFirstExecution) && isFirstExecution;
    }

    /// <summary>
    /// Returns true only when the field exists, its value casts to TField, and the result is not
    /// null; on any failure fieldValue stays default.
    /// </summary>
    private static bool TryGetField<TField>(object obj, string fieldName, out TField? fieldValue)
    {
        fieldValue = default;
        if (obj == null)
        {
            return false;
        }

        var type = obj.GetType();
        FieldInfo? field = null;

        while (type != null && field == null)
        {
            // DeclaredOnly is applied at each level while the loop climbs the base types, because
            // GetField on a derived type does not return private fields declared in its base
            // classes.
            field = type.GetField(fieldName,
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field == null)
            {
                type = type.BaseType;
            }
        }

        if (field == null)
        {
            return false;
        }

        try
        {
            // A value of the wrong type makes the cast throw, which is caught below and gives
            // false.
            fieldValue = (TField)field.GetValue(obj);
            return fieldValue != null;
        }
        catch
        {
            return false;
        }
    }
}
