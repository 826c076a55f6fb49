/*
 * A single callback that delivers changed weather station data.
 */
namespace GARSALIA.Instruments.PluginSupport;

public interface IWeatherEventHandler
{
    void OnEnvironmentalConditionsChanged(WeatherStationData weather);
}
