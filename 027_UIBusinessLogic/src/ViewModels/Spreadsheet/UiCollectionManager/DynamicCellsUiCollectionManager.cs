/*
 * Keeps view models for the DynamicCells entries, ordered by cell context and filtered to the
 * active worksheet, and tracks which cell contexts are selected. Renaming a worksheet re-keys the
 * affected entries and selections and moves the active worksheet along with them.
 */
#region

using System.Collections.ObjectModel;
using System.Reactive.Concurrency;
using UI.BusinessLogic.ViewModels.UiCollection;
using UI.Interfaces.Spreadsheet;

#endregion

namespace UI.BusinessLogic.ViewModels.Spreadsheet.UiCollectionManager;

public class DynamicCellsUiCollectionManager(DynamicCells dynamicCells, IScheduler scheduler)
    : WrappedUiCollectionManager<KeyValuePair<SpreadsheetCellContext, IDynamicDataFieldWithInstance>,
        DynamicCellViewModel>(
        dynamicCells
      , new DynamicCellViewModelWrapper()
      , scheduler
      , OrderBy)
{
    /// <summary>
    /// Selected cell contexts; UpdateSelection replaces the whole contents.
    /// </summary>
    private readonly ObservableCollection<SpreadsheetCellContext> _selectedItems = [];

    private string? _activeWorksheetName;
    public DynamicCells DynamicCells { get; } = dynamicCells;

    /// <summary>
    /// Sorts by the ordering that SpreadsheetCellContext defines.
    /// </summary>
    private static IEnumerable<DynamicCellViewModel> OrderBy(IEnumerable<DynamicCellViewModel> items)
    {
        return items.OrderBy(item => item.Context);
    }

    public string? ActiveWorksheetName
    {
        get => _activeWorksheetName;

        set
        {
            // An unchanged name returns early, so the filter is not reassigned.
            if (_activeWorksheetName == value)
            {
                return;
            }

            _activeWorksheetName = value;

            // The lambda reads the field when it runs, matching each cell's worksheet name against
            // the current active name.
            Filter = item => item.Context.WorksheetName == _activeWorksheetName;
        }
    }


    public void OnWorksheetRenamed(string oldName, string newName)
    {
        // Snapshot first, so the loop can remove and add DynamicCells entries while walking the
        // copy.
        var dynamicCellsToRemove =
            DynamicCells.Where(d => d.Key.WorksheetName == oldName).ToList();


        foreach (var keyValuePair in dynamicCellsToRemove)
        {
            var cellContext = keyValuePair.Key;
            var dynamicDataField = keyValuePair.Value;

            // Only the worksheet name changes; row, column and workbook are kept.
            var newContext = new SpreadsheetCellContext(cellContext.Row, cellContext.Column, newName,
                cellContext.WorkbookName);
            DynamicCells.Remove(cellContext);
            DynamicCells[newContext] = dynamicDataField;

            // The old context is swapped for the new one, so the selection follows the cell; the
            // new entry goes to the end of the collection.
            if (SelectedItems.Contains(cellContext))
            {
                SelectedItems.Remove(cellContext);
                SelectedItems.Add(newContext);
            }
        }

        // Done after re-keying, so the reassigned filter matches the renamed entries.
        if (ActiveWorksheetName == oldName)
        {
            ActiveWorksheetName = newName;
        }
    }

    public ObservableCollection<SpreadsheetCellContext> SelectedItems => _selectedItems;

    /// <summary>
    /// Clears and then adds, so passing an empty sequence clears the selection.
    /// </summary>
    public void UpdateSelection(IEnumerable<SpreadsheetCellContext> selectedCells)
    {
        _selectedItems.Clear();
        _selectedItems.AddRange(selectedCells);
    }
}
