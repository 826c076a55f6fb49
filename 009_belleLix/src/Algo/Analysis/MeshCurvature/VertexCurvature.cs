namespace belleLix.Algo.Analysis.MeshCurvature
{
    /// <summary>
    /// Vertex curvature.
    /// </summary>
    public class VertexCurvature
    {
        /// <summary>
        /// K1 principal curvature.
        /// </summary>
        public double K1;

        /// <summary>
        /// K2 principal curvature.
        /// </summary>
        public double K2;

        /// <summary>
        /// First axis of the principal curvature.
        /// </summary>
        public valradex.Math.MGVectorT<double> T1;

        /// <summary>
        /// Second axis of the principal curvature.
        /// </summary>
        public valradex.Math.MGVectorT<double> T2;
    }
}
