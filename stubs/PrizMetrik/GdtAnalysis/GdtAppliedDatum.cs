// Stand-in for PrizMetrik.GdtAnalysis.GdtAppliedDatum (a datum reference with its material modifier).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtAppliedDatum
    {
        public GdtAppliedDatum(GdtDatum datum, GdtMCM modifier)
        {
            Datum = datum;
            Modifier = modifier;
        }

        public GdtDatum Datum { get; }
        public GdtMCM Modifier { get; }
    }
}
