// Stand-in for Numerics.NET.LinearAlgebra.SingularValueDecomposition<T> (Extreme Optimization) on MathNet.Numerics.
using MN = MathNet.Numerics.LinearAlgebra;

namespace Numerics.NET.LinearAlgebra
{
    /// <summary>A = U S V^T of a matrix.</summary>
    public class SingularValueDecomposition<T> where T : struct
    {
        private readonly MN.Factorization.Svd<double> _svd;

        internal SingularValueDecomposition(MN.Factorization.Svd<double> svd)
        {
            _svd = svd;
        }

        public DenseVector<T> SingularValues => new DenseVector<T>(_svd.S);
        public Matrix<T> LeftSingularVectors => new Matrix<T>(_svd.U);
        public Matrix<T> RightSingularVectors => new Matrix<T>(_svd.VT.Transpose());

        /// <summary>V S^+ U^T, with singular values at or below the tolerance taken as zero.</summary>
        public Matrix<T> GetPseudoInverse(double tolerance)
        {
            var s = _svd.S;
            var sInv = MN.Matrix<double>.Build.Dense(_svd.VT.RowCount, _svd.U.RowCount);
            for (int i = 0; i < s.Count; i++)
                if (s[i] > tolerance)
                    sInv[i, i] = 1 / s[i];
            return new Matrix<T>(_svd.VT.TransposeThisAndMultiply(sInv) * _svd.U.Transpose());
        }
    }
}
