namespace GARSALIA.Optimization
{
    /// <summary>
    /// Singular value decomposition of one matrix A = U S V^T at a time.
    /// </summary>
    public interface ISingularValueDecompositionProvider
    {
        void SetAMatrixAndDecompose(double[,] a);
        double[] GetSingularValues();
        /// <summary>Solves A x = rhs, dropping singular values below the tolerance.</summary>
        double[] BackSubstitute(double singularValueTolerance, double[] rhs);
        double[,] GetVMatrix();
        double[,] GetUMatrix();
    }
}
