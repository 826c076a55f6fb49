using System.Drawing;

namespace GARSALIA.Core
{
    /// <summary>
    /// A set of colour stops, and the colours it gives values.
    /// </summary>
    public interface IHaveColorStops
    {
        IEnumerable<WorkingColorStop> GetStopsAscendingOrder();

        /// <summary>Span between the lowest and highest finite stop values.</summary>
        double GetValueRange();

        /// <summary>The colours of <paramref name="values"/> from <paramref name="fromIndex"/> on.</summary>
        List<Color> GetColors(IReadOnlyList<double> values, int fromIndex = 0);
    }
}
