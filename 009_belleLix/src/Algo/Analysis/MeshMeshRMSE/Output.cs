namespace belleLix.Algo.Analysis.MeshMeshRMSE
{
    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Root mean square error.
        /// </summary>
        public double RootMeanSquareError;
    }
}
