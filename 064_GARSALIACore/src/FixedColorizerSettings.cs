namespace GARSALIA.Core
{
    /// <summary>
    /// Colour stops placed by the user at fixed values. The two end stops (<see cref="EndStopColor"/>) stay; stops
    /// can be added between them and moved.
    /// </summary>
    [Blur("FixedColorizerSettings")]
    public class FixedColorizerSettings : IBlurSerializable
    {
        private readonly List<WorkingColorStop> _stops;

        /// <summary>Ends at -1 (blue) and +1 (red) with a green stop at 0.</summary>
        public FixedColorizerSettings()
        {
            StopColors defaults = StopColorSettingsFactory.CreateDefaultStopColors();
            _stops = new List<WorkingColorStop>
            {
                new WorkingColorStop(-1, defaults.LowLimit), new WorkingColorStop(0, defaults.HighTolerance), new WorkingColorStop(1, defaults.HighLimit)
            };
            _stops.ForEach(Hook);
        }

        private FixedColorizerSettings(List<WorkingColorStop> stops)
        {
            _stops = stops;
            _stops.ForEach(Hook);
        }

        protected FixedColorizerSettings(BlurSerializer s)
        {
            _stops = s.ReadObjectList<WorkingColorStop>() ?? new List<WorkingColorStop>();
            _stops.ForEach(Hook);
        }

        public void Serialize(BlurSerializer s) => s.WriteObjects(_stops);

        /// <summary>Raised when a stop is added, removed, moved or recoloured.</summary>
        public event EventHandler Changed;

        public List<WorkingColorStop> FixedStopsAscendingColorStops => _stops.OrderBy(s => s.Value).ToList();

        public IHaveColorStops GetStops() => new ColorStops(_stops);

        public FixedColorizerSettings MakeCopy() => new FixedColorizerSettings(_stops.Select(s => s.MakeCopy()).ToList());

        public void Add(WorkingColorStop stop)
        {
            _stops.Add(stop);
            Hook(stop);
            OnChanged(this, EventArgs.Empty);
        }

        public void Remove(WorkingColorStop stop)
        {
            if (!_stops.Remove(stop)) return;
            stop.Changed -= OnChanged;
            stop.StopColor.Changed -= OnChanged;
            OnChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Whether a stop can be added below <paramref name="stop"/>: there is a stop below it. The new stop is halfway
        /// between the two, coloured halfway between them; the limits are the values of the neighbours (null at an end),
        /// between which <paramref name="stop"/> may be moved.
        /// </summary>
        public bool CanCreateStopBelow(WorkingColorStop stop, out WorkingColorStop newStop, out double? maxValueAllowed, out double? minValueAllowed)
        {
            List<WorkingColorStop> ordered = FixedStopsAscendingColorStops;
            int i = ordered.IndexOf(stop);
            if (i < 0)
                i = ordered.FindIndex(s => WorkingColorStop.ValueStopColorComparer.Equals(s, stop));
            maxValueAllowed = i >= 0 && i < ordered.Count - 1 ? ordered[i + 1].Value : null;
            minValueAllowed = i > 0 ? ordered[i - 1].Value : null;
            newStop = null;
            if (i <= 0)
                return false;
            WorkingColorStop below = ordered[i - 1];
            newStop = new WorkingColorStop((below.Value + ordered[i].Value) / 2, new StopColor(StopColor.Blend(below.StopColor.Above, ordered[i].StopColor.Below, 0.5)));
            return true;
        }

        private void Hook(WorkingColorStop stop)
        {
            stop.Changed += OnChanged;
            stop.StopColor.Changed += OnChanged;
        }

        private void OnChanged(object sender, EventArgs e) => Changed?.Invoke(this, e);
    }
}
