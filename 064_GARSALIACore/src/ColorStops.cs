using System.Drawing;

namespace GARSALIA.Core
{
    /// <summary>
    /// Colour stops in ascending order. A value between two stops blends from the lower stop's colour above to the
    /// upper stop's colour below; a value beyond the ends takes the outer colour of the end stop; NaN is grey.
    /// </summary>
    public class ColorStops : IHaveColorStops, IGetColors
    {
        private readonly List<WorkingColorStop> _stops;

        public ColorStops(IEnumerable<WorkingColorStop> stops)
        {
            _stops = stops.OrderBy(s => s.Value).ToList();
        }

        public IEnumerable<WorkingColorStop> GetStopsAscendingOrder() => _stops;

        public double GetValueRange()
        {
            var finite = _stops.Select(s => s.Value).Where(double.IsFinite).ToList();
            return finite.Count < 2 ? 0 : finite.Max() - finite.Min();
        }

        public List<Color> GetColors(IReadOnlyList<double> values, int fromIndex = 0) =>
            values == null ? new List<Color>() : values.Skip(fromIndex).Select(GetColor).ToList();

        public Color GetColor(double value)
        {
            if (_stops.Count == 0 || double.IsNaN(value))
                return StopColorSettingsFactory.GrayNotBackgroundColor;
            if (value < _stops[0].Value)
                return _stops[0].StopColor.Below;
            for (int i = 0; i < _stops.Count - 1; i++)
            {
                WorkingColorStop low = _stops[i], high = _stops[i + 1];
                if (value > high.Value)
                    continue;
                if (double.IsInfinity(low.Value))
                    return high.StopColor.Below;
                if (double.IsInfinity(high.Value) || high.Value <= low.Value)
                    return low.StopColor.Above;
                return StopColor.Blend(low.StopColor.Above, high.StopColor.Below, (value - low.Value) / (high.Value - low.Value));
            }
            return value > _stops[^1].Value ? _stops[^1].StopColor.Above : _stops[^1].StopColor.Below;
        }

        /// <summary>Two sets are equal when their stops have the same values and colours.</summary>
        public override bool Equals(object obj) =>
            obj is IHaveColorStops other && _stops.SequenceEqual(other.GetStopsAscendingOrder(), WorkingColorStop.ValueStopColorComparer);

        public override int GetHashCode() => _stops.Count;

        /// <summary>The stop values and colours (two per stop), to tell later whether either changed.</summary>
        public static (double[] values, int[] colors) Snapshot(IHaveColorStops stops)
        {
            List<WorkingColorStop> list = stops?.GetStopsAscendingOrder().ToList() ?? new List<WorkingColorStop>();
            return (list.Select(s => s.Value).ToArray(), list.SelectMany(s => new[] { s.StopColor.Above.ToArgb(), s.StopColor.Below.ToArgb() }).ToArray());
        }
    }
}
