/*
 * Sets the radial offset of a tooling definition by swapping it with a stored value. Do and Undo
 * both call Swap, so each call flips between the two values. The offset is read and written
 * through whatever object ToolingDefinitionType holds when Swap runs. After each swap the live
 * instrument view model, if it can be found, gets a refresh request, and the refresh callback runs
 * when one was given.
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
    /// This command sets the radial offset of a tooling definition
    /// </summary>
    public class SetToolingRadialOffsetCommand : CommandBase
    {
        private readonly ToolingDefinition _toolingDefinition;
        private readonly Action _refreshAction;
        /// <summary>
        /// The offset not currently applied: the requested value before Do, the replaced value
        /// after it.
        /// </summary>
        private double _otherRadialOffset;
        public Instrument Instrument { get; }

        public override Exception CanExecuteException =>
            null;

        public SetToolingRadialOffsetCommand(IFacade facade, Instrument instrument, ToolingDefinition toolingDefinition, double newValue, Action refreshAction) : base(facade)
        {
            Instrument = instrument;
            _toolingDefinition = toolingDefinition;
            _otherRadialOffset = newValue;
            _refreshAction = refreshAction;
        }

        private void Swap()
        {
            var prevOffset = _toolingDefinition.ToolingDefinitionType.RadialOffset;
            _toolingDefinition.ToolingDefinitionType.RadialOffset = _otherRadialOffset;
            _otherRadialOffset = prevOffset;

            var instVm = (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Instrument);
            // A null view model or live view model skips only the refresh request; the callback
            // still runs.
            var liveInstVm = instVm?.LiveInstrumentVM;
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
            get => string.Format(Strings.Set__0_, Strings.Radial_Offset);
            set { }
        }
    }
}
