/*
 * Sets a tooling definition's planar offset by swapping the value with a stored one, so Do and
 * Undo share one Swap and two calls leave the value as it began. The value lives on the object
 * currently held in ToolingDefinitionType, so each swap reads and writes through that property at
 * the moment it runs. After each swap the live instrument view model is refreshed if it can be
 * found, and then the refresh callback runs.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings.SettingsModels;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This command sets the planar offset of a tooling definition
    /// </summary>
    public class SetToolingPlanarOffsetCommand : CommandBase
    {
        private readonly ToolingDefinition _toolingDefinition;
        private readonly Action _refreshAction;
        /// <summary>
        /// Holds the offset not applied right now: the new value before Do, the old one after.
        /// </summary>
        private double _otherValue;
        
        public Instrument Instrument { get; }

        public override Exception CanExecuteException =>
            null;

        public SetToolingPlanarOffsetCommand(IFacade facade, Instrument instrument, ToolingDefinition toolingDefinition, double newValue, Action refreshAction) : base(facade)
        {
            _toolingDefinition = toolingDefinition;
            Instrument = instrument;
            _otherValue = newValue;
            _refreshAction = refreshAction;
        }

        private void Swap()
        {
            var prevValue = _toolingDefinition.ToolingDefinitionType.PlanarOffset;
            _toolingDefinition.ToolingDefinitionType.PlanarOffset = _otherValue;
            _otherValue = prevValue;

            var instVm = (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Instrument);
            var liveInstVm = instVm?.LiveInstrumentVM;
            // Null lookups skip only the refresh request.
            if (liveInstVm != null)
                Facade.RequestRefresh(liveInstVm);

            _refreshAction?.Invoke();
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            Swap();
        }

        public override void Undo()
        {
            Swap();
        }


        public override string Description
        {
            get => string.Format(Strings.Set__0_, Strings.Planar_Offset);
            set { }
        }
    }
}
