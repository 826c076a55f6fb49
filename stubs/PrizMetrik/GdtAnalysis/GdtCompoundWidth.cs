// Stand-in for PrizMetrik.GdtAnalysis.GdtCompoundWidth (the width between two plane features).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtCompoundWidth : GdtFeature
    {
        public GdtFeature PlaneFeature1 { get; private set; }
        public GdtFeature PlaneFeature2 { get; private set; }

        public void SetPlaneFeature1(GdtFeature plane) => PlaneFeature1 = plane;
        public void SetPlaneFeature2(GdtFeature plane) => PlaneFeature2 = plane;

        /// <summary>
        /// Computes the actual or nominal width between the two planes. This is engine work, so the
        /// stand-in computes nothing and returns false.
        /// </summary>
        public bool Compute(GdtActualNominal actualNominal) => false;
    }
}
