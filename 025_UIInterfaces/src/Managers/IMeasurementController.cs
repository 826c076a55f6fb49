/*
 * Coordinates measuring for one instrument view model, on top of the measurement manager and
 * placement contracts. It raises property changes and is disposable. Instrument-side events arrive
 * as calls such as OnProbeUpdate, OnOffsetsChanged and OnInstrumentDisconnected. The state the UI
 * shows, such as the next name, the target, feature type choices and the history, is exposed as
 * properties and commands. GetCopyForInstrument returns a controller for another instrument view
 * model.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Backplane;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;

namespace UI.Interfaces.Managers;

public interface IMeasurementController : IMeasurementManager, IMeasurementPlacement,
    INotifyPropertyChanged, IDisposable
{
    ProjectionPlaneProbeAction PlaneProbeAction { get; }
    PlaneToy PlaneForProbeAction { get; }
    bool AutoFeatureJumpEnabled { get; set; }
    bool NextPointNameControlIsEnabled { get; set; }
    GeometryBehavior LastStickyBehavior { get; set; }
    string XofNCount { get; }
    IAsyncCommand DeleteLastMeasurement { get; }
    IAsyncCommand PerformProjectionPlaneProbeAction { get; }

    string NextMeasurementName { get; set; }
    ITextValue NextMeasurementNameDisplay { get; }
    IMeasurementTargetViewModel MeasurementTargetViewModel { get; }

    List<SwappableBehavior> ChangeableFeatureTypes { get; }
    bool CanChangeFeatureType { get; }
    ICommand SetFeatureType { get; }
    string ScanBufferPointCount { get; }
    bool AutoMeasurementTargetEnabled { get; set; }
    DropOutStack<Toy> MeasurementHistory { get; }
    IInstrumentToyViewModel InstrumentVm { get; }

    /// <summary>
    /// The planar offset comes first and the radial second; both are double, so swapping them still
    /// compiles.
    /// </summary>
    void OnOffsetsChanged(double planarOffset, double radialOffset);
    void OnMeasurementLimitChanged(IMeasurementTarget tgt);
    void SetMeasurementTarget(IMeasurementTarget newTarget);
    Task OnProbeUpdate();
    void OnDeleteLastRequestedByInstrument();
    void UpdateProjectionPlaneProximityCapability();
    void OnContainerContentsChanged();
    void OnScanBufferPointCountChanged(int count);
    void UpdateUIForMeasurementTargetChange();
    void UpdateUIForPointCountChange();

    void UpdateUIForRejectedMeasurements();

    /// <summary>
    /// InstrumentVm has only a getter, so this call is how a controller for a different instrument
    /// is obtained.
    /// </summary>
    IMeasurementController GetCopyForInstrument(IInstrumentToyViewModel newInst);
    
    void OnInstrumentDisconnected();
}
