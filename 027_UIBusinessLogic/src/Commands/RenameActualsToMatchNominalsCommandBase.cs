/*
 * Shared steps for commands that rename actual toys to match their nominals. A subclass records
 * sibling names with PutAllSiblingsInDictionary, calls RenameToysToGuids, then
 * FindUniqueNameAndChange for each actual, and finally AfterDo. _originalNames carries the names
 * between those steps and loses each entry once its toy is renamed.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Toasts;
using CommandStrings = UI.Localization.CommandStrings;
using UI.BusinessLogic.ViewModels.Base;
using System.Threading;
using System;

namespace UI.BusinessLogic.Commands
{
    public abstract class RenameActualsToMatchNominalsCommandBase : CommandBase
    {
        /// <summary>
        /// Turns true only after a nested rename runs, so a command that changed no names is not
        /// undoable.
        /// </summary>
        private bool _canUndo;

        protected override bool Undoable => _canUndo;

        protected abstract InputBucket Container { get; }

        private readonly List<RenameToyCommand> _renameCommands = new List<RenameToyCommand>();
        protected Dictionary<Toy, string> _originalNames = new Dictionary<Toy, string>();

        protected RenameActualsToMatchNominalsCommandBase(IFacade facade) : base(facade) { }

        protected bool BeforeDo()
        {
            if (Container == null)
            {
                // Records the failure instead of throwing; the subclass then returns without
                // renaming anything.
                LastResult = false;
                LastException = new CommandFailureException("Container cannot be null!");
                return false;
            }

            return true;
        }

        protected void AfterDo()
        {
            // Change any nominals that couldn't take the name they were supposed to
            foreach (var toyToRename in _originalNames.Keys.ToList())
            {
                // Keys were copied because each call removes its entry. The siblings left here get
                // their own names back, plus "*" if an actual now holds that name.
                var proposedName = _originalNames[toyToRename];
                FindUniqueNameAndChange(toyToRename, proposedName);
            }
            _originalNames = null; // Clean up our cache, to reduce junk left over in undo

            if (_canUndo)
                RequestDirtSweep();
        }

        protected void PutAllSiblingsInDictionary(Toy candidateToy)
        {
            foreach (var cubby in candidateToy.GetCubbiesWhoHoldMe())
            {
                foreach (var toy in cubby.Parent.GetDirectChildToys())
                {
                    // A toy already recorded keeps its first recorded name.
                    if (!_originalNames.ContainsKey(toy))
                        _originalNames.Add(toy, toy.Name);
                }
            }
        }

        protected void FindUniqueNameAndChange(Toy toyToRename, string proposedName)
        {
            if (!_originalNames.ContainsKey(toyToRename))
            {

                // An absent toy was never recorded, was dropped as a nominal, or was already
                // renamed, so the user is warned and nothing changes.
                var toast = new ShowToastPayload(CommandStrings.ActualIsOwnNominal, Interfaces.ToastSeverity.Failure);
                GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(toast);

                return;
            }

            while (!toyToRename.WillNameBeUniqueInFirstHolderLocation(proposedName))
            {
                // Example: a sibling holding "P1" makes this try "P1*", then "P1**", until the
                // name is free.
                proposedName += "*";
            }

            // The original name goes back first so the nested rename records it as the old name.
            // An unchanged name creates no command.
            toyToRename.Name = _originalNames[toyToRename];
            if (!string.Equals(toyToRename.Name, proposedName))
            {
                var renameCommand = new RenameToyCommand(Facade, toyToRename, proposedName, false);
                DoNestedCommand(renameCommand, CancellationToken.None);
                _canUndo = true;
                _renameCommands.Add(renameCommand);
            }
            _originalNames.Remove(toyToRename); // Once found, don't try to rename again
        }

        protected void RenameToysToGuids()
        {
            foreach (var toy in _originalNames.Keys)
            {
                // Unique temporary names free every recorded name for the actuals. These
                // assignments are not recorded as commands.
                toy.Name = Guid.NewGuid().ToString();
            }
        }

        public override void Undo()
        {
            // Reversing in place runs Undo last-to-first; Redo reverses again to restore the
            // original order.
            _renameCommands.Reverse();
            foreach (var renameCommand in _renameCommands)
            {
                renameCommand.Undo();
            }

            RequestDirtSweep();
        }

        public override void Redo()
        {
            _renameCommands.Reverse();
            foreach (var renameCommand in _renameCommands)
            {
                renameCommand.Redo();
            }

            RequestDirtSweep();
        }
    }
}
