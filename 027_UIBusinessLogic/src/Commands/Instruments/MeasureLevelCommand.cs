/*
 * Checks that an instrument is connected before taking a level measurement. Do fails quietly when
 * the instrument has no instrument view model. It throws a command failure when there is no live
 * instrument. Undo removes the first created cubby with a nested delete, and Redo reverses that
 * delete.
 */
using System;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.Commands.Instruments
{
    public class MeasureLevelCommand : CommandWithCubbyResultsBase
    {
        public override Exception CanExecuteException => null;

        public Instrument Instrument { get; }

        private ICommandBase _deleteCmd;

        public MeasureLevelCommand(IFacade facade, Instrument inst)
            : base(facade)
        {
            Instrument = inst;
        }

        /// <summary>
        /// The progress dialog is shown at once rather than after a delay.
        /// </summary>
        public override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();

        public override bool IsCancelable => true;

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // With no instrument view model, the command sets LastResult to false and returns
            // without an error.
            if (this.Facade.ViewModelManager.ViewModelForToy(Instrument) is IInstrumentToyViewModel vm == false)
            {
                LastResult = false;
                return;
            }

            // Having a view model is not enough; a missing live instrument means the instrument is
            // not connected, and that is reported as a failure.
            if (((LiveInstrumentViewModel)vm.LiveInstrument)?.LiveInstrument is null)
            {
                throw new CommandFailureException(string.Format(CommandStrings._0__must_be_connected_, Instrument.Name));
            }
        }

        public override void Undo()
        {
            // The delete command is kept because Redo needs to undo this exact deletion. Redo
            // therefore needs Undo to have run first.
            _deleteCmd = new DeleteCommand(Facade, FirstNewCubbyCreated.Yield(), DeletionMode.Default);
            DoNestedCommand(_deleteCmd, CancellationToken.None);
        }

        public override void Redo()
        {
            _deleteCmd.Undo();
        }

        public override string Description
        {
            get => CommandStrings.Measure_Level;
            set { }
        }
    }
}
