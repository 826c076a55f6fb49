/*
 * Debug-only consistency check that every criteria row has the same runtime DataField types in the
 * same positions as the first row. This matches CreateCriteriaWithHeaders, which builds all
 * headers from the first row alone.
 */
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.ViewModels.DynamicFields;

namespace UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.DropContext.Composite;

public static class CriteriaRowValidator
{
    /// <summary>
    /// Because of Conditional("DEBUG"), calls are dropped unless the calling build defines DEBUG,
    /// so release builds never run the check; an empty list makes First throw.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    public static void ValidateRowOrder(IReadOnlyList<CriteriaRowDynamicDataFieldGroup> rows)
    {
        // This function checks that all rows have the same order of DataField types
        // Otherwise it will throw an exception
        var firstRowTypes = rows.First().CriteriaDataFields
            .Select(c => c.DataField.GetType())
            .ToList();

        // SequenceEqual also fails when a row has a different number of fields.
        bool allSameOrder = rows.Skip(1).All(row =>
        {
            var currentTypes = row.CriteriaDataFields
                .Select(c => c.DataField.GetType());
            return currentTypes.SequenceEqual(firstRowTypes);
        });

        if (!allSameOrder)
        {
            throw new System.InvalidOperationException("All rows must have same DataField types in same order");
        }
    }
}
