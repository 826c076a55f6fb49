/*
 * Builds lazily cached lookup tables for easing curves. Each property except Linear evaluates a
 * polynomial with no constant term at 21 evenly spaced points through GetAnimationArray. The
 * result is stored in its backing field on first access. Every later access returns that same
 * array instance, so writing into a returned array changes it for all later callers.
 */
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.Data.Data;

namespace UI.BusinessLogic.Managers
{
    /// <summary>
    /// Animation curves given by polynomials of up to 5. degree f(x) with x in range <0,1>.
    /// Each array holds the values f(x) sampled in 0.05 steps, from f(0) = 0 to f(1) = 1
    /// (Linear holds only its two end points).
    /// </summary>
    public static class AnimationFunction
    {
        private static double[] linear;
        private static double[] easeOutQuadratic;
        private static double[] easeOutCubic;
        private static double[] easeOutQuartic;
        private static double[] easeOutQuintic;
        private static double[] easeInOutCubic;
        private static double[] easeInOutQuintic;
        private static double[] easeInCubic;
        private static double[] easeInQuartic;
        private static double[] easeInQuintic;
        private static double[] outInQuartic;
        private static double[] backInCubic;
        private static double[] backInQuartic;
        private static double[] overshootCubic;
        private static double[] overshootQuartic;
        private static double[] outElasticSmall;
        private static double[] outElasticBig;

        /// <summary>
        /// Linear has only two entries, unlike the 21-entry tables, so code that indexes these
        /// arrays must not assume a fixed length.
        /// </summary>
        public static double[] Linear => linear ??= new double[] { 0, 1 };
        /// <summary>
        /// Coefficients are passed highest degree first (c5 down to c1), so this is f(x) = 2x − x²,
        /// e.g. f(0.5) = 0.75.
        /// </summary>
        public static double[] EaseOutQuadratic => easeOutQuadratic ??= GetAnimationArray(0, 0, 0, 1, 0);
        public static double[] EaseOutCubic => easeOutCubic ??= GetAnimationArray(0, 0, 1, 0, 0);
        public static double[] EaseOutQuartic => easeOutQuartic ??= GetAnimationArray(0, 1, 0, 0, 0);
        public static double[] EaseOutQuintic => easeOutQuintic ??= GetAnimationArray(1, 0, 0, 0, 0);
        /// <summary>
        /// f(x) = −2x³ + 3x², symmetric around the midpoint: f(0.5) = −0.25 + 0.75 = 0.5.
        /// </summary>
        public static double[] EaseInOutCubic => easeInOutCubic ??= GetAnimationArray(0, 0, -2, 3, 0);
        public static double[] EaseInOutQuintic => easeInOutQuintic ??= GetAnimationArray(6, -15, 10, 0, 0);
        public static double[] EaseInCubic => easeInCubic ??= GetAnimationArray(0, 0, 1, -3, 3);
        public static double[] EaseInQuartic => easeInQuartic ??= GetAnimationArray(0, -1, 4, -6, 4);
        public static double[] EaseInQuintic => easeInQuintic ??= GetAnimationArray(1, -5, 10, -10, 5);
        public static double[] OutInQuartic => outInQuartic ??= GetAnimationArray(0, 0, 6, -9, 4);
        /// <summary>
        /// f(x) = 4x³ − 3x² dips below zero before rising, e.g. f(0.5) = 0.5 − 0.75 = −0.25.
        /// </summary>
        public static double[] BackInCubic => backInCubic ??= GetAnimationArray(0, 0, 4, -3, 0);
        public static double[] BackInQuartic => backInQuartic ??= GetAnimationArray(0, 2, 2, -3, 0);
        /// <summary>
        /// f(x) = 4x³ − 9x² + 6x rises above 1 before settling, e.g. f(0.75) = 1.6875 − 5.0625 +
        /// 4.5 = 1.125.
        /// </summary>
        public static double[] OvershootCubic => overshootCubic ??= GetAnimationArray(0, 0, 4, -9, 6);
        public static double[] OvershootQuartic => overshootQuartic ??= GetAnimationArray(0, -2, 10, -15, 8);
        /// <summary>
        /// These coefficients sum to 33 − 106 + 126 − 67 + 15 = 1, so the polynomial itself also
        /// reaches 1 at x = 1.
        /// </summary>
        public static double[] OutElasticSmall => outElasticSmall ??= GetAnimationArray(33, -106, 126, -67, 15);
        public static double[] OutElasticBig => outElasticBig ??= GetAnimationArray(56, -175, 200, -100, 20);

        // discretize (generate f(x) arrays)
        // if added curves (polynomes) generate those arrays in 0.05 step in the same way as the upper above ones
        private static double[] GetAnimationArray(double c5, double c4, double c3, double c2, double c1)
        {
            // Index i holds x = i·0.05. The end points are written directly rather than computed,
            // so entry 20 is 1 even when the coefficients do not sum to 1.
            var array = new double[21];
            array[0] = 0;
            array[20] = 1;
            // x is advanced by repeated addition, so the sample at index i equals i·0.05 only up
            // to floating-point rounding.
            var x = 0.05;

            for (int i = 1; i < 20; i++)
            {
                var x2 = x * x;
                var x3 = x2 * x;
                var x4 = x3 * x;
                var x5 = x4 * x;

                // Each power is computed once per sample from the previous one, and the terms are
                // then weighted by c5…c1.
                array[i] = c5 * x5 + c4 * x4 + c3 * x3 + c2 * x2 + c1 * x;

                x += 0.05;
            }

            return array;
        }
    }
}
