// Stand-in for PrizMetrik.GdtAnalysis.GdtRadiusResult (the radius result of one feature).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtRadiusResult
    {
        public GdtFeature Feature { get; init; }
        public double MeasuredResult { get; init; }
        public double DistanceOutOfTol { get; init; }
    }
}
