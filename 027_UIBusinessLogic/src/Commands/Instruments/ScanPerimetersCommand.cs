/*
 * Measures perimeters by turning each scan instruction set into operation drivers with
 * ScanInstrumentOperationBuilder. All of the drivers are run through one nested
 * DriveInstrumentOperationsCommand. If the builder returns no drivers, the command fails before
 * anything is driven. The run can be cancelled, and the progress dialog is shown at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using GARSALIA.Data.Metrology.Play_Toys;

namespace UI.BusinessLogic.Commands.Instruments
{
    public class ScanPerimetersCommand : CommandWithCubbyResultsBase
    {
        private readonly List<ScanInstructionSetToy> _instructions;
        /// <summary>
        /// Stored so the nested drive command stays with this command after Do.
        /// </summary>
        private DriveInstrumentOperationsCommand _driveScanOperationsCommand;

        public override Exception CanExecuteException => null;

        public ScanPerimetersCommand(IFacade facade, List<ScanInstructionSetToy> instructions) : base(facade)
        {
            _instructions = instructions;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            var perimeterScanDrivers = InstrumentOperationsBuilder.CreateInstrumentOperationDrivers<ScanInstructionSetToy, IInstrumentOperation>(
                _instructions, new ScanInstrumentOperationBuilder());

            // An empty driver list becomes a user-facing command failure instead of an empty run.
            if (!perimeterScanDrivers.Any())
            {
                throw new CommandFailureException(CommandStrings.No_Perimeters_to_Measure_);
            }

            _driveScanOperationsCommand = new DriveInstrumentOperationsCommand(Facade, perimeterScanDrivers, logger, false);

            DoNestedCommand(_driveScanOperationsCommand, cancelToken);
        }

        public override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();

        public override bool IsCancelable => true;

        /// <summary>
        /// The logger is handed to the nested drive command, which logs under the name given here.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MeasurePerimeterCommand");

        public override string Description
        {
            get => Strings.Measure_Perimeters;
            set { }
        }
    }
}
