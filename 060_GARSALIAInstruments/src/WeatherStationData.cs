/*
 * Holds weather readings, each a double paired with a validity flag, together with the name and
 * kind of their source. Assigning Value marks a reading valid, and SetInvalid clears the flag
 * without changing the number. Both types serialize through Blur. Their copy constructors build
 * new WeatherStationValue objects, so a copy's readings can change without affecting the original.
 */
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments
{
    [Blur("WeatherStationValue", 0)]
    public class WeatherStationValue : IBlurSerializable
    {
        private double weatherValue;        //Backing member for Value.  Helps set isValid.
        public bool   isValid { get; private set; }

        public double Value
        {
            get
            {
                return weatherValue;
            }
            // Any assignment, including 0.0, makes the reading valid. To keep a new number marked
            // invalid, call SetInvalid after assigning it.
            set
            {
                weatherValue = value;
                isValid = true;
            }
        }

        public void SetInvalid()
        {
            // The last number is kept, so Value still returns it and it is serialized along with
            // the false flag.
            isValid = false;
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(weatherValue);
            s.Write(isValid);
        }

        protected WeatherStationValue(BlurSerializer s)
        {
            // Reads go into the fields rather than through Value, because the setter would force
            // isValid to true before the stored flag could be restored.
            weatherValue = s.ReadDouble();
            isValid = s.ReadBool();
        }

        /// <summary>
        /// A new reading starts out invalid, with the value 0.0.
        /// </summary>
        public WeatherStationValue()
        {
            isValid = false;
            weatherValue = 0.0;
        }

        public WeatherStationValue(WeatherStationValue other)
        {
            isValid      = other.isValid;
            weatherValue = other.weatherValue;
        }
    }

    [Blur("WeatherStationData", 0)]
    public class WeatherStationData : IBlurSerializable
    {
        public enum weatherSourceType
        {
            st_internal = 0,
            st_manual = 1,
            st_external = 2,
            Undetermined = 3,
            Default = 4,
            Internal = 5
        }

        public string                   sourceName { get; set; }
        public weatherSourceType        sourceType;
        public WeatherStationValue temperature;
        public WeatherStationValue pressure;
        public WeatherStationValue humidity;
        public WeatherStationValue partTemperature;                                 //Assume the value applies to the part as well as the air temperature.

        public void Serialize(BlurSerializer s)
        {
            s.Write(sourceName);
            s.Write(sourceType);
            s.Write(temperature);
            s.Write(pressure);
            s.Write(humidity);
            s.Write(partTemperature);
        }

        protected WeatherStationData(BlurSerializer s)
        {
            sourceName      = s.ReadString();
            sourceType      = s.Read<weatherSourceType>();
            temperature     = (WeatherStationValue)s.ReadObject();
            pressure        = (WeatherStationValue)s.ReadObject();
            humidity        = (WeatherStationValue)s.ReadObject();
            partTemperature = (WeatherStationValue)s.ReadObject();
        }

        /// <summary>
        /// Defaults to the st_internal source with an empty name and four invalid readings.
        /// </summary>
        public WeatherStationData()
        {
            sourceName      = "";
            sourceType      = weatherSourceType.st_internal;
            temperature     = new WeatherStationValue();
            pressure        = new WeatherStationValue();
            humidity        = new WeatherStationValue();
            partTemperature = new WeatherStationValue();
        }

        public WeatherStationData(WeatherStationData other)
        {
            sourceName      = other.sourceName;
            sourceType      = other.sourceType;
            // Each reading is cloned through the WeatherStationValue copy constructor. A null
            // reading in the source stays null in the copy.
            temperature     = other.temperature  == null ? null : new WeatherStationValue(other.temperature);
            pressure        = other.pressure     == null ? null : new WeatherStationValue(other.pressure);
            humidity        = other.humidity     == null ? null : new WeatherStationValue(other.humidity);
            partTemperature = other.partTemperature == null ? null : new WeatherStationValue(other.partTemperature);
        }
    }
}
