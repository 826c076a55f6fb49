/*
 * Moves a set of drawing items to one position in the drawing's front-to-back list while keeping
 * their relative order. Do records each item's old position for the base class's Undo, removes the
 * items, inserts them as a block at the target index (adjusted for the removals) and rewrites
 * ZIndex values.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    public class MoveDrawingItemToLayerCommand : MoveDrawingItemBaseCommand
    {
        private readonly int _newIndex;

        public MoveDrawingItemToLayerCommand(DrawingToy drawingToy, List<DrawingItemBase> items, int newIndex, IFacade facade)
            : base(facade, drawingToy, items)
        {
            _newIndex = newIndex;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            _oldIndicies = new Dictionary<DrawingItemBase, int>();
            // Ordering by descending ZIndex keeps the moved items in their current front-to-back
            // order when they are inserted as a block.
            var items = _drawingItems
                .Select(d => Facade.ViewModelManager.ViewModelForToy(d) as DrawingItemBaseToyViewModel)
                .Where(d => d != null)
                .OrderByDescending(d => d.ZIndex)
                .ToList();

            List<DrawingItemBaseToyViewModel> sortedList = BuildItemList(_drawingToy);
            int tempNewIndex = _newIndex;

            // keep track of initial z indicies
            foreach (var item in items)
            {
                int z = sortedList.IndexOf(item);
                _oldIndicies.Add(item.Toy, z);
                // Each moved item that sits before the target shifts the target left by one once
                // it is removed. Example: in [A, B, C, D, E], moving B (1) and D (3) to 4 gives an
                // adjusted index of 2; the remaining [A, C, E] becomes [A, C, B, D, E].
                if (_newIndex > z)
                {
                    tempNewIndex--;
                }
            }

            // remove items before we insert them
            sortedList = sortedList.Except(items).ToList();

            // -1 means send to back, and an index at or past the end also appends.
            if (tempNewIndex == -1 || tempNewIndex >= sortedList.Count())
            {
                sortedList.AddRange(items);
            }
            else
            {
                sortedList.InsertRange(tempNewIndex, items);
            }

            UpdateZIndicies(sortedList);
            Building.OnToyUpdate(_drawingToy);
        }
    }
}
