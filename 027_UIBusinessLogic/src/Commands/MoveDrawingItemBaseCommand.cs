/*
 * Shared base for commands that restack drawing items. Positions are indices into a front-to-back
 * list of a drawing's item view models, with index 0 as the item of highest ZIndex. Subclasses
 * fill _oldIndicies in Do, and Undo uses it to reinsert the items where they were. After any
 * change the ZIndex values are rewritten densely from 0 at the back.
 */
namespace UI.BusinessLogic.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology;
    using UI.BusinessLogic.Base;
    using UI.BusinessLogic.ViewModels.Toys.Drawings;
    using UI.Interfaces.Data;
    using UI.Localization;

    public abstract class MoveDrawingItemBaseCommand : CommandBase
    {
        protected DrawingToy _drawingToy;
        protected List<DrawingItemBase> _drawingItems;
        /// <summary>
        /// Maps each moved item to its position in the front-to-back list before the move; it must
        /// be filled before Undo runs.
        /// </summary>
        protected Dictionary<DrawingItemBase, int> _oldIndicies;

        /// <summary>
        /// Static so menu actions can check locking before creating a command; a locked drawing or
        /// any locked item blocks the move.
        /// </summary>
        public static bool CanExecute(DrawingToy toy, List<DrawingItemBase> items)
        {
            return InnerCanExecuteException(toy, items) == null;
        }

        private static Exception InnerCanExecuteException(DrawingToy toy, List<DrawingItemBase> items)
        {
            if (toy.Locked || items.Any(t => t.Locked))
            {
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }

            return null;
        }

        public override Exception CanExecuteException => InnerCanExecuteException(_drawingToy, _drawingItems);

        public MoveDrawingItemBaseCommand(IFacade facade, DrawingToy drawingToy, List<DrawingItemBase> items)
            : base(facade)
        {
            _drawingToy = drawingToy;
            _drawingItems = items;
        }

        public override void Undo()
        {
            // Sorting by old position ascending means each insertion lands at its final index;
            // earlier insertions only fill lower slots.
            var items = _oldIndicies
                .OrderBy(i => i.Value)
                .Select(i => (DrawingItemBaseToyViewModel)Facade.ViewModelManager.ViewModelForToy(i.Key))
                .ToList();

            // all other items that aren't the ones in this command.
            List<DrawingItemBaseToyViewModel> otherItems = BuildItemList(_drawingToy).Except(items).ToList();

            foreach (var i in items)
            {
                int index = _oldIndicies[i.Toy];
                // An index past the end is appended; an index equal to Count is handled by Insert,
                // which adds at the end.
                if (index > otherItems.Count)
                {
                    otherItems.Add(i);
                }
                else
                {
                    // Example: the moved items were B at 1 and D at 3 and the others are now [A,
                    // C, E]; inserting B at 1 gives [A, B, C, E], then D at 3 gives [A, B, C, D,
                    // E].
                    otherItems.Insert(index, i);
                }
            }

            UpdateZIndicies(otherItems);

            Building.OnToyUpdate(_drawingToy);
        }

        public override string Description
        {
            get { return CommandStrings.Change_Drawing_Item_Layer; }

            set
            {
            }
        }

        /// <summary>
        /// Returns an empty list when the drawing is null; otherwise the children whose view models
        /// are drawing items, sorted front to back.
        /// </summary>
        protected List<DrawingItemBaseToyViewModel> BuildItemList(Toy drawingToy)
        {
            var items = new List<DrawingItemBaseToyViewModel>();
            if (drawingToy != null)
            {
                items.AddRange(drawingToy.GetChildren().Select(t => t.GetToy().GetViewModel(Facade)).OfType<DrawingItemBaseToyViewModel>().Where(t => t != null).ToList());
            }

            items.Sort(new SortByZIndex());
            return items;
        }

        protected void UpdateZIndicies(List<DrawingItemBaseToyViewModel> sortedList)
        {
            // Reverses the caller's list in place, so the last (back-most) item gets ZIndex 0.
            // Example: [X, Y, Z] front to back becomes X=2, Y=1, Z=0.
            sortedList.Reverse();

            for (int x = 0; x < sortedList.Count; x++)
            {
                sortedList[x].ZIndex = x;
            }
        }

        protected class SortByZIndex : IComparer<DrawingItemBaseToyViewModel>
        {
            /// <summary>
            /// Sorts by ZIndex in descending order; equal ZIndex values compare as 0, and List.Sort
            /// does not keep their relative order.
            /// </summary>
            int IComparer<DrawingItemBaseToyViewModel>.Compare(DrawingItemBaseToyViewModel a, DrawingItemBaseToyViewModel b)
            {
                if (a.ZIndex > b.ZIndex)
                {
                    return -1;
                }
                else if (a.ZIndex < b.ZIndex)
                {
                    return +1;
                }

                return 0;
            }
        }
    }
}
