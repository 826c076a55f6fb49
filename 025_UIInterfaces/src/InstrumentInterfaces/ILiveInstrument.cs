/*
 * Describes a connected instrument as the UI sees it. Packets come in through EnqueueNewPacket,
 * and commands such as homing, cycling targets or tooling and cancelling a search go out as method
 * calls. Read-only properties report capabilities, battery and measuring state. Its status,
 * measurement controller, facade and projection plane selector are exposed as separate objects.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GARSALIA.Backplane;
using GARSALIA.Core;
using GARSALIA.Instruments;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.Interfaces.InstrumentInterfaces;

public interface ILiveInstrument
{
    /// <summary>
    /// This is a bool here, while IInstrumentManager.PrimaryHudModel holds an instrument view
    /// model, so the two are not interchangeable.
    /// </summary>
    bool PrimaryHudModel { get; set; }

    /// <summary>
    /// Created for each live instrument when connected, with knowledge and coordination of usual
    /// measurement related services (cloud, feature, probing).
    /// </summary>
    IMeasurementController MeasurementController { get; }

    string InstrumentAddInIdentifier { get; }
    UnitsProfile InstUnits { get; }
    double CurrentRadialOffset { get; }
    double CurrentPlanarOffset { get; }
    IInstrumentStatus InstrumentStatusBindable { get;}
    InstrumentMeasurementType MeasureMode { get; }
    NTransform ProbingCameraTransform { get; }
    NTransform ScanningCameraTransform { get; }
    
    void EnqueueNewPacket(InstPak pak);
    bool SendLastUpdateAsMeasurement();

    void RequestPositionUpdate();
    bool OnProbeUpdateProcessingCompleted();
    bool PrepareInstrumentForDrivenMeasurement();
    
    bool CancelSearchForTarget();
    bool CancelWaitingForTarget();

    void BeginMeasurementTriggerMode();
    void EndMeasurementTriggerMode();
    void SendInstrumentToHomePosition();
    /// <summary>
    /// The chosen action comes back through an out parameter, which the language requires to be
    /// assigned on every return path.
    /// </summary>
    void ShowSettings(string setting, out InstrumentAction act);
    void CycleAcquisitionProfiles();
    void CycleTargets();
    void CycleTooling();

    bool MeasureButtonIsEnabled { get; }
    bool ScanningIsInActive { get; }
    bool HasAddinSettings { get; }
    List<string> AddInSettings { get; }
    bool HasScanning { get; }
    bool HasScannerSwitch { get; }
    bool CanAcceptBeginEndScanCommands { get; }
    ScanMode ScannerStatus { get; }
    bool CanGoToHome { get; }
    bool CanDriveToPoint { get; }
    bool IsBatteryCharging { get; }
    int BatteryStateOfCharge { get; }
    bool ShowBatteryIcon { get; }
    bool CanSelectAcqProfile { get; }
    bool PerformingMeasurement { get; }
    bool ReadyToMeasure { get; }
    ICommand ShowToolingManager { get; }

    void UpdateActionProfile(InstrumentAction a);
    void SetCurrentActionProfile(InstrumentAction curPro);

    /// <summary>
    /// Returns a bool and also an action through actionOut; because it is an out parameter, callers
    /// always receive an actionOut alongside the result.
    /// </summary>
    bool InstrumentActionButtonPress(
        InstrumentAction actionIn,
        out InstrumentAction actionOut);

    IFacade Facade { get; }

    IProjectionPlaneSelector ProjectionPlaneSelector { get; }
}

/// <summary>
/// ScanningTarget shares the value 5 with Scanning, so ToString on that value may print either
/// name, and a switch cannot list both as cases.
/// </summary>
public enum ScanMode
{
    Unavailable,
    Available,
    Active,
    Disabled,
    Probing,
    Scanning,
    ScanningTarget = Scanning
}

/// <summary>
/// Point through Relative take the values 0 to 7; ColorScan and Scanning both equal Scan, which is
/// 3, so code that compares against any of the three matches the same measurements.
/// </summary>
public enum InstrumentMeasurementType
{
    Point,
    SpatialProbe,
    Frame,
    Scan,
    Bundle,
    PointScan,
    Probe,
    Relative,
    // The live instrument makes the scan mode as ColorScan; the HUD and camera read it as Scanning.
    ColorScan = Scan,
    Scanning = Scan
}
