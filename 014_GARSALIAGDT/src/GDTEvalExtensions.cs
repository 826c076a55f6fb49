/*
 * Adds status lookup and length rescaling to GDTEvalAttempt as C# extension members.
 */
using GARSALIA.Core;

namespace GARSALIA.GDT;

public static class GDTEvalExtensions
{
    extension(GDTEvalAttempt eval)
    {
        // HasAmountOut is tested first, so an attempt with both an amount out and a measured
        // deviation reads Fail, and one with neither reads Unknown.
        public GDTResults_old.Status GetStatus() => eval.HasAmountOut(out var _)
            ? GDTResults_old.Status.Fail
            : eval.HasMeasuredDeviation(out var _)
                ? GDTResults_old.Status.Pass
                : GDTResults_old.Status.Unknown;

        public void Scale(UnitsProfile from, UnitsProfile to)
        {
            if (Equals(from, to))
            {
                return;
            }

            var lengthScale = UnitOfLength.GetConversionFactor(from.LengthUnits, to.LengthUnits);
            eval.Scale(lengthScale);
        }
    }
}
