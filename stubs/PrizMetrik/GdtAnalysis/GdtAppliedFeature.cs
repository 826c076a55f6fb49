// Stand-in for PrizMetrik.GdtAnalysis.GdtAppliedFeature (a feature used as actual or nominal).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtAppliedFeature
    {
        public GdtAppliedFeature(GdtFeature feature, GdtActualNominal actualNominal)
        {
            Feature = feature;
            ActualNominal = actualNominal;
        }

        public GdtFeature Feature { get; }
        public GdtActualNominal ActualNominal { get; }
    }
}
