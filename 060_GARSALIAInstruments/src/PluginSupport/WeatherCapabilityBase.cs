namespace GARSALIA.Instruments.PluginSupport;

/// <summary>
/// Implemented by instruments that can report or accept weather data
/// (pressure, temperature, humidity).
/// </summary>
public abstract class WeatherCapabilityBase
{
    /// <summary>
    /// Returns false when the connection fails, and weather calls then have no source.
    /// </summary>
    public abstract bool Connect();
    public abstract bool ReadAndUpdateWeather();
    /// <summary>
    /// Check CanAcceptSetWeatherCommand before calling this.
    /// </summary>
    public abstract bool SetWeather(WeatherStationData weather);
    public abstract bool CanAcceptSetWeatherCommand();
    /// <summary>
    /// When false, weather must be polled with ReadAndUpdateWeather rather than awaited as events.
    /// </summary>
    public abstract bool SendsWeatherChangedEvents();
    public abstract void RegisterWeatherEventHandler(IWeatherEventHandler handler);
}
