/*
 * Simulates a weather station. DoWeatherUpdate creates random readings and passes them to the host
 * handler. It runs on connect, on read requests and when the window's command fires, and
 * SetWeather echoes supplied data straight back. Updates are dropped while no handler is
 * registered.
 */
using System;
using NM = GARSALIA.Core;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Core;
using System.Windows.Input;
using Prism.Commands;

namespace GARSALIA.Instruments.TrackerSimulatorPlugin
{
    public class TrackerSimulatorWeather : WeatherCapabilityBase
    {
        private IWeatherEventHandler _hostWeatherEventHandler = null;
        /// <summary>
        /// The parent plugin is accepted but not stored.
        /// </summary>
        public TrackerSimulatorWeather(TrackerSimulatorPlugin parent)
        {
            OnSendWeatherUpdateButtonClicked = new DelegateCommand(DoWeatherUpdate);
        }

        internal void OnConnected()
        {
            DoWeatherUpdate();
        }

        public override bool Connect()
        {
            return true;
        }

        private void DoWeatherUpdate()
        {
            var wd = new WeatherStationData();
            wd.sourceName = "Fake Weather Station";
            wd.sourceType = WeatherStationData.weatherSourceType.Undetermined;
            wd.partTemperature = new WeatherStationValue();

            var r = new Random();
            // Random.Next excludes the upper bound: temperature 18–21, pressure 745–784, humidity
            // 35–59, part temperature 16–22.
            wd.temperature.Value = r.Next(18, 22);
            wd.pressure.Value = r.Next(745, 785);
            wd.humidity.Value = r.Next(35, 60);
            wd.partTemperature.Value = r.Next(16, 23);

            OnWeatherConditionsChanged(wd);
        }

        public override bool ReadAndUpdateWeather()
        {
            DoWeatherUpdate();
            return true;
        }

        public override bool CanAcceptSetWeatherCommand()
        {
            return true;
        }

        public override bool SetWeather(WeatherStationData weather)
        {
            OnWeatherConditionsChanged(weather);
            return true;
        }

        public override bool SendsWeatherChangedEvents() => true;

        public override void RegisterWeatherEventHandler(IWeatherEventHandler handler)
        {
            _hostWeatherEventHandler = handler;
        }

        public void OnWeatherConditionsChanged(WeatherStationData weather)
        {
            _hostWeatherEventHandler?.OnEnvironmentalConditionsChanged(weather);
        }

        public ICommand OnSendWeatherUpdateButtonClicked { get;  }


    }
}
