/*
 * Swaps the last sticky geometry behavior held by an instrument's measurement controller,
 * remembering the previous one so Undo can put it back. Both Do and Undo reach the controller
 * through the instrument's view model.
 */
using GARSALIA.Data.Metrology;
using System;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using CommandStrings = UI.Localization.CommandStrings;

namespace UI.BusinessLogic.Commands
{
    public class SetLastStickyThingCommand : CommandBase
    {
        private readonly Instrument _instrument;
        private GeometryBehavior _previousStickyBehavior;
        private readonly GeometryBehavior _newStickyBehavior;

        /// <summary>
        /// No lock check applies, so the command can always execute.
        /// </summary>
        public override Exception CanExecuteException => null;

        public SetLastStickyThingCommand(IFacade facade, Instrument instrument, GeometryBehavior newStickyBehavior) : base(facade)
        {
            _newStickyBehavior = newStickyBehavior;
            _instrument = instrument;
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (_instrument == null)
            {
                // A missing instrument fails Do before any view-model lookup.
                throw new CommandFailureException(CommandStrings.Command_Failure);
            }

            // Blocks until the instrument has a view model; the cast assumes it is an
            // InstrumentToyViewModel.
            var instrumentVm = (InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_instrument);
            IMeasurementController measurementController = instrumentVm.MeasurementController;
            // Captured before overwriting, because Undo writes this value back.
            _previousStickyBehavior = measurementController.LastStickyBehavior;
            measurementController.LastStickyBehavior = _newStickyBehavior;
        }

        public override void Undo()
        {
            var instrumentVm = (InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_instrument);
            IMeasurementController measurementController = instrumentVm.MeasurementController;
            measurementController.LastStickyBehavior = _previousStickyBehavior;
        }

        /// <summary>
        /// Provides a description of the current Command.
        /// </summary>
        public override string Description { get => string.Empty; set { } }
    }
}
