/*
 * Adds a measurement cycle to a point group measurement and runs a nested
 * AddPlayMeasurementTargetCommand on it. When the measurement has an instrument, it also runs a
 * nested SetMeasurementTargetCommand. The new cycle becomes the selected cycle in the
 * measurement's view model, and Undo and Redo move that selection back and forth. Each
 * SetSelectedCycle call stores the previously selected cycle in _previousSelection: Do saves A and
 * selects C, Undo saves C and selects A, and Redo saves A and selects C again.
 */
using System;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class AddMeasurementCycleCommand : CommandWithToyResult<PointGroupMeasurementCycle>
    {
        private PointGroupMeasurementCycle _previousSelection;
        public override Exception CanExecuteException => null;

        private readonly PointGroupMeasurement _ptGroupMeasurement;

        public AddMeasurementCycleCommand(IFacade facade, PointGroupMeasurement ptGroupMeasurement) : base(facade)
        {
        	_ptGroupMeasurement = ptGroupMeasurement;
		}

		public override void Do(CancellationToken cancelToken = new CancellationToken())
		{
		    // AutoMeasurePoints groups name cycles with the pass noun, and other groups use the
		    // check string; either way "1" is appended.
		    var cyclePrefix = _ptGroupMeasurement is AutoMeasurePoints
		        ? CommandStrings.Pass_Noun
		        : Strings.Check;

            var newCubby = _ptGroupMeasurement.AddMeasurementCycle(cyclePrefix + "1");

		    AddToUndo(newCubby, cancelToken);
		    var newCycle = (PointGroupMeasurementCycle) newCubby.Data;
			var cpc = new AddPlayMeasurementTargetCommand(Facade, newCycle);
			DoNestedCommand(cpc, cancelToken);
			
			var inst = _ptGroupMeasurement.GetInstrument();
			// With no instrument, the cycle is added without a SetMeasurementTargetCommand.
			if (inst != null)
			{
			    var mtc = new SetMeasurementTargetCommand(Facade, inst, newCycle, false, false);
			    DoNestedCommand(mtc, cancelToken);
			}

            SetSelectedCycle(newCycle);
		    RequestDirtSweep();
		}

        public override void Undo()
        {
            // The selection is switched back before base.Undo removes the cycle.
            SetSelectedCycle(_previousSelection);
            base.Undo();
        }

        public override void Redo()
        {
            base.Redo();               
            // The selection is set only after base.Redo has restored the cycle, and NewToy
            // supplies that cycle.
            SetSelectedCycle(NewToy);
        }

        public override string Description
        {
            get => CommandStrings.Add_Measurement_Cycle;
            set { }
        }

        private void SetSelectedCycle(PointGroupMeasurementCycle newCycle)
        {
            // This waits until the measurement has a view model and casts it to
            // IPointGroupMeasurementViewModel; the current selection is saved before it is
            // overwritten.
            var pgmVm = (IPointGroupMeasurementViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_ptGroupMeasurement);
            _previousSelection = pgmVm.MeasurementCycleViewModels.SelectedCycle;
            pgmVm.MeasurementCycleViewModels.SelectedCycle = newCycle;
            Facade.RequestRefresh(pgmVm);
        }
    }
}
