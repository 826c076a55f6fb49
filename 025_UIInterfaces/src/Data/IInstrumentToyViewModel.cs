/*
 * View model for an instrument toy. On top of the shared toy view model contracts it exposes
 * instrument graphics, the live instrument, connection attributes, connect and disconnect progress
 * flags and a measurement controller. It also has calls to disconnect, react to a connection, jump
 * to another instrument's view model, show or remove HUD toasts, and update the graphics model
 * from a plugin and instrument pair.
 */
using UI.Interfaces.InstrumentInterfaces;

namespace UI.Interfaces.Data;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using GARSALIA.Instruments.PluginSupport;
using System.ComponentModel;
using Managers;

public interface IInstrumentToyViewModel : IToyViewModel,
                                           INotifyPropertyChanged,
                                           IHaveToyVmEventManager,
                                           IExposeToy,
                                           IExposeToy<Toy>,
                                           IRefreshable,
                                           IBlurSerializable
{
    double HudFontSize { get; }

    IInstrumentGraphics Graphics { get; }

    ILiveInstrument LiveInstrument { get; }
    ConnectionAttributes ConnectionAttributes { get; set; }
    bool ConnectionInProgress { get; }
    bool DisconnectInProgress { get; }
    /// <summary>
    /// Write-only: scanning state is pushed in from outside and cannot be read back through this
    /// interface.
    /// </summary>
    bool IsScanning { set; }

    IMeasurementController MeasurementController { get; set; }

    void Disconnect();
    bool Connected { get; }
    void OnInstrumentConnected();
    bool JumpInstrument(IInstrumentToyViewModel newInstVM);
    void ShowToast(IToast load);
    void RemoveToast(hudStatusType status);
    void UpdateInstrumentGraphicsModel(PluginAndInst pAndI);
    Instrument Toy { get; }
    InstType Type { get; }
}
