/*
 * Keeps the dynamic cell store in step with spreadsheet commands by pairing each cell change with
 * the command object that caused it. The Enqueue methods only record pending operations in a queue
 * and leave the store untouched. A later TryLinkCommandToOperation, or TryLinkImageToOperation for
 * images, matches them to a command, applies them and pushes the pair onto the linked stack;
 * OnClearCells instead links at once. OnUndo and OnRedo move pairs between the linked and undone
 * stacks and run the matching side on the store, and every new link empties the undone stack.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using UI.BusinessLogic.Commands.Spreadsheet.ModifyDynamicCells.Operations;
using UI.BusinessLogic.Commands.Spreadsheet.SynchronizeTelerikCommands;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.Commands.Spreadsheet.SynchronizeTelerikCommands;

/// <summary>
/// This class maintains an association between specific telerik commands that occur and the business based
/// operations that are performed interacting with the undoable blocks of cells.
/// </summary>
public class DynamicCellOperationsSynchronizer
{
    private static readonly GARSALIA.Logging.ILogIt logger = GARSALIA.Logging.LogItFactory.Instance.GetLogger(nameof(DynamicCellOperationsSynchronizer));

    public DynamicCells DynamicCells { get; private set; }

    /// <summary>
    /// Applied pairs, newest on top; OnUndo takes from here and OnRedo puts back.
    /// </summary>
    private Stack<LinkedTelerikCommandWithOperation> _linkedOperations = new();
    /// <summary>
    /// Pairs taken back by OnUndo, kept for OnRedo until LinkOperation or ClearRedoCommands empties
    /// the stack.
    /// </summary>
    private Stack<LinkedTelerikCommandWithOperation> _undoneOperations = new();
    /// <summary>
    /// Operations recorded by the Enqueue methods but not yet applied or tied to a command, in
    /// arrival order.
    /// </summary>
    private Queue<IModifyDynamicCellsOperation> _unlinkedOperations = new();
    /// <summary>
    /// Anchor cell and field of the last chart field enqueued; a later chart field replaces it.
    /// </summary>
    private (SpreadsheetCellContext, IDynamicDataFieldWithInstance)? _unlinkedChartField;

    public DynamicCellOperationsSynchronizer(DynamicCells dynamicCells) => DynamicCells = dynamicCells;

    /// <summary>
    /// Gathers the cells of every pending operation and asks the adapter whether the command
    /// touches them. Command objects already in either stack are skipped, and the remaining pending
    /// operations that share a cell are linked. Returns true only when something was linked and
    /// applied.
    /// </summary>
    public bool TryLinkCommandToOperation(object telerikCommand, ITextCommandContextAdapter hasCellsAdapter)
    {
        using var _ = LogStats();

        var unlinkedCellsAffected = _unlinkedOperations.ToArray().SelectMany(u => u.AffectedDataFields).ToList();
        if (!unlinkedCellsAffected.Any())
        {
            logger.Debug("No dynamicCells modified. No operations to link.");
            return false;
        }

        // When ContainsCells returns false nothing is linked; otherwise its out list, not the full
        // pending list, is what the queue is matched against.
        if (!hasCellsAdapter.ContainsCells(unlinkedCellsAffected, out var affectedCells)) { return false; }

        logger.Debug($"Checking if TelerikCommand needs to be linked. Affected cells: {unlinkedCellsAffected.Count}");
        // Commands are compared by reference, so the same instance is never linked twice nor
        // linked while it waits for redo.
        if (IsCommandAlreadyProcessed(telerikCommand)) { return false; }

        return TryLinkToNextMatchingOperation(telerikCommand, affectedCells);
    }

    private bool IsCommandAlreadyProcessed(object telerikCommand)
    {
        if (_linkedOperations.Any(r => telerikCommand == r.TelerikCommand))
        {
            logger.Debug("Command already linked, skipping");
            return true;
        }

        if (_undoneOperations.Any(c => c.TelerikCommand == telerikCommand))
        {
            logger.Debug("Command is in undone operations, skipping");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Takes every pending operation that shares a cell with the command, in queue order, removes
    /// it from the queue and links the set as one unit. Example: pasting Y over a cell holding X
    /// queues Remove(X) then Add(Y). Both match, so do removes X and sets Y, and undo removes Y and
    /// then restores X.
    /// </summary>
    private bool TryLinkToNextMatchingOperation(object telerikCommand, List<SpreadsheetCellContext> affectedCells)
    {
        if (_unlinkedOperations.Count == 0)
        {
            logger.Debug("No unlinked operations to associate");
            return false;
        }

        // We will already have found the operations in the correct order required by the Stack so we get all matching
        // operations if the Command effects multiple cells this way.
        var findAllMatchingOperations = new List<IModifyDynamicCellsOperation>();
        foreach (var op in _unlinkedOperations)
        {
            // Contains relies on SpreadsheetCellContext equality; operations with no shared cell
            // stay queued for a later command.
            if (op.AffectedDataFields.Any(affectedCells.Contains))
            {
                findAllMatchingOperations.Add(op);
            }
        }

        if (findAllMatchingOperations.Count == 0)
        {
            logger.Debug("No matching operations found");
            return false;
        }

        foreach (var op in findAllMatchingOperations)
        {
            // Rebuilds the queue without this operation, compared by reference, and keeps the
            // others in their original order.
            _unlinkedOperations = new Queue<IModifyDynamicCellsOperation>(_unlinkedOperations.Where(o => o != op));
        }

        // Composite if applicable
        IModifyDynamicCellsOperation operation = findAllMatchingOperations[0];
        // A single match is linked as is; several are wrapped so that one undo or redo reverses
        // them all together.
        if (findAllMatchingOperations.Count > 1)
        {
            operation = new ModifyDynamicCellsComposite(findAllMatchingOperations);
        }

        var potentiallyComposedOperation = new LinkedTelerikCommandWithOperation(telerikCommand, operation);

        LinkOperation(potentiallyComposedOperation);

        return true;
    }

    /// <summary>
    /// The operation is applied before it is recorded, so the store already reflects the command
    /// once the pair is on the linked stack. A new action leaves undone pairs with nothing to redo
    /// onto, so the redo stack is emptied.
    /// </summary>
    private void LinkOperation(LinkedTelerikCommandWithOperation linkedOperation)
    {
        linkedOperation.OnDo(DynamicCells);
        _linkedOperations.Push(linkedOperation);
        _undoneOperations.Clear(); // clear the redo operations
    }

    /// <summary>
    /// This is called from within Telerik based commands, it hangs onto the cells cleared by the user
    /// and binds it to a command so the undo/redo knows how to handle reinstating them on demand.
    /// </summary>
    /// <param name="telerikCommand"></param>
    /// <param name="cellsToClear"></param>
    public void OnClearCells(object telerikCommand, SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> cellsToClear)
    {
        using var _ = LogStats();

        // Unlike the Enqueue path, this skips the queue: the cells leave the store right away and
        // the pair goes straight onto the linked stack.
        var deleteOperation = new LinkedTelerikCommandWithOperation(telerikCommand, ModifyDynamicCellsOperation.Remove(cellsToClear));
        LinkOperation(deleteOperation);
    }

    private void EnqueueOperation(IModifyDynamicCellsOperation operation)
    {
        if (operation == null) return;
        _unlinkedOperations.Enqueue(operation);
        logger.Debug($"Unlinked operation added: {operation}, Queue Count: {_unlinkedOperations.Count}");
    }

    /// <summary>
    /// Chooses the operation from the field and the store's current contents. A chart field goes to
    /// the chart slot, a cell already in the store gets a Replace that remembers the old field for
    /// undo, and any other cell gets a plain Add.
    /// </summary>
    public void EnqueueNewDynamicFieldOperation(SpreadsheetCellContext c, IDynamicDataFieldWithInstance newDynamicDataField)
    {
        using var _ = LogStats();

        logger.Debug($"Setting cell [{c.Row},{c.Column}] to new DynamicDataField: {newDynamicDataField}");
        if (newDynamicDataField is IDynamicChartDataField dynamicChartDataField)
        {
            EnqueueDynamicChartField(c, dynamicChartDataField);
        }
        else if (DynamicCells.TryGetValue(c, out var oldDynamicDataField))
        {
            EnqueueOperation(ModifyDynamicCellsOperation.Replace(c, oldDynamicDataField, newDynamicDataField));
        }
        else
        {
            EnqueueOperation(ModifyDynamicCellsOperation.Add(c, newDynamicDataField));
        }
    }

    public void EnqueueClearCellsOperation(SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> cellsToClear)
    {
        using var _ = LogStats();

        logger.Debug($"Attempting to clear cells {string.Join(", ", cellsToClear.Select(c => c.Key.ToShortString()))}");
        EnqueueOperation(ModifyDynamicCellsOperation.Remove(cellsToClear));
    }

    public void EnqueueCutCellsOperation(SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> cutCells)
    {
        using var _ = LogStats();

        EnqueueOperation(ModifyDynamicCellsOperation.Remove(cutCells));
    }

    /// <summary>
    /// Each pasted cell becomes its own queue entries: a Remove of the field currently stored
    /// there, if any, followed by an Add of the pasted field. Only the store is checked, not
    /// operations still waiting in the queue.
    /// </summary>
    public void EnqueuePasteCellsOperation(SortedDictionary<SpreadsheetCellContext, IDynamicDataFieldWithInstance> pasteCells)
    {
        using var _ = LogStats();

        foreach (var p in pasteCells)
        {
            if (DynamicCells.TryGetValue(p.Key, out var n))
            {
                // We are about to overwrite an existing cell. We need to handle the existing cell data.
                EnqueueOperation(ModifyDynamicCellsOperation.Remove(p.Key, n));
            }
            EnqueueOperation(ModifyDynamicCellsOperation.Add(p.Key, p.Value));
        }
    }

    /// <summary>
    /// Moves the newest linked pair to the undone stack and runs its undo side on the store; with
    /// an empty linked stack it only logs.
    /// </summary>
    public void OnUndo()
    {
        using var _ = LogStats();
        if (_linkedOperations.Count > 0)
        {
            var linkedOperation = _linkedOperations.Pop();
            if (linkedOperation != null)
            {
                _undoneOperations.Push(linkedOperation);
                linkedOperation.OnUndo(DynamicCells);
                logger.Debug($"Executed undo operation: {linkedOperation}");
            }
            else { logger.Debug("No associated command found for undo operation"); }
        }
        else
        {
            logger.Debug("No linked operations available for undo");
        }
    }

    /// <summary>
    /// Mirror of OnUndo: reapplies the most recently undone pair and returns it to the linked
    /// stack.
    /// </summary>
    public void OnRedo()
    {
        using var _ = LogStats();

        if (_undoneOperations.Count > 0)
        {
            var poppedRedo = _undoneOperations.Pop();
            poppedRedo.OnDo(DynamicCells);
            _linkedOperations.Push(poppedRedo);
            logger.Debug($"Executed redo operation: {poppedRedo}");
        }
        else
        {
            logger.Debug("No undone commands available for redo operation");
        }

    }

    public void ClearRedoCommands()
    {
        using var _ = LogStats();
        _undoneOperations.Clear();
    }

    /// <summary>
    /// Forgets all history and pending changes, including the chart slot, but leaves the store's
    /// contents as they are.
    /// </summary>
    public void ClearRecordedCommands()
    {
        using var _ = LogStats();
        _linkedOperations.Clear();
        _unlinkedOperations.Clear();
        _undoneOperations.Clear();
        _unlinkedChartField = null;
    }

    /// <summary>
    /// Swaps in an empty store; the stacks, the queue and the chart slot are not touched here.
    /// </summary>
    public void OnUnload()
    {
        using var _ = LogStats();
        DynamicCells = new DynamicCells();
    }

    /// <summary>
    /// Only the latest chart field is kept, keyed by its anchor cell; the image id is not known
    /// here and is added when the image command is linked.
    /// </summary>
    private void EnqueueDynamicChartField(SpreadsheetCellContext c, IDynamicChartDataField newDynamicDataField)
    {
        using var _ = LogStats();

        // The chart field is the anchor cell, this will only work currently if they only have one image per anchor cell.
        if (newDynamicDataField is not IDynamicDataFieldWithInstance d)
        {
            return;
        }

        _unlinkedChartField = (c, d);
    }

    /// <summary>
    /// Method handling the placement of an image into the spreadsheet. Images use a different method than cell commands
    /// </summary>
    /// <param name="telerikCommand"></param>
    /// <param name="imageAdapter"></param>
    /// <returns></returns>
    public bool TryLinkImageToOperation(object telerikCommand, IImageCommandContextAdapter imageAdapter)
    {
        using var _ = LogStats();

        LinkedTelerikCommandWithOperation potentialLinkedOperation = null;
        // When the image is neither being added nor removed, potentialLinkedOperation stays null
        // and nothing is linked.
        if (imageAdapter.BeingAdded)
        {
            // An image can only be added after a chart field was enqueued; the pending anchor and
            // the adapter's image id together form the image cell key.
            if (_unlinkedChartField == null)
            {
                return false;
            }

            var cellOperation = ModifyDynamicCellsOperation.Add(
                new SpreadsheetImageCellContext(_unlinkedChartField.Value.Item1, imageAdapter.ImageId),
                _unlinkedChartField.Value.Item2);

            potentialLinkedOperation = new LinkedTelerikCommandWithOperation(telerikCommand, cellOperation);
        }
        else if (imageAdapter.BeingRemoved)
        {
            // Finds the first image cell with a matching ImageId; its current field is read from
            // the store so that undo can put it back.
            var matching = DynamicCells.Select(d => d.Key)
                .OfType<SpreadsheetImageCellContext>()
                .FirstOrDefault(c => c.ImageId == imageAdapter.ImageId);

            if (matching == null)
            {
                return false;
            }

            var cellOperation = ModifyDynamicCellsOperation.Remove(matching, DynamicCells[matching]);

            potentialLinkedOperation = new LinkedTelerikCommandWithOperation(telerikCommand, cellOperation);
        }

        if (potentialLinkedOperation == null)
        {
            return false;
        }

        LinkOperation(potentialLinkedOperation);
        // Any linked image command uses up the pending chart field, whether it added or removed an
        // image.
        _unlinkedChartField = null;
        return true;
    }

    /// <summary>
    /// Each public method holds the returned trace through using var _ until it returns; the
    /// caller's name is filled in by CallerMemberName.
    /// </summary>
    private DisposableTrace LogStats([CallerMemberName] string callerName = "") => new(logger, GetCollectionStats, callerName);

    private string GetCollectionStats()
    {
        return $"_linked: {_linkedOperations.Count}, " +
               $"_unlinkedOperations: {_unlinkedOperations.Count}, " +
               $"_undoneOperations: {_undoneOperations.Count},";

    }
}

/// <summary>
/// An POCO class that holds the association between a single Operation and a single TelerikCommand
/// </summary>
public class LinkedTelerikCommandWithOperation
{
    private static readonly GARSALIA.Logging.ILogIt logger = GARSALIA.Logging.LogItFactory.Instance.GetLogger(nameof(LinkedTelerikCommandWithOperation));

    [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "This class is trying to hide as much as possible from the public")]
    public IModifyDynamicCellsOperation Operation { get; }
    public object TelerikCommand { get; }

    public LinkedTelerikCommandWithOperation(object telerikCommand, IModifyDynamicCellsOperation operation)
    {
        logger.Info($"LinkedTelerikCommandWithOperation created: command: {telerikCommand}, operation: {operation}");
        Operation = operation;
        TelerikCommand = telerikCommand;
    }

    /// <summary>
    /// Runs the operation on a thread-pool task and blocks until it finishes; an exception inside
    /// the operation reaches the caller wrapped in an AggregateException by Wait.
    /// </summary>
    public void OnDo(DynamicCells d) => Task.Run(() => Operation.OnDo(d)).Wait();

    public void OnUndo(DynamicCells d) => Task.Run(() => Operation.OnUndo(d)).Wait();

    public override string ToString()
    {
        return $"{Operation} | {TelerikCommand.GetType().Name}";
    }
}
