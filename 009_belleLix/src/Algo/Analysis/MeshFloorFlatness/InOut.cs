namespace belleLix.Algo.Analysis.MeshFloorFlatness
{
    using valradex.Data;
    using Surface = valradex.Data.Surface;

    /// <summary>
    /// Arguments to be provided and modified as input and output.
    /// </summary>
    public class InOut
    {
        /// <summary>
        /// Mesh for which the flatness is evaluated.
        /// </summary>
        public Surface.IMMesh Mesh;
    }
}
