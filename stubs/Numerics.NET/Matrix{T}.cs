// Stand-in for Numerics.NET.Matrix<T> (Extreme Optimization) on MathNet.Numerics; only double is supported.
using Numerics.NET.LinearAlgebra;
using MN = MathNet.Numerics.LinearAlgebra;

namespace Numerics.NET
{
    /// <summary>A dense matrix.</summary>
    public class Matrix<T> where T : struct
    {
        /// <summary>
        /// Inner holds doubles only: for any T other than double, the object cast in GetValue
        /// throws InvalidCastException, unlike Numerics.NET, which supports other element types.
        /// </summary>
        internal readonly MN.Matrix<double> Inner;

        internal Matrix(MN.Matrix<double> inner)
        {
            Inner = inner;
        }

        public int RowCount => Inner.RowCount;
        public int ColumnCount => Inner.ColumnCount;
        public IReadOnlyList<DenseVector<T>> Rows => Inner.EnumerateRows().Select(r => new DenseVector<T>(r)).ToList();

        public T GetValue(int row, int column) => (T)(object)Inner[row, column];

        public SingularValueDecomposition<T> GetSingularValueDecomposition()
        {
            return new SingularValueDecomposition<T>(Inner.Svd(true));
        }

        public static DenseVector<T> operator *(Matrix<T> m, DenseVector<T> v) => new DenseVector<T>(m.Inner * v.Inner);
    }
}
