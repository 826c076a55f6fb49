/*
 * Pastes the clipboard's contents under a chosen parent toy as one undoable command, and picks
 * that parent for callers. Do records each clipped toy's current name, then runs a nested
 * MoveCommand for cut data or a CopyCommand for copied data, and keeps it in _commands. Undo
 * undoes the stored commands and then renames any clipped toy whose name has changed back to the
 * recorded one. GetTrueParentToy is static and is called before the command is built, to turn a
 * right-clicked cubby into a parent that can take the pasted items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Localization;
using Localizable = UI.Localization.Strings;
using CommandStrings = UI.Localization.CommandStrings;
using UI.Interfaces.Data;
using UI.Settings.Base;
using UI.Settings;



namespace UI.BusinessLogic.Commands
{
    public class PasteFromClipboardCommand : CommandBase
    {
        /// <summary>
        /// If an item is renamed in the paste command, this list will track the original names,
        /// so that the original names can be restored if the change is undone in the course of
        /// undoing the operation.
        /// </summary>
        private readonly List<Tuple<Toy, string>> _originalNames = [];

        /// <summary>
        /// These are the commands that must be executed as part of completing the paste injunction
        /// </summary>
        private readonly List<ICommandBase> _commands = [];

        private Toy _newParentToy;

        public override Exception CanExecuteException => null;

        public override string Description { get; set; } = Localizable.Paste;

        public PasteFromClipboardCommand(IFacade facade, Toy newParentToy) : base(facade)
        {
            _newParentToy = newParentToy;
        }

        public override void Do(CancellationToken cancelToken = new())
        {
            // With no parent given, the paste goes under the building's data node toy.
            if (_newParentToy == null)
                _newParentToy = Building.DataNode.GetToy();

            // An empty clipboard fails the command before any name is recorded or any nested
            // command runs.
            if (!Facade.ClipboardBucket.HasData)
                throw new CommandFailureException(CommandStrings.NoDataToPaste);

            GarsaliaThreadSafeList<Cubby> clipboardContents = Facade.ClipboardBucket.Contents;

            // Names are captured before the move or copy runs, so Undo can compare them with the
            // names the toys have afterwards.
            foreach (var clip in clipboardContents)
            {
                var toy = clip.GetToy();
                _originalNames.Add(new Tuple<Toy, string>(toy, toy.Name));
            }

            ICommandBase command = Facade.ClipboardBucket.FromCut
                ? new MoveCommand(Facade, clipboardContents, _newParentToy)
                : new CopyCommand(Facade, clipboardContents, _newParentToy);

            DoNestedCommand(command, cancelToken);

            // Cut markers are cleared only after a move, so a copied clipboard keeps its state and
            // can be pasted again.
            if (command is MoveCommand)
                Facade.ClipboardBucket.RemoveCutMarkers();

            _commands.Add(command);

            RequestDirtSweep();
        }

        /// <inheritdoc />
        public override void Undo()
        {
            // List.Reverse reorders _commands in place, so Undo and Redo each flip the stored
            // order; with the single command Do adds, the order makes no difference.
            _commands.Reverse();
            foreach (var command in _commands) 
                command.Undo();

            foreach (var original in _originalNames)
            {
                var toy = original.Item1;
                var originalName = original.Item2;
                // Only toys whose name now differs from the recorded one get a rename, so
                // unchanged toys produce no nested command.
                if (toy.Name == originalName) continue;
                var renameCommand = new RenameToyCommand(Facade, toy, originalName, false);
                DoNestedCommand(renameCommand, CancellationToken.None);
            }

            RequestDirtSweep();
        }

        /// <inheritdoc />
        public override void Redo()
        {
            _commands.Reverse();
            foreach (var command in _commands)
                command.Redo();

            RequestDirtSweep();
        }

        public static async Task<Toy> GetTrueParentToy(List<Cubby> cubbiesToMoveOrCopy, Cubby requestedParent, IFacade facade)
        {

            Toy selectedToy = requestedParent.GetToy();

            // If every cubby's parent already equals the selected toy, that toy is returned
            // unchanged.
            if (cubbiesToMoveOrCopy.All(cub => cub.GetParent() == selectedToy)) return selectedToy;

            if (selectedToy is IComputable c)
            {
                // A frame wizard construction offers its primary, secondary and origin buckets; other
                // computables offer those prescribed inputs that are shown in the tree and are
                // drillable containers.
                List<Toy>? options = c is Construction { Behavior: FrameWizardBehavior } construction
                    ? [
                        construction.GetPrescribedChildsToy(PrescribedChild.Points).GetPrescribedChildsToy(PrescribedChild.Primary),
                        construction.GetPrescribedChildsToy(PrescribedChild.Points).GetPrescribedChildsToy(PrescribedChild.Secondary),
                        construction.GetPrescribedChildsToy(PrescribedChild.Points).GetPrescribedChildsToy(PrescribedChild.Origin)
                    ]

                    : c.GetPrescribedInputs().Select(b => new
                    {
                        b,
                        cubby = c.GetPrescribedChild(b)
                    })
                        .Select(a => new
                        {
                            cubby = a.cubby,
                            cubbyVm = a.cubby.GetViewModel(facade)
                        }).Where(a => a.cubbyVm?.IsIncludedInTree == true)
                        .Select(a => a.cubby?.GetToy())
                        .Where(t => t is IDrillableContainer)
                        .ToList();

                // With exactly one option the user is not asked; zero or several options go to the
                // resolver, which returns null when nothing is chosen.
                if (options.Count == 1) return options[0];

                return (await AmbiguityResolver.Solve(options.Select(facade.ViewModelManager.ViewModelForToy).Where(bucketVm => bucketVm != null)))?.GetToy();
            }
            else
            {
                if (selectedToy is IDrillableContainer) return selectedToy;
                // A selection that is neither computable nor drillable retries from the first
                // holder of its parent's toy, walking up until a usable container is found.
                return await GetTrueParentToy(cubbiesToMoveOrCopy, requestedParent.GetParent().GetToy().GetFirstHolderOfMe(), facade);
            }

        }

        public override string IconResource => "PasteIcon";
    }
}
