namespace GARSALIA.Optimization
{
    /// <summary>
    /// Numerical services of an outside math library.
    /// </summary>
    public interface IMathProviderFactory
    {
        ISingularValueDecompositionProvider GetSingularValueDecompositionInstance();
        double ComputeMedian(double[] values);
        /// <summary>Real roots of A x^3 + B x^2 + C x + D.</summary>
        void RootCubicPolynomial(double A, double B, double C, double D, out double[] roots);
    }
}
