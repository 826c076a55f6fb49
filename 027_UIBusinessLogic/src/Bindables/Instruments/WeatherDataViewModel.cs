/*
 * Presents a live instrument's weather station readings (air temperature, part temperature,
 * pressure and humidity) and lets the user override them by hand. Each reading has a display value
 * that reads from and writes back to the instrument's WeatherStationData. Each also has a
 * WeatherStationValueWrapper that pairs that display value with the reading's validity flag.
 * WeatherData is fetched from the instrument on every access, so an edit changes the object the
 * instrument currently exposes and then hands it back through SetWeatherData.
 * ManuallySetWeatherData is derived from the data's source type and gates editing of all four
 * values. ProcessorRefresh re-announces the computed properties that are not display values.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using System.Windows.Input;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Core;
using static GARSALIA.Instruments.WeatherStationData;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Logging;
using GARSALIA.Instruments.Interface;
using GARSALIA.Instruments;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class WeatherDataViewModel : ViewModelBase
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("WeatherDataViewModel");

        private readonly IFacade _facade;
        private readonly LiveInstrumentViewModel _liveInstrument;

        /// <summary>
        /// The display units are fixed for every instance: temperatures are shown in Celsius and
        /// pressure in hPa.
        /// </summary>
        private static readonly UnitOfTemperature.UnitType TemperatureUnits = UnitOfTemperature.UnitType.Celsius;
        private static readonly UnitOfPressure.UnitType PressureUnits = UnitOfPressure.UnitType.hPa;

        private TemperatureValue _temperatureDisplay;
        private TemperatureValue _partTemperatureDisplay;
        private PressureValue _pressureDisplay;
        private PercentageValue _humidityDisplay;

        private WeatherStationValueWrapper _temperature;
        private WeatherStationValueWrapper _partTemperature;
        private WeatherStationValueWrapper _pressure;
        private WeatherStationValueWrapper _humidity;
        private BoolValue _canSetWeatherData;

        private bool _isOpen;

        public WeatherDataViewModel(IFacade facade, LiveInstrumentViewModel liveInstrument) : 
            base(true, true, true, true)
        {
            _facade = facade;
            _liveInstrument = liveInstrument;

            Load();
        }

        /// <summary>
        /// Both lookups use null propagation, so a missing live instrument or missing weather data
        /// reaches readers as null rather than an exception.
        /// </summary>
        private LiveInstrumentInterface LiveInstrumentInterface => _liveInstrument?.LiveInstrument;
        private WeatherStationData WeatherData => LiveInstrumentInterface?.WeatherData;

        #region Temperature

        [Refreshable]
        public TemperatureValue TemperatureDisplay
        {
            // The value is hidden when the instrument reports no temperature reading and is
            // editable only in manual mode. The change handler returns no command object; it
            // writes straight into the weather data and sends it to the instrument.
            get => _temperatureDisplay 
                ??= new InstrumentTemperatureValue(() => _facade, () => PropertyStrings.Temperature, TemperatureUnits, DisplayPropertyTooltip.None, false)
                { 
                    DataSource = () => WeatherData?.temperature?.Value,
                    VisibilityCheck = () => WeatherData?.temperature != null,
                    EnabledCheck = () => ManuallySetWeatherData,
                    CommandWhenChanged = value =>
                        {
                            // The source type is set again before sending; because EnabledCheck
                            // allows edits only in manual mode, this normally resolves to Internal
                            // and keeps the instrument in manual mode.
                            WeatherData.sourceType = ManuallySetWeatherData 
                                ? weatherSourceType.Internal : weatherSourceType.Default;
                            WeatherData.temperature.Value = value;
                            LiveInstrumentInterface.SetWeatherData(WeatherData);
                            return null;
                        }
                };
        }

        [Refreshable]
        public WeatherStationValueWrapper Temperature
        {
            // The wrapper holds the same display instance as TemperatureDisplay and looks up the
            // reading on each validity check, so it follows a replaced reading object.
            get => _temperature
                ??= new WeatherStationValueWrapper(TemperatureDisplay, () => WeatherData?.temperature);
        }

        #endregion Temperature

        #region PartTemperature

        [Refreshable]
        public TemperatureValue PartTemperatureDisplay
        {
            // Same pattern as TemperatureDisplay, applied to the part temperature reading.
            get => _partTemperatureDisplay 
                ??= new InstrumentTemperatureValue(() => _facade, () => PropertyStrings.Part_Temperature, TemperatureUnits, DisplayPropertyTooltip.None, false)
                { 
                    DataSource = () => WeatherData?.partTemperature?.Value,
                    VisibilityCheck = () => WeatherData?.partTemperature != null,
                    EnabledCheck = () => ManuallySetWeatherData,
                    CommandWhenChanged = value =>
                        {
                            WeatherData.sourceType = ManuallySetWeatherData 
                                ? weatherSourceType.Internal : weatherSourceType.Default;
                            WeatherData.partTemperature.Value = value;
                            LiveInstrumentInterface.SetWeatherData(WeatherData);
                            return null;
                        }
                };
        }

        [Refreshable]
        public WeatherStationValueWrapper PartTemperature
        {
            get => _partTemperature
                ??= new WeatherStationValueWrapper(PartTemperatureDisplay, () => WeatherData?.partTemperature);
        }
        #endregion PartTemperature

        #region Pressure

        [Refreshable]
        public PressureValue PressureDisplay
        {
            // Same pattern as TemperatureDisplay for pressure, displayed in the fixed hPa unit.
            get => _pressureDisplay 
                ??= new InstrumentPressureValue(() => _facade, () => PropertyStrings.Pressure, PressureUnits, DisplayPropertyTooltip.None, false)
                { 
                    DataSource = () => WeatherData?.pressure?.Value,
                    VisibilityCheck = () => WeatherData?.pressure != null,
                    EnabledCheck = () => ManuallySetWeatherData,
                    CommandWhenChanged = value =>
                        {
                            WeatherData.sourceType = ManuallySetWeatherData 
                                ? weatherSourceType.Internal : weatherSourceType.Default;
                            WeatherData.pressure.Value = value;
                            LiveInstrumentInterface.SetWeatherData(WeatherData);
                            return null;
                        }
                };
        }

        [Refreshable]
        public WeatherStationValueWrapper Pressure
        {
            get => _pressure
                ??= new WeatherStationValueWrapper(PressureDisplay, () => WeatherData?.pressure);
        }

        #endregion Pressure

        #region Humidity

        [Refreshable]
        public PercentageValue HumidityDisplay
        {
            // Humidity follows the same read, visibility, enable and write-back pattern, but uses
            // a percentage display value.
            get => _humidityDisplay 
                ??= new PercentageValue(() => _facade, () => PropertyStrings.Humidity, DisplayPropertyTooltip.None, false, true)
                { 
                    DataSource = () => WeatherData?.humidity?.Value,
                    VisibilityCheck = () => WeatherData?.humidity != null,
                    EnabledCheck = () => ManuallySetWeatherData,
                    CommandWhenChanged = value =>
                        {
                            WeatherData.sourceType = ManuallySetWeatherData 
                                ? weatherSourceType.Internal : weatherSourceType.Default;
                            WeatherData.humidity.Value = value;
                            LiveInstrumentInterface.SetWeatherData(WeatherData);
                            return null;
                        }
                };
        }

        [Refreshable]
        public WeatherStationValueWrapper Humidity
        {
            get => _humidity
                ??= new WeatherStationValueWrapper(HumidityDisplay, () => WeatherData?.humidity);
        }

        #endregion Humidity

        public bool ManuallySetWeatherData
        {
            // Reports false when there is no weather data, which also disables every reading
            // field.
            get => WeatherData?.sourceType == weatherSourceType.Internal;
            set
            {
                // Turning manual mode on sets Internal and sends the data, ignoring the result.
                // Turning it off first tries Default. If the instrument refuses, the setter
                // switches back to Internal so manual mode is kept, and it throws only if that
                // second send also fails. The same data object is changed in place, so its
                // sourceType ends as the last value tried.
                var weatherData = WeatherData;

                if (value)
                {
                    weatherData.sourceType = weatherSourceType.Internal;
                    LiveInstrumentInterface.SetWeatherData(weatherData);
                    return;
                }

                weatherData.sourceType = weatherSourceType.Default;
                if (LiveInstrumentInterface.SetWeatherData(weatherData))
                    return;

                weatherData.sourceType = weatherSourceType.Internal;
                if (!LiveInstrumentInterface.SetWeatherData(weatherData))
                    throw new InvalidOperationException("Could not set back to internal, and then failed to resume manual weatherData!");
            }
        }

        [Refreshable]
        public BoolValue CanSetWeatherData
        {
            // The toggle flips the current mode instead of using the new checkbox value. It is
            // shown only when the instrument can accept a set-weather command, and it is hidden
            // when there is no instrument.
            get => _canSetWeatherData
                ??= new BoolValue(() => PropertyStrings.Manually_Adjust_Weather, DisplayPropertyTooltip.None)
                {
                    DataSource = () => ManuallySetWeatherData,
                    OnUserChanged = () => { ManuallySetWeatherData = !ManuallySetWeatherData; return null; },
                    VisibilityCheck = () => LiveInstrumentInterface?.CanAcceptSetWeatherCommand ?? false
                };
        }

        /// <summary>
        /// Repeated assignments of the same value do nothing. Opening or closing the popup both
        /// trigger a fresh weather read from the instrument.
        /// </summary>
        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                if (_isOpen == value)
                    return;

                _isOpen = value;
                RaisePropertyChanged();

                LiveInstrumentInterface.ReadAndUpdateWeather();
            }
        }

        /// <summary>
        /// A new command is created on each read; it opens the popup through IsOpen, which also
        /// triggers the weather read.
        /// </summary>
        public ICommand OpenPopup => new DelegateCommand(() => IsOpen = true);

        public string SourceName => WeatherData?.sourceName.Translate();

        /// <summary>
        /// Missing readings count as valid, so the result is false only when there is no data at
        /// all or when a present reading is flagged invalid. For example, an invalid temperature
        /// with all other readings absent gives false.
        /// </summary>
        public bool ValidData => (WeatherData != null)
            && ( WeatherData.temperature?.isValid ?? true )
            && ( WeatherData.partTemperature?.isValid ?? true )
            && ( WeatherData.humidity?.isValid ?? true )
            && ( WeatherData.pressure?.isValid ?? true );

        /// <summary>
        /// Equivalent to WeatherData != null; it is written against the instrument directly.
        /// </summary>
        public bool ShowWeatherStation => LiveInstrumentInterface?.WeatherData != null;

        /// <summary>
        /// The properties raised here have no Refreshable marker and are computed on each read, so
        /// they are announced explicitly after the base refresh.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            RaisePropertyChanged(nameof(ValidData));
            RaisePropertyChanged(nameof(ShowWeatherStation));
            RaisePropertyChanged(nameof(SourceName));
            RaisePropertyChanged(nameof(ManuallySetWeatherData));
        }
    }

    /// <summary>
    /// Pairs a display property with a getter for the reading behind it so a view can show the
    /// value together with its validity. Unlike ValidData, IsValid is false when the reading is
    /// absent.
    /// </summary>
    public class WeatherStationValueWrapper : RefreshableVmBase
    {
        private readonly Func<WeatherStationValue> _weatherStationVal;

        public DisplayProperty DisplayProperty { get; }

        public WeatherStationValueWrapper(DisplayProperty displayProperty, Func<WeatherStationValue> weatherStationVal)
        {
            DisplayProperty = displayProperty;
            _weatherStationVal = weatherStationVal;
        }

        public bool IsValid => _weatherStationVal.Invoke()?.isValid ?? false;

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // IsValid is computed on each read, so it is announced on every refresh so that
            // bindings pick up validity changes.
            RaisePropertyChanged(nameof(IsValid));
        }
    }
}
