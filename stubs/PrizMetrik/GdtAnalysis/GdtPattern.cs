// Stand-in for PrizMetrik.GdtAnalysis.GdtPattern (a pattern of features).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtPattern : GdtFeature
    {
        public GdtAppliedFeatureCollection SubFeatures { get; private set; } = new GdtAppliedFeatureCollection();
        public void SetSubFeatures(GdtAppliedFeatureCollection features) => SubFeatures = features;
    }
}
