// Stand-in for PrizMetrik.GdtAnalysis.GdtMCM (material condition modifier).
namespace PrizMetrik.GdtAnalysis
{
    public enum GdtMCM
    {
        RegardlessOfFeatureSize,
        MaximumMaterialCondition,
        LeastMaterialCondition
    }
}
