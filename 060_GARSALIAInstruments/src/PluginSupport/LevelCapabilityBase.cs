/*
 * Abstract contract for an instrument's level sensor. It covers connecting, one-off level
 * measurement and continuous monitoring, each with its own InstrumentAction parameters. It also
 * covers level compensation, direct X and Y readings, and registration of a handler for level
 * events. The two protected fields hold the measure and monitor actions for subclasses.
 */
namespace GARSALIA.Instruments.PluginSupport
{
    public abstract class LevelCapabilityBase
    {
        protected InstrumentAction measureLevel;
        protected InstrumentAction monitorLevel;

        public abstract bool Connect();
        public abstract string GetLevelName();

        public abstract bool CanMeasureLevel(out InstrumentAction levelMeasureParams);
        public abstract InstrumentAction GetLevelMeasureParameters();
        public abstract bool SetLevelMeasureParameters(InstrumentAction levelMeasureParameters);

        public abstract bool MeasureLevel(InstrumentAction measureLevelParams);
        public abstract bool AbortMeasureLevel();

        public abstract bool CanMonitorLevel(out InstrumentAction levelMonitorParams);
        public abstract InstrumentAction GetLevelMonitorParameters();
        public abstract bool SetLevelMonitorParameters(InstrumentAction levelMonitorParameters);

        public abstract bool StartLevelMonitor(InstrumentAction monitorLevelParams);
        public abstract bool AbortLevelMonitor();
        public abstract bool HasLevelCompensation(string forThisModelID);
        public abstract bool IsLevelCompOn();
        public abstract bool ToggleLevelCompensation(bool on);

        public abstract bool SendsLevelChangedEvents();
        /// <summary>
        /// Both axis values come back through out arguments, alongside the boolean result.
        /// </summary>
        public abstract bool ReadLevel(out double levelX, out double levelY);

        public abstract void RegisterLevelEventHandler(ILevelEventHandler handler);
    }
}
