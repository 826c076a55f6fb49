using System.Drawing;

namespace GARSALIA.Core
{
    /// <summary>
    /// The stops of a colour map that cannot be built: no stops, every value grey.
    /// </summary>
    public class InvalidColorStops : IHaveColorStops, IGetColors
    {
        public IEnumerable<WorkingColorStop> GetStopsAscendingOrder() => Enumerable.Empty<WorkingColorStop>();

        public double GetValueRange() => 0;

        public List<Color> GetColors(IReadOnlyList<double> values, int fromIndex = 0) =>
            values == null ? new List<Color>() : values.Skip(fromIndex).Select(GetColor).ToList();

        public Color GetColor(double value) => StopColorSettingsFactory.GrayNotBackgroundColor;
    }
}
