namespace belleLix.Algo.Analysis.MeshCurvature
{
    using valradex.Data;
    using System.Collections.Generic;

    /// <summary>
    /// Information about computed curvature.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// List of VertexCurvature.
        /// </summary>
        public IList<VertexCurvature> Curvatures;
    }
}
