/*
 * Picks the stop source (fixed stops from the settings or the dynamic colour map's stops) and
 * follows changes from both the dynamic colour map and the settings. Each change re-reads the
 * stops and compares them with the last snapshot, so listeners are only notified and RevisionLevel
 * only rises when the stop values or colours really differ.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// The colour map in use: the dynamic colour map's stops, or the fixed stops when the settings say so.
    /// <see cref="RevisionLevel"/> goes up on every change of the stops' values or colours.
    /// </summary>
    public class WorkingColorizer : IColorizer
    {
        /// <summary>
        /// Values and colours of the stops as of the last notification; OnChanged compares against
        /// it.
        /// </summary>
        private (double[] values, int[] colors) _snapshot;

        /// <summary>Takes over <paramref name="dynamicColorizer"/>: disposing this disposes it.</summary>
        public WorkingColorizer(DynamicColorizer dynamicColorizer, WorkingColorizerSettings settings)
        {
            DynamicColorizer = dynamicColorizer;
            Settings = settings;
            // The stops and snapshot are taken before subscribing, so the first event already has
            // a baseline to compare against.
            Stops = CurrentStops();
            _snapshot = ColorStops.Snapshot(Stops);
            DynamicColorizer.StopsChanged += OnChanged;
            DynamicColorizer.ColorChanged += OnChanged;
            Settings.Changed += OnChanged;
        }

        public event EventHandler StopsChanged;
        public event EventHandler ColorChanged;

        public DynamicColorizer DynamicColorizer { get; }

        public WorkingColorizerSettings Settings { get; }

        public IHaveColorStops Stops { get; private set; }

        public int RevisionLevel { get; private set; }

        public IHaveColorStops GetStops() => Stops;

        public void Dispose()
        {
            // Unsubscribes before disposing so a late event cannot reach this object; Settings is
            // unsubscribed but not disposed.
            DynamicColorizer.StopsChanged -= OnChanged;
            DynamicColorizer.ColorChanged -= OnChanged;
            Settings.Changed -= OnChanged;
            DynamicColorizer.Dispose();
        }

        /// <summary>
        /// Decided on every call, so a change of CreationMethod swaps the source at the next
        /// OnChanged.
        /// </summary>
        private IHaveColorStops CurrentStops() =>
            Settings.CreationMethod == StopCreationMethod.Fixed ? Settings.FixedColorizerSettings.GetStops() : DynamicColorizer.Stops;

        private void OnChanged(object sender, EventArgs e)
        {
            Stops = CurrentStops();
            var snapshot = ColorStops.Snapshot(Stops);
            // Example: same values but one colour differs, so RevisionLevel goes up by one and
            // only ColorChanged is raised.
            bool valuesChanged = !snapshot.values.SequenceEqual(_snapshot.values);
            bool colorsChanged = !snapshot.colors.SequenceEqual(_snapshot.colors);
            _snapshot = snapshot;
            if (!valuesChanged && !colorsChanged)
                return;
            RevisionLevel++;
            // When values and colours both changed, only StopsChanged is raised.
            if (valuesChanged)
                StopsChanged?.Invoke(this, EventArgs.Empty);
            else
                ColorChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
