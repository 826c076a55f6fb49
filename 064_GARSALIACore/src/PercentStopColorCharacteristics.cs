using System.ComponentModel;

namespace GARSALIA.Core
{
    /// <summary>
    /// The number of percent stops and whether they make bands or a gradient, as read from stop colour settings.
    /// </summary>
    public class PercentStopColorCharacteristics : INotifyPropertyChanged
    {
        private int _numberOfStops;
        private PercentStopsColorStyle _percentStopsColorStyle;

        public event PropertyChangedEventHandler PropertyChanged;

        public int NumberOfStops
        {
            get => _numberOfStops;
            set
            {
                if (_numberOfStops == value) return;
                _numberOfStops = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NumberOfStops)));
            }
        }

        public PercentStopsColorStyle PercentStopsColorStyle
        {
            get => _percentStopsColorStyle;
            set
            {
                if (_percentStopsColorStyle == value) return;
                _percentStopsColorStyle = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PercentStopsColorStyle)));
            }
        }

        /// <summary>Discrete when any percent stop has different colours on its two sides, else continuous.</summary>
        public static PercentStopColorCharacteristics Create(StopColorSettings settings)
        {
            List<StopColor> stops = settings.Colors.PercentStops;
            return new PercentStopColorCharacteristics
            {
                _numberOfStops = stops.Count,
                _percentStopsColorStyle = stops.Any(c => c.Above.ToArgb() != c.Below.ToArgb()) ? PercentStopsColorStyle.Discrete : PercentStopsColorStyle.Continuous
            };
        }
    }
}
