// Stand-in for PrizMetrik.GdtAnalysis.GdtDimensionTolerance (size dimensions).
namespace PrizMetrik.GdtAnalysis
{
    public abstract class GdtDimensionTolerance : GdtAnnotation
    {
        public enum GdtDimensionType
        {
            NominalWithTol,
            TolOnly,
            Limit
        }

        public GdtDimensionType Type { get; set; }
        public double Nominal { get; set; }
        public double PlusTolerance { get; set; }
        public double MinusTolerance { get; set; }
        public double UpperLimit { get; set; }
        public double LowerLimit { get; set; }
    }
}
