/*
 * Connects a list of instruments through their view models, sorting each into connected or
 * failed-validation, and records a connection status for every instrument that reached a connect
 * call. Parameters are validated first, and an instrument that fails goes to
 * FailedToConnectInstruments without a connect attempt. For each success a
 * SetMeasurementTargetCommand is queued and run nested only after the whole loop. Undo reverses
 * those target commands, disconnects ConnectedInstruments through a nested
 * DisconnectInstrumentCommand and clears the done flag so Do can run again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Managers;
using UI.Localization;
using Point = System.Windows.Point;

namespace UI.BusinessLogic.Commands
{
    public class ConnectInstrumentCommand : CommandBase
    {
        /// <summary>
        /// Checked first by Do; a license that blocks instrument connection makes the command fail
        /// rather than skip.
        /// </summary>
        public override Exception CanExecuteException
        {
            get
            {
                return ProviderStubHub.Entitlement.IsBlockingInstrumentConnection ? new CommandFailureException(CommandStrings.License_does_not_include_connecting_to_instruments) : null;
            }
        }

        public override string Description { get; set; } = Strings.Connect_To_Instrument;
        
        /// <summary>
        /// Rebuilt by each Do, so Undo reverses exactly the target commands the last Do queued.
        /// </summary>
        private List<SetMeasurementTargetCommand> _setMeasurementTargets = new List<SetMeasurementTargetCommand>();
        /// <summary>
        /// Set once Do passes its guards, so a second Do without an Undo in between does nothing.
        /// </summary>
        private bool _done;
        /// <summary>
        /// Becomes true only after a connect call succeeds; Undoable reads it.
        /// </summary>
        private bool _canUndo;

        public ConnectInstrumentCommand(IFacade facade, List<Instrument> instruments) : base(facade)
        {
            FailedToConnectInstruments = new List<Instrument>();
            InstrumentsThatCanSwap = new List<(Instrument, hudStatusType)>();
            ConnectedInstruments = new List<Instrument>();
            Instruments = instruments;
        }

        public List<Instrument> Instruments { get; set; }

        public List<Instrument> ConnectedInstruments { get; set; }

        public List<Instrument> FailedToConnectInstruments { get; set; }

        protected override bool Undoable => this._canUndo;

        /// <summary>
        /// One entry per instrument that reached a connect call; skipped instruments and validation
        /// failures have none.
        /// </summary>
        public List<(Instrument Instrument, hudStatusType Status)> InstrumentsThatCanSwap { get; }

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(ConnectInstrumentCommand));

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (this.CanExecuteException != null)
            {
                throw this.CanExecuteException;
            }

            // Unlike the entitlement check, a missing license returns silently and leaves every
            // list empty.
            if (!Inspire.IsLicensed)
            {
                return;
            }

            if (this._done)
            {
                return;
            }
            
            this._done = true;
            this._setMeasurementTargets = new List<SetMeasurementTargetCommand>();
            foreach (var instrument in Instruments)
            {
                // An instrument whose view model cannot be obtained is logged and left out of
                // every result list.
                var instrumentViewModel = this.Facade.ViewModelManager.WaitForToyToBeWrapped(instrument) as InstrumentToyViewModel;
                if (instrumentViewModel == null)
                {
                    logger.Error("Viewmodel for instrument in ConnectInstrumentCommand was null!");
                    continue;
                }

                // Already connected instruments are recorded nowhere, so Undo does not disconnect
                // them.
                if (instrumentViewModel.Connected)
                {
                    continue;
                }

                instrumentViewModel.ConnectionInProgress = true;

                var connectionAttributes = instrumentViewModel.ConnectionAttributes;

                bool failedConnection = false;

                if (connectionAttributes.HasConnectionParameters)
                {
                    // Plain parameters must all be valid; only then is the selected selectable
                    // parameter checked, and a null selection passes.
                    if (connectionAttributes.Parameters.Where(p => !(p is SelectableConnectionParameter)).Any(c => !c.IsValid()))
                    {
                        //something wrong with current connection parameters for standard types
                        failedConnection = true;
                    }
                    else if (connectionAttributes.Selected != null && !connectionAttributes.Selected.ConnectionParameter.IsValid())
                    {
                        //something wrong with selected one of the selectable connection parameters
                        failedConnection = true;
                    }
                }

                if (!failedConnection)
                {
                    logger.Debug("ConnectInstrumentCommand calling View Model Connect");

                    bool connect;
                    StatusChangedEventArgs args;
                    try
                    {
                        connect = instrumentViewModel.Connect(out args); // possible CPU hog! 

                    }
                    catch
                    {
                        // The flag is cleared before rethrowing; the loop stops here, so later
                        // instruments are not attempted and no queued target command runs.
                        instrumentViewModel.ConnectionInProgress = false;
                        throw new CommandFailureException(CommandStrings.Connection_Failure__Check_Configuration_);
                    }

                    instrumentViewModel.LiveInstrumentVM.WaitForInstrumentChanges(); //potential CPU issue if we have to wait for  the UI VM to catch up (I didn't know this was possible)

                    //this stuff doesn't need to happen on the CommandRunner thread, but since we are also in this if-statement, I didn't want to dsplit it up.

                    if (connect)
                    {
                        this._canUndo = true;
                        // Settings come from the primary HUD model's measurement controller when
                        // present, otherwise from the measurement manager, and are copied to the
                        // new connection only when a projection mode is selected.
                        var projectionSettings = this.Facade.InstManager.PrimaryHudModel?.MeasurementController?.ProjectionSettings ?? this.Facade?.MeasurementManager.ProjectionSettings;
                        var currentMode = projectionSettings?.SelectedProjectionMode;
                        if (currentMode != null)
                        {
                            var plane = projectionSettings?.ProjectionPlane;
                            instrumentViewModel.MeasurementController.SetProjectionSettings(currentMode.Value, plane);
                        }
                        this._setMeasurementTargets.Add(new SetMeasurementTargetCommand(this.Facade, instrument, null, false, false));
                        ConnectedInstruments.Add(instrument);
                    }
                    else
                    {
                        // Dropping the live view model makes the instrument read as unconnected to
                        // checks that test LiveInstrumentVM for null.
                        instrumentViewModel.LiveInstrumentVM.Dispose();
                        instrumentViewModel.LiveInstrumentVM = null;
                        LastResult = false;
                    }

                    // This is so that we can catch large errors later (i.e Instrument Swap)
                    this.InstrumentsThatCanSwap.Add(args != null ? (instrument, args.hudStat) : (instrument, hudStatusType.NeedSwapAccessoryOrProject));
                }
                else
                {
                    // Left for the caller to resolve, as ConnectInstrumentUserAction does through
                    // ModifyConnectionOrCancel.
                    FailedToConnectInstruments.Add(instrument);
                }

                instrumentViewModel.ConnectionInProgress = false;
            }
            foreach (var setMeasurementTargetCommand in this._setMeasurementTargets)
            {
                // Running these nested places them under this command, and the cancel token is
                // passed to each.
                this.DoNestedCommand(setMeasurementTargetCommand, cancelToken);
            }
            this.RequestDirtSweep();
        }

        public override void Undo()
        {
            foreach (var setMeasurementTargetCommand in this._setMeasurementTargets)
            {
                setMeasurementTargetCommand.Undo();
            }
            
            // ToList gives the disconnect command its own list, apart from ConnectedInstruments.
            var disconnectCommand = new DisconnectInstrumentCommand(this.Facade, this.ConnectedInstruments.ToList());
            this.DoNestedCommand(disconnectCommand, CancellationToken.None);
            this._done = false;
            this.RequestDirtSweep();
        }
        
        public override IProgressDialogBehavior ProgressDialogBehavior
        {
            get
            {
                // Keeps the base behavior but has the progress dialog shown as soon as the command
                // starts.
                return base.ProgressDialogBehavior.ShowsDialogImmediately();
            }
        }
    }
}
