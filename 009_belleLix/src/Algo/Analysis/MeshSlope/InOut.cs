namespace belleLix.Algo.Analysis.MeshSlope
{
    using valradex.Data;
    using Surface = valradex.Data.Surface;

    /// <summary>
    /// Arguments to be provided and modified as input and output.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// Mesh from which the results are computed.
        /// </summary>
        public Surface.IMMesh Mesh;
    }
}
