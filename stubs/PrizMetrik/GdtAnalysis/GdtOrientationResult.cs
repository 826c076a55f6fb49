// Stand-in for PrizMetrik.GdtAnalysis.GdtOrientationResult (the orientation result of one feature).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtOrientationResult
    {
        public GdtFeature Feature { get; init; }
        public double MeasuredDeviation { get; init; }
        public double TolZoneSize { get; init; }
        public double DistOutOfTol { get; init; }
    }
}
