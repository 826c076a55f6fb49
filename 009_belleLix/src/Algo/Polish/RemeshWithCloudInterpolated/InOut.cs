namespace belleLix.Algo.Polish.RemeshWithCloudInterpolated
{
    using valradex.Data;
    using Surface = valradex.Data.Surface;

    /// <summary>
    /// Arguments to be provided and modified as inputs-outputs.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// IMMesh to remesh.
        /// </summary>
        public Surface.IMMesh MeshToRemesh;
    }
}
