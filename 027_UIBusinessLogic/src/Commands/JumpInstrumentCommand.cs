/*
 * Moves an instrument's live connection to another instrument record for the same device, one jump
 * per instruction, and makes each destination the measurement target. For each instruction,
 * JumpInstrumentCommand runs a JumpSingleInstrumentCommand and then a SetMeasurementTargetCommand,
 * and keeps both in one list that it undoes and redoes as a unit. Each single jump adds a
 * destination instrument when none is given. It hands the connection over only if the source is
 * connected, and the primary HUD moves with it. Undo hands the connection back before reversing
 * the nested commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class JumpInstrumentCommand : CommandBase, ICreateFeatureThatMightNeedToBeGrouped
    {
        public override Exception CanExecuteException => null;

        /// <summary>
        /// Read after Do, this lists one destination per instruction, including instruments that Do
        /// had to create.
        /// </summary>
        public List<Instrument> DestinationResults => _cmds.OfType<JumpSingleInstrumentCommand>()
            .Select(c => c.DestinationInstrument).ToList();

        private readonly List<CommandBase> _cmds = new List<CommandBase>();
        public JumpInstrumentCommand(IFacade facade, List<JumpInstrumentInstruction> jumpInstructions)
            : base(facade)
        {
            JumpInstructions = jumpInstructions;
        }
        public List<JumpInstrumentInstruction> JumpInstructions { get; }

        public JumpInstrumentCommand(IFacade facade, JumpInstrumentInstruction jumpInstructions)
            : this(facade, jumpInstructions.YieldList())
        {
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            foreach (var jumpInstruction in JumpInstructions)
            {
                var jumpCmd = new JumpSingleInstrumentCommand(Facade, jumpInstruction);
                // The single jump runs before the target command because DestinationInstrument may
                // be null until Do adds a new instrument.
                jumpCmd.Do(cancelToken);
                _cmds.Add(jumpCmd);

                var setTarget = new SetMeasurementTargetCommand(Facade, jumpCmd.DestinationInstrument, null);
                DoNestedCommand(setTarget, cancelToken);
                _cmds.Add(setTarget);
            }
        }

        public override void Undo()
        {
            // Do leaves _cmds in execution order. Undo reverses it in place so the last command is
            // undone first, and Redo reverses it back before redoing, so the list order flips on
            // every call.
            _cmds.Reverse();
            foreach (var cmd in _cmds)
                cmd.Undo();
        }

        public override void Redo()
        {
            _cmds.Reverse();
            foreach (var cmd in _cmds)
                cmd.Redo();
        }

        public override string Description
        {
            get => Strings.Jump_Instrument;
            set { }
        }

        public GroupNodeName GroupType => GroupNodeName.MainInspectionPlan;
    }
    partial class JumpSingleInstrumentCommand : CommandBase
    {
        public Instrument FromInstrument { get; }

        public Instrument DestinationInstrument { get; private set; }

        public override Exception CanExecuteException => null;
        public JumpSingleInstrumentCommand(IFacade facade, JumpInstrumentInstruction jumpInstrumentInstruction)
            : base(facade)
        {
            FromInstrument = jumpInstrumentInstruction.InstrumentFrom;
            DestinationInstrument = jumpInstrumentInstruction.InstrumentTo;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // The source must be wrapped as an instrument view model; otherwise the jump fails
            // before anything changes.
            var sourceVM = Facade.ViewModelManager.WaitForToyToBeWrapped(FromInstrument) as InstrumentToyViewModel
                ?? throw new CommandFailureException(CommandStrings.Need_an_instrument_to_jump_from_);
            // Without a destination, a new instrument for the same device is added to jump to.
            if (DestinationInstrument == null)
            {
                // The new instrument reuses the source's plugin id, instrument id and name, so it
                // passes the match check in TransferConnectionToLiveInstrument.
                var pluginAndInst = new GARSALIA.Instruments.PluginSupport.PluginAndInst(FromInstrument.PluginId, FromInstrument.InstId);
                DestinationInstrument = DoNestedCommand(new AddInstrumentCommand(Facade, pluginAndInst, FromInstrument.Name), cancelToken).NewToy;
            }

            if (sourceVM.Connected)
            {
                TransferConnectionToLiveInstrument(FromInstrument, DestinationInstrument);
            }
            RequestDirtSweep();
        }

        public override void Undo()
        {
            var destVM = (InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(DestinationInstrument);
            if (destVM == null)
                throw new CommandFailureException(CommandStrings.Need_an_instrument_to_jump_from_);
            if (destVM.Connected)
            {

                // The connection goes back before the nested commands are undone, while a
                // destination added by Do is still in place.
                TransferConnectionToLiveInstrument(DestinationInstrument, FromInstrument);
            }
            _nestedCommands.Reverse();
            foreach (var cmd in _nestedCommands)
                cmd.Undo();

            RequestDirtSweep();
        }

        public override void Redo()
        {
            // Undo reversed _nestedCommands, so reversing again restores execution order. Any
            // created destination is redone before the connection is moved to it.
            _nestedCommands.Reverse();
            foreach (var cmd in _nestedCommands)
                cmd.Redo();

            RequestDirtSweep();

            var destVM = (InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(FromInstrument);
            if (destVM == null)
                throw new CommandFailureException(CommandStrings.Need_an_instrument_to_jump_from_);

            if (destVM.Connected)
            {

                TransferConnectionToLiveInstrument(FromInstrument, DestinationInstrument);
            }
        }

        private void TransferConnectionToLiveInstrument(Instrument fromInstrument, Instrument toInstrument)
        {
            if (toInstrument == null)
                throw new CommandFailureException(CommandStrings.Command_Failure);

            var jumpVM = (InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(toInstrument);
            var sourceVM = (InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(fromInstrument);
            // A jump is only allowed between records of the same device, compared by plugin id and
            // instrument id.
            if (jumpVM.Toy.PluginId != sourceVM.Toy.PluginId ||
                jumpVM.Toy.InstId != sourceVM.Toy.InstId)
                throw new CommandFailureException(CommandStrings.Mismatched_instruments_);

            if (sourceVM.JumpInstrument(jumpVM))
            {
                // When JumpInstrument reports success, the primary HUD follows the connection only
                // if there was none or it was the source. A HUD on another instrument is left
                // alone.
                if (Facade.InstManager.PrimaryHudModel == null ||
                    Facade.InstManager.PrimaryHudModel.Equals(sourceVM))
                {
                    Facade.InstManager.PrimaryHudModel = jumpVM;
                }
                jumpVM.LiveInstrumentVM.RequestModelUpdate();
            }
        }

        public override string Description
        {
            get;
            set;
        }
    }
}
