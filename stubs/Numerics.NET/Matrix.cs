// Stand-in for Numerics.NET.Matrix (Extreme Optimization) on MathNet.Numerics.
namespace Numerics.NET
{
    /// <summary>Factory of matrices.</summary>
    public static class Matrix
    {
        public static Matrix<double> Create(double[,] values)
        {
            return new Matrix<double>(MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.DenseOfArray(values));
        }
    }
}
