// Stand-in for PrizMetrik.GdtAnalysis.GdtPositionResult (the position result of one feature).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtPositionResult
    {
        public GdtFeature Feature { get; init; }
        public double MeasuredDeviation { get; init; }
        public double TolZoneSize { get; init; }
        public double DistOutOfTol { get; init; }
    }
}
