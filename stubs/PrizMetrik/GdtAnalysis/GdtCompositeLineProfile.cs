// Stand-in for PrizMetrik.GdtAnalysis.GdtCompositeLineProfile (composite line profile).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtCompositeLineProfile : GdtLineProfile
    {
        public double OuterToleranceValueLowerTier { get; set; }
        public double ToleranceLowerTier { get; set; }
        public bool PrimaryInLowerTier { get; set; }
        public bool SecondaryInLowerTier { get; set; }
        public bool TertiaryInLowerTier { get; set; }

        protected readonly List<object> _resultsLowerTier = new List<object>();
        /// <summary>Per-feature results of the lower tier; empty when not evaluated.</summary>
        public List<object> GetResultsLowerTier() => _resultsLowerTier;
    }
}
