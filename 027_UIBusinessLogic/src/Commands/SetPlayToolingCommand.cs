/*
 * Command that makes a connected instrument use a requested tooling definition, delegating the
 * change to a nested SetToolingCommand. Do looks for that definition among the live instrument's
 * defined tooling; when none is found it gives the request the next new profile name, registers a
 * copy with the tooling manager and uses the copy. Undo removes any definition it registered and
 * then undoes the nested command.
 */
using System;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings.SettingsModels;

namespace UI.BusinessLogic.Commands
{
    public class SetPlayToolingCommand : CommandBase
    {
        private readonly PlaySetTooling _playToy;
        private readonly GARSALIA.Data.Metrology.Instrument _instrument;
        private readonly ToolingDefinition _toolingDefinition;

        /// <summary>
        /// Non-null only when Do registered a new definition, which tells Undo to remove it.
        /// </summary>
        private ToolingDefinitionBindable _newToolingDefinitionBindable;
        private SetToolingCommand _setToolingCmd;

        public override Exception CanExecuteException => null;

        private ToolingManager ToolingManager => (ToolingManager)Facade.InstManager.ToolingManager;

        public SetPlayToolingCommand(IFacade facade, PlaySetTooling playToy, ToolingDefinition toolingDefinition)
            : base(facade)
        {
            _playToy = playToy;
            _instrument = _playToy.GetData();
            _toolingDefinition = toolingDefinition;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) { throw CanExecuteException; }

            // Null either when no view model comes back or when it has no live instrument; both
            // are reported as not connected.
            var liveInst = ((InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_instrument))?.LiveInstrumentVM;
            if (liveInst == null) { throw new CommandFailureException(string.Format(CommandStrings._0__must_be_connected_, _instrument.Name)); }

            // The match uses ToolingDefinition's equality operator.
            var tooling = liveInst.DefinedTooling.FirstOrDefault(t => t.ToolingDefinition == _toolingDefinition);
            // A None-type request always uses the instrument's own None entry, replacing any
            // earlier match; First throws if the instrument defines none.
            if (_toolingDefinition.ToolingDefinitionType is NoneToolingType) { tooling = liveInst.DefinedTooling.First(t => t.ToolingDefinition.ToolingDefinitionType is NoneToolingType); }

            ToolingDefinition toolingToUse;
            if (tooling == null)
            {
                // The name is assigned on the caller's definition itself before copying, so that
                // object is renamed too.
                _toolingDefinition.ProfileName = AddToolingViewModel.NextNewProfileName(liveInst.DefinedTooling);
                toolingToUse = _toolingDefinition.MakeCopy();
                _newToolingDefinitionBindable = new ToolingDefinitionBindable(Facade, toolingToUse);
                ToolingManager.AddNewToolingDefinition(_newToolingDefinitionBindable);
            }
            else
            {
                toolingToUse = tooling.ToolingDefinition;
            }

            _setToolingCmd = new SetToolingCommand(Facade, _instrument, toolingToUse);
            DoNestedCommand<SetToolingCommand>(_setToolingCmd, cancelToken);
        }

        public override void Undo()
        {
            if (_newToolingDefinitionBindable != null) { ToolingManager.RemoveToolingDefinition(_newToolingDefinitionBindable); }
            // The registered definition is removed before the nested tooling change is undone.
            _setToolingCmd.Undo();
        }

        public override string Description { get; set; }
    }
}
