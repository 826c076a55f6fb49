/*
 * Runs a single ScanOvcOperation on one instrument by wrapping it in an OperationsDriver and a
 * nested DriveInstrumentOperationsCommand. Cancellation can come from the command's own token or
 * from the external token passed in. The progress dialog is turned off until the nested run
 * returns.
 */
using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Dialogs;
using UI.Localization;
using GARSALIA.Logging;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using System.Collections.Generic;

namespace UI.BusinessLogic.Commands.Instruments
{
    public class ScanOvcCommand : CommandWithCubbyResultsBase
    {
        private readonly Instrument _instrument;
        /// <summary>
        /// This token is linked with Do's token, so a cancel from either source stops the scan.
        /// </summary>
        private readonly CancellationToken _externalCancel;
        public override Exception CanExecuteException => null;

        /// <summary>
        /// Starts with no progress dialog; Do switches to the default behaviour only after the
        /// nested run has returned.
        /// </summary>
        private IProgressDialogBehavior _progressDialogBehavior = DoNotShowProgressDialog.Instance;

        public ScanOvcCommand(IFacade facade, Instrument instrument, CancellationToken externalCancel) : base(facade)
        {
            _instrument = instrument;
            _externalCancel = externalCancel;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // Create the operation and driver.
            var scanOperation = new ScanOvcOperation();
            var driver = new OperationsDriver(_instrument, scanOperation);
            var drivers = new List<IOperationsDriver>{driver};

            var driveScanOperationsCommand = new DriveInstrumentOperationsCommand(Facade, drivers, logger, true);

            // The linked source is disposed when the using block ends, once the nested command has
            // returned.
            using (var internalCancel = CancellationTokenSource.CreateLinkedTokenSource(cancelToken, _externalCancel))
            {
                DoNestedCommand(driveScanOperationsCommand, internalCancel.Token);
                _progressDialogBehavior = CreateDefaultProgressDialogBehavior();
            }
        }

        public override bool IsCancelable => true;
        public override IProgressDialogBehavior ProgressDialogBehavior => _progressDialogBehavior;


        /// <summary>
        /// The logger is handed to the nested drive command, so its messages appear under this
        /// command's name.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ScanOvcCommand");

        public override string Description
        {
            get => Strings.Measure_Perimeters;
            set { }
        }
    }
}
