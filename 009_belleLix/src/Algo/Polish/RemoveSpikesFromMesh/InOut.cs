namespace belleLix.Algo.Polish.RemoveSpikesFromMesh
{
    using valradex.Data;
    using Surface = valradex.Data.Surface;

    /// <summary>
    /// Arguments to be provided and modified as input and output.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// IMMesh that potentially contains spikes.
        /// </summary>
        public Surface.IMMesh Mesh;
    }
}
