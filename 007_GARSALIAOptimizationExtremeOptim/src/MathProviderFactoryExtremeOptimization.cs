using GARSALIA.Logging;
using Numerics.NET;
using Numerics.NET.Curves;
using Numerics.NET.Statistics;
using System;

namespace GARSALIA.Optimization.ExtremeOptimizationMathProvider
{
    /// <summary>
    /// Math provider that requires a developer license with Extreme Optimization
    /// </summary>
    public class MathProviderFactoryExtremeOptimization : IMathProviderFactory
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(MathProviderFactoryExtremeOptimization));

        string user;
        string comp;
        string code;

        bool initialized;

        /// <summary>
        /// Constructor
        /// </summary>
        public MathProviderFactoryExtremeOptimization()
        {
            // Set default development license
            user = "Jane Sample";
            comp = "Sample Industries";
            code = "LICENSE-KEY-PLACEHOLDER";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MathProviderFactoryExtremeOptimization(string licenseUser, string licenseCompany, string licenseCode)
        {
            user = licenseUser;
            comp = licenseCompany;
            code = licenseCode;
        }

        /// <summary>
        /// Returns an instance of a SingularValueDecompositionProvider from the specific math libary.
        /// </summary>
        /// <returns>
        /// Null if the math library doesn't implement the SVD interface.
        /// </returns>
        public ISingularValueDecompositionProvider GetSingularValueDecompositionInstance()
        {
            // Every public entry point verifies the license before touching the library.
            InitializeIfNeeded();
            return new SVDProviderExtremeOptimization();
        }

        public double ComputeMedian(double[] values)
        {
            InitializeIfNeeded();
            return Stats.Median(values);
        }

        /// <summary>
        /// Roots from descending coefficients (A x^3 + B x^2 + C x + D)
        /// </summary>
        public void RootCubicPolynomial(double A, double B, double C, double D, out double[] roots)
        {
            InitializeIfNeeded();
            // The polynomial takes coefficients from the lowest degree up, so the descending A..D
            // are reversed. For example, x^3 - 6x^2 + 11x - 6 becomes [-6, 11, -6, 1], with roots
            // 1, 2 and 3.
            var polynomial = new Polynomial([D, C, B, A]);
            roots = polynomial.FindRoots();
        }

        private void InitializeIfNeeded()
        {
            if (initialized) return;

            lock (this)
            {
                // Checked again under the lock so that only one thread runs the verification when
                // several arrive at once.
                if (initialized) return;

                // force the verification to occur
                License.Verify(user, comp, code);
                // The credentials are only needed once: after a successful verification,
                // initialized is true and they are never read again. If Verify throws, the flag
                // stays false and the fields are unchanged, so the next call retries.
                user = comp = code = "";

                initialized = true;
            }
        }
    }
}
