// Stand-in for PrizMetrik.GdtAnalysis.GdtProfileResult (the profile result of one feature).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtProfileResult
    {
        public GdtFeature Feature { get; init; }
        public double MeasuredDeviation { get; init; }
        public double DistanceFromNominal { get; init; }
    }
}
