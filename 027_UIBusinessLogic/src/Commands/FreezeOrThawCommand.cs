/*
 * Freezes or thaws a list of computable toys as one undoable step. Do widens the list with the
 * GeometryConstructionGDTCheck toys under each toy's GDT bucket, then drops toys already in the
 * target state. If no toys remain, the command marks itself not undoable and stops.
 * SetItemsToFrozenOrThawed toggles alignments through a nested SetAlignmentActiveCommand and all
 * other toys through the compute engine. Undo calls it with the state flipped and Redo with the
 * state unchanged, both over the trimmed list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Localization;
using System.Linq;

namespace UI.BusinessLogic.Commands
{
    public class FreezeOrThawCommand : CommandBase
    {
        private readonly bool _forceExecute;
        private readonly Func<string> _description;

        public override Exception CanExecuteException
        {
            get
            {
                // Any locked toy blocks the command unless forceExecute is set. Entries that are
                // not Toy count as unlocked.
                if (_forceExecute || !ToysToFreezeOrThaw.Any(t => (t as Toy)?.Locked ?? false))
                {
                    return null;
                }

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }


        public List<IComputable> ToysToFreezeOrThaw { get; }
        public bool Freeze { get; }


        public static bool CanSetVisibility(IToyViewModel toyVm)
        {
            return toyVm.VisibilityState != VisibilityState.HiddenWithParent;
        }

        /// <summary>
        /// Cleared by Do when nothing needs changing, so Undoable reports false for a no-op.
        /// </summary>
        private bool _undoable = true; 
        
        public FreezeOrThawCommand(IFacade facade, List<IComputable> toysToFreezeOrThaw, bool freeze, bool forceExecute=false, Func<string> description=null)
            : base(facade)
            {
                ToysToFreezeOrThaw = toysToFreezeOrThaw;
                Freeze = freeze;
                _forceExecute = forceExecute;
                _description = description;
            }

        protected override Boolean Undoable => base.Undoable && _undoable;

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            List<IComputable> toysToAdd = new List<IComputable>();
            foreach (var toy in ToysToFreezeOrThaw)
            {
                var bucket = toy as IGDTBucket;
                if (bucket == null) continue;
                GdtNode gdtBucket = bucket.GetGDTBucket();

                if (gdtBucket != null)
                {
                    toysToAdd.AddRange(gdtBucket.GetDescendentToysOfType<GeometryConstructionGDTCheck>());
                }
            }
            
            // ToysToFreezeOrThaw holds the caller's list reference, so the added checks and the
            // removals below also change the caller's list.
            ToysToFreezeOrThaw.AddRange(toysToAdd);

            // Iterates backwards so RemoveAt does not shift entries still to be visited; for
            // example, removing index 3 leaves indices 0 to 2 in place.
            for (int i = ToysToFreezeOrThaw.Count - 1; i >= 0; i--)
            {
                if (ToysToFreezeOrThaw[i].IsFrozen == Freeze)
                {
                    ToysToFreezeOrThaw.RemoveAt(i);
                }
            }
            

            if (!ToysToFreezeOrThaw.Any())
            {
                _undoable = false;
                return;
            }

            SetItemsToFrozenOrThawed(Freeze, cancelToken);
        }

        public override void Undo()
        {
            SetItemsToFrozenOrThawed(!Freeze, CancellationToken.None);
        }

        public override void Redo()
        {
            SetItemsToFrozenOrThawed(Freeze, CancellationToken.None);
        }

        private void SetItemsToFrozenOrThawed(bool freezing, CancellationToken cancelToken)
        {
            // Freezing demands a sweep before any state changes, while thawing only requests one
            // after every toy has been thawed.
            if (freezing)
            {
                Facade.DemandSweep();
            }

            foreach (var toy in ToysToFreezeOrThaw)
            {
                if (toy is Alignment alignment)
                {
                    // Alignments are frozen by deactivating them, so active is the inverse of
                    // freezing.
                    var command = new SetAlignmentActiveCommand(Facade, alignment, !freezing);
                    DoNestedCommand(command, cancelToken);
                }
                else 
                {
                    Building.ComputeEngine.SetFrozen(toy, freezing);
                }
            }

            if (!freezing)
            {
                Facade.RequestSweep();
            }
        }

        public override string Description
        {
            // A caller-supplied description takes precedence; otherwise the text follows Freeze.
            // The setter ignores assignments.
            get => _description != null ? _description(): Freeze ? Strings.Freeze : Strings.Thaw;
            set { }
        }
    }
}
