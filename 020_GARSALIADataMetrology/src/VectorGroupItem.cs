using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    public partial class VectorGroupItem
    {
        /// <summary>
        /// The vector runs from the projected (nominal) point to the probed surface point; its sign is
        /// the sign of the error, as the length alone is never negative.
        /// </summary>
        public void Set(NVector3 projectedPt, NVector3 probeSfcPt, double error)
        {
            Origin = projectedPt;
            Delta = probeSfcPt - projectedPt;
            IsDeltaPositive = error >= 0;
        }
    }
}
