/*
 * Menu action and static helpers that connect instruments and then deal with what the connect left
 * unresolved. CanExecute picks the selected instrument view models other than edge scanners, and
 * OnExecute connects each in turn through ConnectInstrument. ConnectInstrument runs a
 * ConnectInstrumentCommand for one instrument and, from its result lists, asks the user to fix
 * parameters, shows a swap dialog, or warns that a swap is refused. AddDefaultInstrument adds the
 * default instrument from settings and may auto-connect it while an operation grouper captures the
 * commands.
 */
namespace UI.BusinessLogic.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading.Tasks;

    using GARSALIA.Core;
    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology;
    using GARSALIA.Instruments;
    using GARSALIA.Instruments.PluginSupport;

    using UI.BusinessLogic.Bindables.Instruments;
    using UI.BusinessLogic.Helpers;
    using UI.BusinessLogic.ViewModels;
    using UI.BusinessLogic.ViewModels.Toasts;
    using UI.BusinessLogic.ViewModels.Toys;
    using UI.Interfaces;
    using UI.Interfaces.Commands.Base;
    using UI.Interfaces.Data;
    using UI.Localization;
    using Strings = UI.Localization.Strings;
    using UI.Settings;
    using UI.Settings.Base;

    public class ConnectInstrumentUserAction : UserAction
    {
        /// <summary>
        /// Filled by CanExecute and read by OnExecute, so CanExecute must run first and OnExecute
        /// acts on the selection it last saw.
        /// </summary>
        private List<InstrumentToyViewModel> _selectedInsts;

        /// <summary>
        /// Offered only for exactly one selected cubby whose instrument view model has no live
        /// instrument, that is, one not yet connected.
        /// </summary>
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> __, List<Toy> ____)
        {
            if (cubbyVMs.Count == 1)
            {
                var instrumentToyViewModel = (InstrumentToyViewModel)cubbyVMs[0].ToyViewModel;
                if (instrumentToyViewModel.LiveInstrumentVM == null)
                {
                    actionList.Add(new ConnectInstrumentUserAction(facade));
                }
            }
        }

        public ConnectInstrumentUserAction(IFacade facade) : base(facade)
        {
        }

        protected override async Task OnExecute()
        {
            foreach (var selectedInstrument in this._selectedInsts)
            {
                await ConnectInstrument(selectedInstrument, this.Facade);
            }
        }

        protected override bool IsSupportedInSpcSampleContext => true;

        protected override bool CanExecute()
        {
            //don't allow connection for edge scanner
            _selectedInsts = ContextToyViewModels.Cast<InstrumentToyViewModel>().Where(inst => inst.Type != InstType.EdgewiseScanner).ToList();
            // An empty selection passes, since All is true for no elements, and OnExecute then
            // connects nothing.
            return CanConnect(_selectedInsts);
        }

        private static bool CanConnect(IEnumerable<InstrumentToyViewModel> insts)
        {
            // Connectable means no connect or disconnect is in progress and no live view model
            // exists yet.
            return insts.All(instVm => instVm.Type != InstType.EdgewiseScanner && !instVm.ConnectionInProgress && !instVm.DisconnectInProgress && instVm.LiveInstrumentVM == null);
        }

        public static async Task AddDefaultInstrument(IFacade facade)
        {
            var pluginAndInst = OverwriteSettingsProfile<InstrumentAppDefaultSettings>.Instance.DefaultPluginAndInst;
            // An unavailable default plugin ends the method with nothing added.
            if (!InstrumentPluginManager.IsAvailable(pluginAndInst))
            {
                return;
            }

            //starting to group some commands here.
            var operationGrouper = OperationGrouper.CaptureAllCommands(facade, null);

            // Both the add and the optional connect run while the grouper captures commands;
            // Accept with DoNothing ends the capture.
            var addInstCmd = new AddInstrumentCommand(facade, pluginAndInst, null);
            await addInstCmd.Run();

            // Auto-connect needs the license, the auto-connect setting, and a run outside unit
            // tests.
            if (Inspire.IsLicensed && OverwriteSettingsProfile<InstrumentAppDefaultSettings>.Instance.InstrumentAutoConnect && !GARSALIA.Core.Globals.InUnitTest)
            {
                var newInstrument = addInstCmd.NewToy;
                // Waits for the new toy's view model before connecting through it.
                await ConnectInstrument((InstrumentToyViewModel)facade.ViewModelManager.WaitForToyToBeWrapped(newInstrument), facade);
            }

            await operationGrouper.Accept(AcceptAction.DoNothing);
        }

        [Conditional("DEBUG")]
        private static void DebugCheckNoOtherCommandsSwallowed(OperationGrouper operationGrouper)
        {
            bool ContainsAddOrConnectInstrumentCmd(UndoRedoStackItem item)
            {
                var cmd = item.Command;

                //filter out purges from Script Recorded commands
                if (cmd is ILogInternalCommand scriptCmd && scriptCmd.CommandsToScriptRecord.OfType<AddInstrumentCommand>().Any())
                {
                    return true;
                }

                return cmd is ConnectInstrumentCommand ||
                       cmd is AddInstrumentCommand;
            }

            if (operationGrouper.DesiredRunner.Undoer.Undos.Count > 2 || !operationGrouper.DesiredRunner.Undoer.Undos.Any(ContainsAddOrConnectInstrumentCmd))
            {
                //This is a programmer error, thrown immediately for debug assist but does not populate the nice
                //user error method asynchronously as an internal error.
                throw new InvalidOperationException("Should not capture more than 2 commands!! Captured the following: " + string.Join("\n", operationGrouper.DesiredRunner.Undoer.Undos.Select(u => u.Command.GetType().Name)));
            }
        }

        public static async Task ConnectInstrument(InstrumentToyViewModel selectedInstrument, IFacade facade)
        {
            //Silently don't do anything if not licensed.
            if (!Inspire.IsLicensed)
            {
                return;
            }

            // Only one instrument is passed, so each result list holds at most that instrument.
            var connectCommand = new ConnectInstrumentCommand(facade, selectedInstrument.Toy.YieldList());
            await connectCommand.Run();

            foreach (var failure in connectCommand.FailedToConnectInstruments)
            {
                // Reached only for validation failures; if the dialog returns true the method
                // ends, skipping the flag reset at the end.
                if (await ((InstrumentToyViewModel)failure.GetViewModel(facade)).ModifyConnectionOrCancel())
                {
                    return;
                }
            }

            // Check failed with a swap needed, confirm swap needed and attempt swap
            if (connectCommand.InstrumentsThatCanSwap.Any(i => i.Status == hudStatusType.NeedSwapAccessoryOrProject)
                && !GARSALIA.Core.Globals.InUnitTest)
            {
                // A connect that produced no status arguments was recorded as
                // NeedSwapAccessoryOrProject, so it is handled here too.
                var connected = connectCommand.InstrumentsThatCanSwap
                    .Where(i => i.Status == hudStatusType.NeedSwapAccessoryOrProject)
                    .Select(i => i.Instrument).ToList();
                if (connected.Any())
                {

                    foreach (var instrument in connected)
                    {
                        // Don't allow swap if measurements have been taken
                        if (instrument.HasMeasurements())
                        {
                            // Once the instrument has measurements the swap is refused and the
                            // user only gets a warning toast.
                            var message = new ShowToastPayload(CommandStrings.SwapNotAllowed,
                                CommandStrings.SwapNotAllowedAfterMeasurementsTaken, ToastSeverity.Warning);
                            Aggregator?.GetEvent<ShowToastEvent>().Publish(message);
                        }
                        else
                        {
                            var instParams = new List<GARSALIA.Instruments.ConnectionAttributes>();
                            var pluginAndInst = new GARSALIA.Instruments.PluginSupport.PluginAndInst(instrument.PluginId, instrument.InstId);
                            // The swap dialog is offered the discoverable connection parameters
                            // for the instrument's plugin and instrument id.
                            instParams.AddRange(GARSALIA.Instruments.PluginSupport.InstrumentPluginManager.GetDiscoverableConnectionParameters(pluginAndInst));
                            if (!instParams.Any())
                            {
                                // With none found the method returns, skipping any remaining
                                // instruments and the flag reset at the end.
                                return;
                            }

                            var dialogViewModel = new SwapInstrumentDialogViewModel(instParams, instrument);
                            await dialogViewModel.Show();
                        }
                    }
                }

            }
            // Check failed because some where skipped
            else if (connectCommand.Instruments.Any(i => !connectCommand.ConnectedInstruments.Contains(i)))
            {
                // The helper compares the connected list with the instruments that have a recorded
                // status, and each instrument it returns must have a status entry for First below.
                var problemInstruments = ClrExtensions.FindMismatchedElements<Instrument>(connectCommand.ConnectedInstruments, connectCommand.InstrumentsThatCanSwap.Select(c => c.Instrument));

                foreach (var instrument in problemInstruments)
                {
                    if (connectCommand.InstrumentsThatCanSwap.First(i => i.Instrument == instrument).Status != hudStatusType.LiveMode)
                    {
                        // A status other than LiveMode asks the user to edit the connection of the
                        // instrument passed in.
                        await selectedInstrument.ModifyConnectionOrCancel();
                    }

                }

            }

            // Reset after every dialog above so the adornment icon, re-read through the property
            // change, shows the finished attempt.
            selectedInstrument.ConnectionInProgress = false;
            selectedInstrument.RaisePropertyChanged("AdornmentIcon");
        }

        public override string MenuTitle => Strings.Connect;
        public override int Priority => 920;
    }
}
