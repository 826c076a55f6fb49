/*
 * Scripting wrapper around an instrument view model that reports its transform and readiness,
 * lists and selects acquisition profiles, starts and stops measurements, switches between scan and
 * probe mode, and runs timed scans. Almost every call first goes through IsValidInstrument. That
 * check throws ScriptCommandException unless a primary HUD model exists and its toy is this
 * instrument's toy. Some actions call the live instrument directly, and mode switches build a
 * SetMeasurementMethodCommand and run it through RunSync. BeginScanning keeps its timer in
 * _scanTimer, so each new call stops the earlier timer before replacing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Geometry;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Resources;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace BrasaVel.Data;

[ExposeToScripting("Instrument object")]
public class IN_Instrument : IN_DataTyped<InstrumentToyViewModel>
{
    /// <summary>
    /// Timer for the latest BeginScanning call. It calls EndScan when the interval elapses and is
    /// replaced on every call.
    /// </summary>
    private System.Timers.Timer _scanTimer;

    public IN_Instrument() { }
    public IN_Instrument(InstrumentToyViewModel vm) : base(vm) { }
    public IN_Instrument(string instrumentName) : base(instrumentName) { }
    public IN_Instrument(IFacade facade, string instrumentName) : base(facade, instrumentName) { }

    #region Properties

    /// <summary>
    /// Read straight from the live instrument's toy, without the connection check the methods
    /// perform.
    /// </summary>
    [Output("Transform")] public NTransform Transform => ViewModel.LiveInstrumentVM.InstrumentToy.InstTrans;

    /// <summary>
    /// True only when the toy view model is connected and the live view model also reports ready.
    /// </summary>
    [Output("Instrument is connected and ready to measure")]
    public bool ReadyToMeasure => ViewModel.LiveInstrumentVM.InstToyVM.Connected && ViewModel.LiveInstrumentVM.ReadyToMeasure;

    #endregion

    [ScriptableMethod("List of connected instrument acquisition profiles")]
    public List<String> GetInstrumentProfiles()
    {
        // Stays empty when MyAcqProfiles is null or has no entries.
        var retVal = new List<String>();
        // Called only for its throw on a disconnected or different instrument; the returned value
        // is ignored.
        IsValidInstrument();
        var myProfiles = ViewModel.LiveInstrumentVM.MyAcqProfiles;

        if (myProfiles?.Any() == true)
        {
            // Names come in the order MyAcqProfiles yields them, and duplicates are kept.
            retVal.AddRange(myProfiles.Select(p => p.ProfileName));
        }

        return retVal;
    }

    [ScriptableMethod("Set acquisition profile on connected instrument.")]
    public void SetAcquisitionProfile(string profileName)
    {
        IsValidInstrument();
        var myProfiles = ViewModel.LiveInstrumentVM.MyAcqProfiles;

        // An unknown profile name does nothing and raises no error.
        if (myProfiles != null && myProfiles.Any(p => p.ProfileName == profileName))
        {
            // If several profiles share the name, the first one in the list is applied.
            var instrumentActionVm = myProfiles.First(p => p.ProfileName.Equals(profileName));
            ViewModel.LiveInstrument.SetCurrentActionProfile(instrumentActionVm.InstrumentAction);
            // Notifies the building that the primary HUD model's toy has changed, after the new
            // profile is set.
            ViewModel.Facade.Building.OnToyUpdate(Facade.InstManager.PrimaryHudModel?.Toy);
        }
    }

    [ScriptableMethod("Take measurement. Should be used for single-point mode only.")]
    public void TakeMeasurement()
    {
        IsValidInstrument();
        var liveVm = ViewModel.LiveInstrumentVM;

        // Starting a second measurement while one is in progress is rejected.
        if (liveVm.PerformingMeasurement)
        {
            throw new ScriptCommandException($"Instrument \"{ViewModel.GetToy().GetPath()}\" is already performing a measurement.  Measurement cancelled.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // This class passes false to start a measurement and true to stop one, as in
        // StopMeasurement.
        liveVm.LiveInstrument.ToggleMeasurement(false);
    }

    [ScriptableMethod("Switch to Scanning mode.  For supported instruments only.")]
    public void SwitchToScanning()
    {
        if (!IsValidInstrument())
        {
            return;
        }

        var setMeasModeCmd = new SetMeasurementMethodCommand(ViewModel.Facade, ViewModel.Toy, LiveInstrumentViewModel.ScanOrProbeOption.Scan);
        RunSync(setMeasModeCmd);
    }

    [ScriptableMethod("Switch to Probing mode.  For supported instruments only.")]
    public void SwitchToProbing()
    {
        if (!IsValidInstrument())
        {
            return;
        }

        var setMeasModeCmd = new SetMeasurementMethodCommand(ViewModel.Facade, ViewModel.Toy, LiveInstrumentViewModel.ScanOrProbeOption.Probe);
        RunSync(setMeasModeCmd);
    }

    [ScriptableMethod("Stops current measurement.  If instrument not performing a measurement, no action is taken.")]
    public void StopMeasurement()
    {
        IsValidInstrument();
        var liveVm = ViewModel.LiveInstrumentVM;
        // Stopping while idle throws a Failure exception rather than doing nothing.
        if (!liveVm.PerformingMeasurement)
        {
            throw new ScriptCommandException($"Instrument \"{ViewModel.GetToy().GetPath()}\" not currently performing a measurement.  Stop Measurement cancelled.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        liveVm.LiveInstrument.ToggleMeasurement(true);
    }

    [ScriptableMethod("Begin scanning.  Scanning lasts for scan interval, measured in milliseconds.")]
    public void BeginScanning(int scanInterval)
    {
        // Stops an earlier call's timer so it does not end the new scan. This runs even when the
        // validation below then throws.
        _scanTimer?.Stop();
        // The connection checks inside throw, and an instrument that cannot scan in its current
        // mode is rejected before BeginScan.
        if (!IsValidScanInstrument())
        {
            throw new ScriptCommandException($"Instrument \"{ViewModel.GetToy().GetPath()}\" is not in scanning mode or does not support scanning.  Scan cancelled.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }
        var liveVm = ViewModel.LiveInstrumentVM;

        // Interval in milliseconds. A zero or negative value makes the System.Timers.Timer
        // constructor throw ArgumentException before BeginScan is ever called.
        _scanTimer = new System.Timers.Timer(scanInterval);
        // Runs on a thread-pool thread. The timer auto-resets by default, so the handler stops it
        // first to end the scan only once. For example, BeginScanning(5000) begins now and calls
        // EndScan about 5 s later.
        _scanTimer.Elapsed += async (sender, args) =>
        {
            _scanTimer.Stop();
            liveVm?.LiveInstrument.EndScan();
        };

        // The scan begins before the timer starts, so the interval is counted from the start of
        // the scan.
        liveVm?.LiveInstrument.BeginScan();
        _scanTimer.Start();
    }

    private bool IsValidInstrument()
    {
        // A missing primary HUD model is treated as a disconnected instrument.
        if (Facade.InstManager.PrimaryHudModel == null)
        {
            throw new ScriptCommandException("Cannot measure or scan with disconnected instrument.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        if (Facade.InstManager.PrimaryHudModel.Toy != ViewModel.GetToy())
        {
            throw new ScriptCommandException($"Instrument \"{ViewModel.GetToy().GetPath()}\" is not the connected instrument.  Check connection status.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // Failure always throws, so only true is ever returned.
        return true;
    }

    private bool IsValidScanInstrument()
    {
        IsValidInstrument();
        // All three conditions must hold. The pattern also fails when LiveInstrument is null.
        if (ViewModel.LiveInstrument is { HasScanning: true, MeasureMode: InstrumentMeasurementType.Scan, CanAcceptBeginEndScanCommands: true })
        {
            return true;
        }

        return false;
    }
}
