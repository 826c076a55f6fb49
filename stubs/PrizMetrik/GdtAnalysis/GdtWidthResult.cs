// Stand-in for PrizMetrik.GdtAnalysis.GdtWidthResult (the width result of one feature).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtWidthResult
    {
        public GdtFeature Feature { get; init; }
        public double MeasuredResult { get; init; }
        public double DistanceOutOfTol { get; init; }
    }
}
