using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Data.Metrology;
using UI.Injection;

namespace UI.BusinessLogic.Commands.Instruments
{
    /// <summary>
    /// Decides which of an instrument's operations can be driven right now. RunChecks first needs a
    /// live connection. It then asks each operation that has its own pre-flight check whether it
    /// can run. Operations that pass go into Runnable; those that fail are kept together with their
    /// message factories. GetFailureMessages and ToastAnyWarnings turn those failures into text for
    /// the user. The results build up across calls, so each check needs a fresh instance, which is
    /// how OperationsDriver.CanDrive uses it.
    /// </summary>
    public class DriverPreFlightCheck
    {
        private readonly Instrument _instrument;
        private readonly List<IInstrumentOperation> _operations;
        private readonly List<IInstrumentOperation> _runnable = new List<IInstrumentOperation>();
        /// <summary>
        /// The messages are stored as Func&lt;string&gt; and are built only when they are invoked
        /// for display.
        /// </summary>
        private readonly List<(IInstrumentOperation op, List<Func<string>> errs)> _unrunnable = new List<(IInstrumentOperation op, List<Func<string>> errs)>();

        public DriverPreFlightCheck(Instrument instrument, List<IInstrumentOperation> operations)
        {
            _instrument = instrument;
            _operations = operations;
        }

        public InstrumentConnectionStatus InstrumentConnectionStatus { get; private set; }
        public bool CanDrive => _runnable.Any();
        public List<IInstrumentOperation> Runnable => _runnable;

        /// <summary>
        /// Returns false with Runnable empty when the instrument is not connected. Otherwise it
        /// returns true if at least one operation passed.
        /// </summary>
        public bool RunChecks(IFacade facade)
        {
            if (!InstrumentConnectionCheck(facade))
            {
                return false;
            }

            // Only run runnnable instruction
            foreach (IInstrumentOperation operation in _operations)
            {
                if(CanDriveOperation(operation))
                {
                    _runnable.Add(operation);
                }
            }

            return CanDrive;
        }

        private bool InstrumentConnectionCheck(IFacade facade)
        {
            // The status is stored even on failure, so GetFailureMessages can report the
            // connection problem.
            var connectionStatus = ConnectionHelper.ConnectionCheck(facade, _instrument);
            InstrumentConnectionStatus = connectionStatus;
            return connectionStatus.Connected;
        }

        private bool CanDriveOperation(IInstrumentOperation operation)
        {
            // Operations without IHavePreFlightCheck are always runnable. Those with it are
            // checked against the live instrument view model found by the connection check.
            if (operation is IHavePreFlightCheck onlyRunIfConditions)
            {
                var status = onlyRunIfConditions.PreFlightCheck(InstrumentConnectionStatus.LiveInstrumentVm);
                if (!status.CanDrive)
                {
                    _unrunnable.Add((operation, status.FailureMessages));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Needs RunChecks to have run first, because it reads the connection status that RunChecks
        /// sets. When the instrument is not connected, only the connection message is returned.
        /// </summary>
        public string GetFailureMessages()
        {
            if (!InstrumentConnectionStatus.Connected)
            {
                return InstrumentConnectionStatus.MustBeConnectedMessage(_instrument.Name);
            }

            string newLine = Environment.NewLine;
            // Each failed operation produces one block of lines, and the blocks are joined with
            // newlines.
            var operationFailureStrings = _unrunnable.Select(GetOperationFailureMessage);
            var failureString = string.Join(newLine, operationFailureStrings);
            return string.Join(newLine, failureString);
        }

        private string GetOperationFailureMessage((IInstrumentOperation op, List<Func<string>> errs) failure)
        {
            var operationFailures = failure.errs.Select(i => i.Invoke());
            return string.Join(Environment.NewLine, operationFailures);
        }

        /// <summary>
        /// Publishes one warning toast per operation that cannot run, with an empty title. The
        /// event aggregator comes from the IoC container.
        /// </summary>
        public void ToastAnyWarnings()
        {
            // Emit warnings first. This may not be desired.
            foreach (var failure in _unrunnable)
            {
                string operationFailureWarning = GetOperationFailureMessage(failure);
                string newLine = Environment.NewLine;
                string warningString = string.Join(newLine, operationFailureWarning);
                var payload = new ShowToastPayload(string.Empty, warningString, ToastSeverity.Warning);
                IoC.Current.Container.GetInstance<Prism.Events.IEventAggregator>()
                    .GetEvent<ShowToastEvent>().Publish(payload);
            }
        }
    }
}
