using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Moves the selected drawing items one step forward or backward in stacking order; an item only
/// moves when its neighbour in that direction is not also selected.
/// </summary>
public class MoveDrawingItemsCommand : MoveDrawingItemBaseCommand
{
    private readonly MoveDirection _moveDirection;

    public MoveDrawingItemsCommand(IFacade facade, DrawingToy toy, List<DrawingItemBase> drawingItems,
        MoveDirection direction) : base(facade, toy, drawingItems) => _moveDirection = direction;


    public override void Do(CancellationToken cancelToken = new ())
    {
        if (CanExecuteException != null) { throw CanExecuteException; }

        _oldIndicies = new Dictionary<DrawingItemBase, int>();

        // create list of initial view models with the lowest Z value placed first in the list

        var items = _drawingItems
           .Select(d => Facade.ViewModelManager.ViewModelForToy(d) as DrawingItemBaseToyViewModel)
           .Where(d => d != null).OrderByDescending(d => d.ZIndex)
           .ToList();
        // Forward processes the highest Z first and Backward the lowest first, so the item nearest
        // the edge moves before the ones behind it.
        if (_moveDirection == MoveDirection.Backward) { items.Reverse(); }

        // create list of all drawing view models with the lowest Z value placed first in the list
        var zIndexOrderedViewModels = BuildItemList(_drawingToy);

        // step throu the initial items from lowest to highest
        foreach (var item in items)
        {
            // and get the item in the z order list with the next highest index
            var index = zIndexOrderedViewModels.IndexOf(item);
            // Example: with the selection at list position 3, Forward swaps it with position 2 and
            // Backward with position 4.
            var newIndex = _moveDirection == MoveDirection.Forward ? index - 1 : index + 1; // lower index is lower in view hierarchy
            // A neighbour that is also selected blocks the move, so adjacent selected items keep
            // their order and do not swap with each other.
            if ((newIndex >= 0 && newIndex <= zIndexOrderedViewModels.Count - 1)
                && !items.Contains(zIndexOrderedViewModels[newIndex]))
            {
                // Only items that actually moved get a recorded original position.
                _oldIndicies.Add(item.Toy, index);
                (zIndexOrderedViewModels[index], zIndexOrderedViewModels[newIndex]) = (zIndexOrderedViewModels[newIndex], zIndexOrderedViewModels[index]);
            }
        }

        // The new Z indices are written from the reordered list before the drawing is refreshed.
        UpdateZIndicies(zIndexOrderedViewModels);
        Building.OnToyUpdate(_drawingToy);
    }
}
