// Stand-in for PrizMetrik.GdtAnalysis.GdtDiameterResult (the diameter result of one feature).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtDiameterResult
    {
        public GdtFeature Feature { get; init; }
        public double MeasuredResult { get; init; }
        public double DistanceOutOfTol { get; init; }
    }
}
