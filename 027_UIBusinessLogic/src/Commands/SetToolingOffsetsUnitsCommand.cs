/*
 * Sets the unit that a tooling definition's offsets are displayed in by swapping DisplayAs with a
 * stored unit, so one Swap method serves both Do and Undo. The stored unit starts as the new unit.
 * Each swap applies it and keeps the unit it replaced, so two swaps return to the start. After
 * each swap the instrument's live view model is refreshed when it can be found, and the caller's
 * callback runs.
 */
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using System.Threading;
using UnitType = GARSALIA.Core.UnitOfLength.UnitType;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Settings.SettingsModels;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This command sets the display units of a tooling definition
    /// </summary>
    public class SetToolingOffsetsUnitsCommand : CommandBase
    {
        /// <summary>
        /// The unit not currently applied: the new one before Do, the earlier one after.
        /// </summary>
        private UnitType _otherUnit;
        private readonly ToolingDefinition _toolingDefinition;
        private readonly Action _refreshAction;
        
        public Instrument Instrument { get; }

        public override Exception CanExecuteException =>
            null;

        public SetToolingOffsetsUnitsCommand(IFacade facade, Instrument instrument, ToolingDefinition toolingDefinition, UnitType newUnit, Action refreshAction) : base(facade)
        {
            _toolingDefinition = toolingDefinition;
            _otherUnit = newUnit;
            Instrument = instrument;
            _refreshAction = refreshAction;
        }

        private void Swap()
        {
            var prevUnit = _toolingDefinition.DisplayAs;
            _toolingDefinition.DisplayAs = _otherUnit;
            _otherUnit = prevUnit;

            // A missing view model or live view model skips only the refresh request.
            var instVm = (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Instrument);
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
            get => string.Format(Strings.Set__0_, CommandStrings.Display_Units);
            set { }
        }
    }
}
