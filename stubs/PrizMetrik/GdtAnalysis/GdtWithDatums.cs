// Stand-in for PrizMetrik.GdtAnalysis.GdtWithDatums (a check referenced to datums).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public abstract class GdtWithDatums : GdtAnnotation
    {
        public GdtAppliedDatumCollection PrimaryDatums { get; private set; } = new GdtAppliedDatumCollection();
        public GdtAppliedDatumCollection SecondaryDatums { get; private set; } = new GdtAppliedDatumCollection();
        public GdtAppliedDatumCollection TertiaryDatums { get; private set; } = new GdtAppliedDatumCollection();
        /// <summary>Set by an evaluation whose datums could not be fitted together.</summary>
        public bool DatumsDontFit { get; protected set; }

        public void SetPrimaryDatums(GdtAppliedDatumCollection datums) => PrimaryDatums = datums;
        public void SetSecondaryDatums(GdtAppliedDatumCollection datums) => SecondaryDatums = datums;
        public void SetTertiaryDatums(GdtAppliedDatumCollection datums) => TertiaryDatums = datums;

        /// <summary>Datum frames found by an evaluation; identity until then.</summary>
        public GeoTransform GetNominalDatum() => new GeoTransform();
        public GeoTransform GetActualDatum() => new GeoTransform();
        public GeoTransform GetFitFromActualDatum() => new GeoTransform();
    }
}
