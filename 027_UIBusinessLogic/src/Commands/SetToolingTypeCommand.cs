/*
 * Replaces a tooling definition's ToolingDefinitionType by swapping it with a stored value, so Do
 * and Undo share one Swap and two calls restore the original. The planar and radial offset
 * commands write through ToolingDefinitionType, so swapping the type also changes which offset
 * values those commands read and write. After each swap the live instrument view model gets a
 * refresh request if it is found, and the callback runs.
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
    /// This command sets the tooling type of a tooling definition
    /// </summary>
    public class SetToolingTypeCommand : CommandBase
    {
        private readonly ToolingDefinition _toolingDefinition;
        /// <summary>
        /// The type not currently applied: the requested one before Do, the replaced one after.
        /// </summary>
        private ToolingType _otherValue;
        private readonly Action _refreshAction;
        
        public Instrument Instrument { get; }

        public override Exception CanExecuteException =>
            null;

        public SetToolingTypeCommand(IFacade facade, Instrument instrument, ToolingDefinition toolingDefinition, ToolingType newValue,
            Action refreshAction) : base(facade)
        {
            Instrument = instrument;
            _toolingDefinition = toolingDefinition;
            _otherValue = newValue;
            _refreshAction = refreshAction;
        }

        private void Swap()
        {
            var prevValue = _toolingDefinition.ToolingDefinitionType;
            _toolingDefinition.ToolingDefinitionType = _otherValue;
            _otherValue = prevValue;

            var instVm = (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Instrument);
            var liveInstVm = instVm?.LiveInstrumentVM;
            // A missing view model skips only the refresh request.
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
            get => Strings.Set_Instrument_Tooling;
            set { }
        }
    }
}
