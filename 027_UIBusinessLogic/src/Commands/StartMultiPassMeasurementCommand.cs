/*
 * Runs an automatic measurement over a list of auto measure points. Do turns the points into
 * instrument operation drivers with an AutoMeasureOperationBuilder. It wraps them in a
 * DriveInstrumentOperationsCommand that shares this class's logger and runs that as a nested
 * command with the caller's cancellation token. IsCancelable reports true, so the run can be
 * cancelled.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class StartMultiPassMeasurementCommand : CommandWithCubbyResultsBase //this is not done via a Stack item but the Drive Instrument does as a nested command
    {
        private readonly List<AutoMeasurePoints> _autoMeasurePoints;
        private DriveInstrumentOperationsCommand _driveInstrumentOperationsCmd;
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(StartMultiPassMeasurementCommand));

        public override Exception CanExecuteException => null;

        public StartMultiPassMeasurementCommand(IFacade facade, List<AutoMeasurePoints> autoMeasurePoints) : base(facade)
        {
            _autoMeasurePoints = autoMeasurePoints;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            var operationsDrivers = InstrumentOperationsBuilder.CreateInstrumentOperationDrivers(_autoMeasurePoints, new AutoMeasureOperationBuilder());

            // A new nested command is built on every Do, replacing any earlier one held in the
            // field.
            _driveInstrumentOperationsCmd = new DriveInstrumentOperationsCommand(Facade, operationsDrivers, logger, false);

            DoNestedCommand(_driveInstrumentOperationsCmd, cancelToken);
        }

        public override bool IsCancelable => true;

        public override string Description
        {
            get => Strings.Automeasure;
            set { }
        }
    }
}
