using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Instruments.PluginSupport
{
    public abstract class InstrumentPluginBase
    {
        /// <summary>
        /// Plugins receive the units profile once at construction, and it cannot be replaced
        /// afterwards.
        /// </summary>
        protected InstrumentPluginBase(UnitsProfile unitsProfile)
        {
            UnitsProfile = unitsProfile;
        }

        public UnitsProfile UnitsProfile { get; }

        // Interface to External Dll Plugin Driver
        /// <summary>
        /// Connects to the device.  Performs connect-time operations (clear device's scan points, set parameters, etc)
        /// </summary>
        /// <param name="inputConnectionAttributes"></param>
        /// <param name="conStatus"></param>
        /// <returns>ConnectionAttributes if successful, null otherwise</returns>
        public abstract ConnectionAttributes? Connect(ConnectionAttributes inputConnectionAttributes, out StatusChangedEventArgs? conStatus); 
        /// <summary>
        /// Tells the CoCoPluginBase to reset its connection to the device (without disconnecting).
        /// Typically used as a way to capture a new device mode (for example probe Tip mode).
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        public abstract bool Reinitialize();
        public abstract void RequestModelUpdate();
        public abstract void RequestPositionUpdate();
        public abstract void RegisterConnectionEventHandler(IInstrumentConnectionEventHandler handler); 
        public abstract bool GetSystemInfo(out List<string>? sysInfo); 
        public abstract bool SetAutomationMode(bool on);
        public abstract bool SwitchToProbing();
        public abstract bool SwitchToScanning();
        public abstract bool HasSettingsToShow(out List<string>? settingsNames);
        public abstract bool HasHomeCommand();
        public abstract bool Home();
        public abstract bool ShowSettings(string settingsName, out InstrumentAction? results);
        /// <summary>
        /// These default to doing nothing, so plugins without continuous probing need not override
        /// them.
        /// </summary>
        public virtual void StartContinuousProbing() {; }
        public virtual void StopContinuousProbing() {; }
        public abstract bool InstrumentToWorld(NTransform instToWorld);                                                                  //Should be True as default, only False on failure.
        public abstract bool InstrumentToWorking(NTransform instToWorking); 
        public abstract bool MeasureScanPerimeters(InstrumentAction scanAction);
        public abstract void ApplyUIwithOkButton(InstrumentAction settings, bool closedWithOK);                                         //False if canceled, True if OK clicked.
        public abstract bool WriteToInstrumentUI(IUiDisplayUpdate instUIUpdate); 
        public virtual bool IsSimulating => false;
        public abstract bool Disconnect();
        public abstract ProbingCapabilityBase? GetProbingInterface();
        public abstract ScanningCapabilityBase? GetScanningInterface();
        public abstract DrivingCapabilityBase? GetDrivingInterface();
        public abstract WeatherCapabilityBase? GetWeatherStationInterface();
        public abstract LevelCapabilityBase? GetLevelInterface();
        public abstract RemoteGuiCapabilityBase? GetRemoteGuiInterface();
        public abstract ModelCapabilityBase? GetModelingInterface();

        /// <summary>
        /// The general message is set only when one is given. Otherwise the field stays null.
        /// </summary>
        public virtual void SendHudStatusMessage(hudStatusType hudStatus, string? optionalGeneralStatusMessage = null)
        {
            var args = new StatusChangedEventArgs { hudStat = hudStatus };
            if (optionalGeneralStatusMessage != null)
            {
                args.generalStatusMsg = optionalGeneralStatusMessage;
            }
            PostStatusChangedMessage(args);
        }

        public void SendInstrumentName(string name)
        {
            PostStatusChangedMessage(new StatusChangedEventArgs { instrumentName = name });
        }

        protected void SendMeasurementStatusMsg(string msg)
        {
            PostStatusChangedMessage(new StatusChangedEventArgs { measStatusMsg = msg });
        }

        /// <summary>
        /// The profile is sent as its ToString text in measStatusMsg, alongside the
        /// acquisitionProfileChanged status.
        /// </summary>
        protected void SendAcquisitionProfileChangedMessage(AcType acquisition)
        {
            var args = new StatusChangedEventArgs { hudStat = hudStatusType.acquisitionProfileChanged, measStatusMsg = acquisition.ToString() };
            PostStatusChangedMessage(args);
        }
        private void PostStatusChangedMessage(StatusChangedEventArgs args)
        {
            // Status messages are dropped until a host handler has been assigned.
            HostConnectEventHandler?.OnStatusChangedHandler(args);
        }

        protected IInstrumentConnectionEventHandler? HostConnectEventHandler;
    }
}
