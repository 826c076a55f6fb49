// Stand-in for Numerics.NET.LinearAlgebra.DenseVector<T> (Extreme Optimization) on MathNet.Numerics; only double is supported.
using MN = MathNet.Numerics.LinearAlgebra;

namespace Numerics.NET.LinearAlgebra
{
    /// <summary>A dense vector.</summary>
    public class DenseVector<T> where T : struct
    {
        internal readonly MN.Vector<double> Inner;

        internal DenseVector(MN.Vector<double> inner)
        {
            Inner = inner;
        }

        public int Length => Inner.Count;

        public T[] ToArray() => Inner.Select(v => (T)(object)v).ToArray();

        public static explicit operator DenseVector<T>(T[] values) =>
            new DenseVector<T>(MN.Vector<double>.Build.DenseOfEnumerable(values.Select(v => (double)(object)v)));
    }
}
