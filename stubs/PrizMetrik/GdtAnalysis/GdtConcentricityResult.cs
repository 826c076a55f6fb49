// Stand-in for PrizMetrik.GdtAnalysis.GdtConcentricityResult (the concentricity result of one feature).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtConcentricityResult
    {
        public GdtFeature Feature { get; init; }
        public double MeasuredDeviation { get; init; }
        public double TolZoneSize { get; init; }
        public double DistOutOfTol { get; init; }
    }
}
