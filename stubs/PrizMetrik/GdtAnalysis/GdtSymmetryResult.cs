// Stand-in for PrizMetrik.GdtAnalysis.GdtSymmetryResult (the symmetry result of one feature).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtSymmetryResult
    {
        public GdtFeature Feature { get; init; }
        public double MeasuredDeviation { get; init; }
        public double TolZoneSize { get; init; }
        public double DistOutOfTol { get; init; }
    }
}
