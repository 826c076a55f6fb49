/*
 * Forwards weather-station readings from the instrument plugin to the connector's incoming queue,
 * wrapped in one InstPakWeatherReport packet.
 */
using GARSALIA.Backplane;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;

namespace GARSALIA.Instruments.Interface
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly.
    /// </summary>
    class HostWeatherEventHandler : IWeatherEventHandler
    {
        private LiveInstrumentInterface _instInterface;

        public HostWeatherEventHandler(LiveInstrumentInterface instInterface)
        {
            _instInterface = instInterface;
        }
        public void OnEnvironmentalConditionsChanged(WeatherStationData weather)
        {
            _instInterface.Connector.AddToIncomingQueue(new InstPakWeatherReport() { weather = weather });
        }
    }
}
