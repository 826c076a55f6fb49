namespace belleLix.Algo.Extraction.ExtractMeshHighestVertex
{
    using valradex;
    using valradex.Data;
    using Surface = valradex.Data.Surface;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Mesh.
        /// </summary>
        public Surface.IMMesh Mesh;

        /// <summary>
        /// Direction.
        /// </summary>
        public valradex.Math.MGVectorT<double> Direction;
    }
}
