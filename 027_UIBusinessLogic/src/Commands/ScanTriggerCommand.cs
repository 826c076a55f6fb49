/*
 * Sends a begin-scan or end-scan request to an instrument's live connection, chosen by StartScan.
 * The request is sent only when a live instrument exists, supports scanning, is in Scanning
 * measure mode and accepts begin/end commands. In any other case Do silently does nothing. The
 * command is not undoable.
 */
using System;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// A command that triggers the scan button on a laser tracker.
/// </summary>
/// <seealso cref="UI.BusinessLogic.Base.CommandBase" />
public class ScanTriggerCommand(IFacade facade, Instrument instrument, bool startScan) : CommandBase(facade)
{
    public override Exception CanExecuteException => null;
    public override string Description { get; set; }

    public Instrument Instrument { get; } = instrument;
    public bool StartScan { get; } = startScan;

    protected override bool Undoable => false;
    public override void Do(CancellationToken cancelToken = default)
    {
        // If the instrument, its toy or its view model cannot be resolved, inst is null and the
        // whole body is skipped.
        var inst = Instrument?.GetToy()?.GetViewModel(Facade) as IInstrumentToyViewModel;
        if (inst?.LiveInstrument != null && inst.LiveInstrument.HasScanning)
        {
            if (inst.LiveInstrument.MeasureMode== InstrumentMeasurementType.Scanning)
            {
                if (inst.LiveInstrument.CanAcceptBeginEndScanCommands)
                {
                    // The begin/end calls go to the underlying live instrument held by the
                    // LiveInstrumentViewModel.
                    var liveInst = inst.LiveInstrument as LiveInstrumentViewModel;
                    // True starts the scan and false ends it; there is no check of whether a scan
                    // is already running.
                    if (StartScan)
                    {
                        liveInst.LiveInstrument.BeginScan();
                    }
                    else
                    {
                        liveInst.LiveInstrument.EndScan();
                    }
                }
            }
        }
    }
}
