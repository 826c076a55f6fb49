/*
 * Switches the connected instrument between scanning and probing as an undoable command. Do works
 * only on the instrument shown as the primary HUD and records the live view model's current
 * method. It does nothing when that method already matches the request. Otherwise it calls the
 * matching switch and fails with a message if the switch returns false. Undo calls the switch back
 * to the recorded method and sets MeasurementMethod explicitly.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class SetMeasurementMethodCommand : CommandBase
{
    public override string Description { get; set; } = PropertyStrings.Set_Measurement_Method;
    /// <summary>
    /// Captured in Do. It equals MeasurementMethod when Do made no change, and that makes Undo a
    /// no-op.
    /// </summary>
    private LiveInstrumentViewModel.ScanOrProbeOption _previousScanOrProbeOption;

    public SetMeasurementMethodCommand(IFacade facade, Instrument instrument, LiveInstrumentViewModel.ScanOrProbeOption scanOrProbe) : base(facade)
    {
        ConnectedInstrument = instrument;
        MeasurementMethod = scanOrProbe;
    }

    public override Exception CanExecuteException => null;

    public Instrument ConnectedInstrument { get; set; }

    public LiveInstrumentViewModel.ScanOrProbeOption MeasurementMethod { get; set; }

    public override void Do(CancellationToken cancelToken = default)
    {
        InstrumentToyViewModel instrumentViewModel = (InstrumentToyViewModel)ConnectedInstrument.GetViewModel(Facade);
        // Compared by reference, so a different instrument or a missing primary HUD fails the
        // command.
        if (Facade.InstManager.PrimaryHudModel != instrumentViewModel)
        {
            throw new CommandFailureException(string.Format(CommandStrings._0__must_be_connected_,
                                                            ConnectedInstrument.Name));
        }

        _previousScanOrProbeOption = instrumentViewModel.LiveInstrumentVM.MeasurementMethod;
        if (_previousScanOrProbeOption == MeasurementMethod)
        {
            return;
        }

        if (MeasurementMethod == LiveInstrumentViewModel.ScanOrProbeOption.Scan)
        {
            // Any option other than Scan is handled as probing.
            if (!instrumentViewModel.LiveInstrumentVM.SwitchToScanning())
            {
                throw new CommandFailureException(string.Format(CommandStrings._0__does_not_support_switching_to_Scanning_or_Probing_,
                                                                ConnectedInstrument.Name));
            }
        }
        else if (!instrumentViewModel.LiveInstrumentVM.SwitchToProbing())
        {
            throw new CommandFailureException(string.Format(CommandStrings._0__does_not_support_switching_to_Scanning_or_Probing_,
                                                            ConnectedInstrument.Name));
        }
    }

    public override void Undo()
    {
        InstrumentToyViewModel instrumentViewModel = (InstrumentToyViewModel)ConnectedInstrument.GetViewModel(Facade);
        if (_previousScanOrProbeOption == MeasurementMethod)
        {
            return;
        }

        if (_previousScanOrProbeOption == LiveInstrumentViewModel.ScanOrProbeOption.Scan)
        {
            // Unlike in Do, the switch results are not checked here.
            instrumentViewModel.LiveInstrumentVM.SwitchToScanning();
        }
        else
        {
            instrumentViewModel.LiveInstrumentVM.SwitchToProbing();
        }

        instrumentViewModel.LiveInstrumentVM.MeasurementMethod = _previousScanOrProbeOption;
    }
}
