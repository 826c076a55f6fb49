namespace GARSALIA.Core
{
    /// <summary>
    /// A colour map whose stops follow the data values and the tolerance; the stops are rebuilt when the values or
    /// settings change, and <see cref="StopsChanged"/> or <see cref="ColorChanged"/> tells which part changed.
    /// </summary>
    public class DynamicColorizer : IDisposable
    {
        private List<double> _values;
        private (double[] values, int[] colors) _snapshot;

        public DynamicColorizer(DynamicColorizerSettings settings, IToleranceDeviation tolerance)
        {
            Settings = settings;
            Tolerance = tolerance;
            Stops = DynamicColorStopsBuilder.Create(null, tolerance, settings.StopValueSettings, settings.StopColorSettings);
            _snapshot = ColorStops.Snapshot(Stops);
            Settings.Changed += OnSettingsChanged;
        }

        public event EventHandler StopsChanged;
        public event EventHandler ColorChanged;

        public DynamicColorizerSettings Settings { get; }

        /// <summary>The tolerance the stops are placed by.</summary>
        public IToleranceDeviation Tolerance { get; }

        public IDynamicColorStops Stops { get; private set; }

        /// <summary>Takes the values to colour (null for none) and rebuilds the stops.</summary>
        public void SetValues(List<double> values)
        {
            _values = values;
            Rebuild();
        }

        public void Dispose() => Settings.Changed -= OnSettingsChanged;

        private void OnSettingsChanged(object sender, EventArgs e) => Rebuild();

        private void Rebuild()
        {
            Stops = DynamicColorStopsBuilder.Create(_values, Tolerance, Settings.StopValueSettings, Settings.StopColorSettings);
            var snapshot = ColorStops.Snapshot(Stops);
            bool valuesChanged = !snapshot.values.SequenceEqual(_snapshot.values);
            bool colorsChanged = !snapshot.colors.SequenceEqual(_snapshot.colors);
            _snapshot = snapshot;
            if (valuesChanged)
                StopsChanged?.Invoke(this, EventArgs.Empty);
            else if (colorsChanged)
                ColorChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
