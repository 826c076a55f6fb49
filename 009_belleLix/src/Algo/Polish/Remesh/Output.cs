namespace belleLix.Algo.Polish.Remesh
{
    using valradex.Data;
    using Surface = valradex.Data.Surface;

    /// <summary>
    /// Arguments to be provided as outputs.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Remeshed Mesh.
        /// </summary>
        public Surface.IMMesh RemeshedMesh;
    }
}
