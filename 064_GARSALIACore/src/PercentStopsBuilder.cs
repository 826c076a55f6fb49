using System.Drawing;

namespace GARSALIA.Core
{
    /// <summary>
    /// Builds the colours of stops evenly spaced between a low and a high colour.
    /// </summary>
    public static class PercentStopsBuilder
    {
        /// <summary>
        /// <paramref name="numberOfStops"/> stop colours, lowest first. Continuous (and Invalid): stop i is the blend at
        /// (i+1)/(n+1) on both sides. Discrete: n+1 bands of blends at j/n, stop i stepping from band i below to band i+1 above.
        /// </summary>
        public static List<StopColor> Build(Color low, Color high, int numberOfStops, PercentStopsColorStyle colorStyle)
        {
            int n = Math.Max(0, numberOfStops);
            if (colorStyle == PercentStopsColorStyle.Discrete)
                return Enumerable.Range(0, n).Select(i => new StopColor(StopColor.Blend(low, high, (i + 1.0) / n), StopColor.Blend(low, high, (double)i / n))).ToList();
            return Enumerable.Range(0, n).Select(i => new StopColor(StopColor.Blend(low, high, (i + 1.0) / (n + 1)))).ToList();
        }
    }
}
