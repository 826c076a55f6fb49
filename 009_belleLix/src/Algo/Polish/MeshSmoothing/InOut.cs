namespace belleLix.Algo.Polish.MeshSmoothing
{
    using valradex.Data;
    using Surface = valradex.Data.Surface;

    /// <summary>
    /// Arguments to be provided and modified as input and output.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// IMMesh that needs to be smoothed through the algorithm.
        /// </summary>
        public Surface.IMMesh Mesh;
    }
}
