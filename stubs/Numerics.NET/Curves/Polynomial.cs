// Stand-in for Numerics.NET.Curves.Polynomial (Extreme Optimization) on MathNet.Numerics.
namespace Numerics.NET.Curves
{
    /// <summary>A polynomial with coefficients from the lowest degree up.</summary>
    public class Polynomial
    {
        private readonly double[] _coefficients;

        public Polynomial(double[] coefficients)
        {
            _coefficients = coefficients;
        }

        /// <summary>The real roots, in ascending order.</summary>
        public double[] FindRoots()
        {
            return MathNet.Numerics.FindRoots.Polynomial(_coefficients)
                .Where(c => Math.Abs(c.Imaginary) <= 1e-9 * Math.Max(1, c.Magnitude))
                .Select(c => c.Real).OrderBy(r => r).ToArray();
        }
    }
}
