namespace belleLix.Algo.Extraction.ExtractMeshAllFreeContour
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
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
