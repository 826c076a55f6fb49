// Stand-in for PrizMetrik.GdtAnalysis.GdtDatum (a datum defined by a feature).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtDatum : GdtObject
    {
        public GdtFeature Feature { get; set; }
    }
}
