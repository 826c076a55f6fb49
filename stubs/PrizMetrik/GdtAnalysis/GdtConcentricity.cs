// Stand-in for PrizMetrik.GdtAnalysis.GdtConcentricity (concentricity).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtConcentricity : GdtWithDatums
    {
        public GdtMCM Modifier { get; set; }
        public double CrossSectionCriteria { get; set; }
        public bool ProjectedZoneEnabled { get; set; }
        public double ProjectedZoneValue { get; set; }
    }
}
