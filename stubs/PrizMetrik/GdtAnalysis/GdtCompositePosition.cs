// Stand-in for PrizMetrik.GdtAnalysis.GdtCompositePosition (composite position).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtCompositePosition : GdtPosition
    {
        public GdtMCM ModifierLowerTier { get; set; }
        public bool ProjectedZoneEnabledLowerTier { get; set; }
        public double ProjectedZoneValueLowerTier { get; set; }
        public bool NearSideProjectedZoneEnabled { get; set; }
        public bool NearSideProjectedZoneEnabledLowerTier { get; set; }
        public double ToleranceLowerTier { get; set; }
        public bool PrimaryInLowerTier { get; set; }
        public bool SecondaryInLowerTier { get; set; }
        public bool TertiaryInLowerTier { get; set; }

        protected readonly List<object> _resultsLowerTier = new List<object>();
        /// <summary>Per-feature results of the lower tier; empty when not evaluated.</summary>
        public List<object> GetResultsLowerTier() => _resultsLowerTier;
    }
}
