/*
 * Decomposes a double matrix by singular value decomposition so callers can read the singular
 * values, U and V, and solve AX = B through a pseudo-inverse. SetAMatrixAndDecompose must run
 * first. Every other method reads svd through a null-forgiving access, so calling one earlier
 * throws a NullReferenceException. A later call replaces the stored decomposition.
 */
using Numerics.NET.LinearAlgebra;
using System;

namespace GARSALIA.Optimization.ExtremeOptimizationMathProvider
{
    internal class SVDProviderExtremeOptimization : ISingularValueDecompositionProvider
    {
        /// <summary>
        /// Holds the latest decomposition and stays null until SetAMatrixAndDecompose runs.
        /// </summary>
        SingularValueDecomposition<double>? svd;

        /// <summary>
        /// Solves the AX = B problem using SVD
        /// </summary>
        /// <param name="a">
        /// Double[#samples, #parameters]
        /// </param>
        public void SetAMatrixAndDecompose(double[,] a)
        {
            var m = Numerics.NET.Matrix.Create(a);

            svd = m.GetSingularValueDecomposition();
        }

        public double[] GetSingularValues()
        {
            return svd!.SingularValues.ToArray();
        }

        public double[] BackSubstitute(double singularValueTolerance, double[] rhs)
        {
            var pinv = svd!.GetPseudoInverse(singularValueTolerance);
            // For an a with m rows and n columns the pseudo-inverse is n by m, so rhs needs m
            // entries and the result has n entries: a 5x2 a takes 5 values and returns 2.
            return (pinv * (DenseVector<double>)rhs).ToArray();
        }

        public double[,] GetVMatrix()
        {
            var rows = svd!.RightSingularVectors.Rows.Count;
            var cols = svd!.RightSingularVectors.ColumnCount;

            // Copies each element into a new array, so the caller's array does not share storage
            // with svd.
            var vmat = new double[rows, cols];

            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    vmat[row, col] = svd!.RightSingularVectors.GetValue(row, col);
                }
            }
            return vmat;
        }

        public double[,] GetUMatrix()
        {
            var rows = svd!.LeftSingularVectors.Rows.Count;
            var cols = svd!.LeftSingularVectors.ColumnCount;

            // Same element-by-element copy as GetVMatrix, here for the left singular vectors.
            var umat = new double[rows, cols];

            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    umat[row, col] = svd!.LeftSingularVectors.GetValue(row, col);
                }
            }
            return umat;
        }
    }
}
