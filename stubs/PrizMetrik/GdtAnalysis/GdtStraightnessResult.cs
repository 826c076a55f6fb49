// Stand-in for PrizMetrik.GdtAnalysis.GdtStraightnessResult (the straightness result of one feature).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtStraightnessResult
    {
        public GdtFeature Feature { get; init; }
        public double MeasuredDeviation { get; init; }
        public double TolZoneSize { get; init; }
        public double DistOutOfTol { get; init; }
    }
}
