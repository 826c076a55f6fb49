/*
 * Sets one material modifier on the datums in a given prescribed bucket of several GD&T check
 * toys. The outer command creates one SetSingleDatumsMaterialModifierCommand per check toy, runs
 * them as nested commands and then updates the GDT bucket. Each single command first clears the
 * bucket's existing modifiers with a nested RemoveMaterialModifiersFromDatumBucketCommand, then
 * gives each datum child a new modifier toy. Its Undo clears those again and undoes the remover,
 * which re-applies the old modifier through this same command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SetDatumsMaterialModifierCommand : GDTCommandBase
    {
        private readonly PrescribedChild _datumBucket;
        private List<SetSingleDatumsMaterialModifierCommand> _commands;
        private readonly GDTMatMod _newModifier;
        public override string Description { get; set; } = CommandStrings.Add_Material_Modifier;

        public SetDatumsMaterialModifierCommand(IFacade facade, GDTMatMod newModifier,  PrescribedChild datumBucket,
            IList<GDTCheckToy> checkToys) : base(facade, checkToys)
        {
            _datumBucket = datumBucket;
            _newModifier = newModifier;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // One single command per check toy, kept so that Undo works on the same instances.
            _commands = CheckToys.Select(c => 
                new SetSingleDatumsMaterialModifierCommand(Facade, _newModifier, _datumBucket, c)).ToList();
            foreach (var command in _commands)
            {
                DoNestedCommand(command, cancelToken);
            }
            UpdateGDTBucket();
        }

        public override void Undo()
        {
            // Undone in the same order in which they were done.
            foreach (var command in _commands)
            {
                command.Undo();
            }
            UpdateGDTBucket();
        }
    }

    class SetSingleDatumsMaterialModifierCommand : CommandBase
    {
        private readonly PrescribedChild _datumBucket;
        private GDTMatMod NewModifier { get; }

        public GDTCheckToy CheckToy { get; }
        private RemoveMaterialModifiersFromDatumBucketCommand _removeMatModsFromDatumBucket;

        private Cubby DatumBucket=> CheckToy.GetPrescribedChildOrAdd(_datumBucket);

        public override Exception CanExecuteException
        {
            get
            {
                // Checked per check toy; a locked one makes this command's Do throw.
                if (DatumBucket == null)
                    return new CommandFailureException(CommandStrings.Invalid_Inputs_);
                if (!CheckToy.Locked)
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public SetSingleDatumsMaterialModifierCommand(IFacade facade, GDTMatMod newModifier, 
            PrescribedChild datumBucket, GDTCheckToy checkToy) :
            base(facade)
        {
            _datumBucket = datumBucket;
            NewModifier = newModifier;
            CheckToy = checkToy;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }
            //Clear out own mod on DatumBucket
            _removeMatModsFromDatumBucket = new RemoveMaterialModifiersFromDatumBucketCommand(Facade, _datumBucket, CheckToy.YieldList())
            {BlockSweeps = true};
            // BlockSweeps is set on each nested remover here, including this one whose Undo later
            // requests a dirt sweep.
            DoNestedCommand(_removeMatModsFromDatumBucket, cancelToken);

            // Only children whose Data is ICanBeDatum get the modifier. One GDTMatModToy instance
            // is created and passed to each such datum through SetSpecificSingleChild.
            var datums = DatumBucket.Data.Children.Where(c => c.Data is ICanBeDatum);
            var matModConstraint = new GDTMatModToy {Mod = NewModifier};
            foreach (var datum in datums)
                datum.SetSpecificSingleChild(matModConstraint);
        }

        public override void Undo()
        {
            //Clear out possibly new mod on DatumBucket
            var toyRemover = new RemoveMaterialModifiersFromDatumBucketCommand(Facade, _datumBucket, CheckToy.YieldList())
            { BlockSweeps = true };
            // The fresh remover takes away what Do added. Undoing the original remover then
            // re-applies, through a nested SetDatumsMaterialModifierCommand, the first modifier
            // each check toy had before Do, or None if it had none.
            DoNestedCommand(toyRemover, CancellationToken.None);
            _removeMatModsFromDatumBucket.Undo();
        }

        public override string Description { get; set; }
    }
}
