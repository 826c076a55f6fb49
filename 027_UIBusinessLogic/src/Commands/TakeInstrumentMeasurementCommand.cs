/*
 * Takes a single measurement on the instrument held by a cubby. Do waits until the cubby's toy has
 * a view model and then calls TakeMeasurement on its live instrument. When that call returns
 * false, Do throws CommandFailureException with an empty message. The command reports itself as
 * not undoable.
 */
using System;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class TakeInstrumentMeasurementCommand : CommandBase
    {    
        public override Exception CanExecuteException => null;

        public TakeInstrumentMeasurementCommand(IFacade facade, Cubby instrumentCubby) : base(facade)
        {
            InstrumentCubby = instrumentCubby;
        }

        public Cubby InstrumentCubby { get; private set; }

        protected override bool Undoable => false;


        public override void Do(CancellationToken cancelToken = default)
        {
            var instVm = Facade.ViewModelManager.WaitForToyToBeWrapped(InstrumentCubby.GetToy()) as InstrumentToyViewModel;
            var result = instVm.LiveInstrumentVM.LiveInstrument.TakeMeasurement();
            // A false result is turned into an exception, so callers see the failure by catching
            // it.
            if (!result)
            {
                throw new CommandFailureException("");
            }
        }


        public override string Description
        {
            get => CommandStrings.Take_Measurement;
            set { }
        }

    }
}
