namespace belleLix.Algo.Polish.RemeshSharpEdge
{
    using valradex.Data;
    using Surface = valradex.Data.Surface;

    /// <summary>
    /// Arguments to be provided and modified as inputs-outputs.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// Mesh used to remesh sharped edges.
        /// </summary>
        public Surface.IMMesh Mesh;
    }
}
