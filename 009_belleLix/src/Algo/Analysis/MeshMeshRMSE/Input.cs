namespace belleLix.Algo.Analysis.MeshMeshRMSE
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
        /// Reference Mesh.
        /// </summary>
        public Surface.IMMesh ReferenceMesh;

        /// <summary>
        /// Measure Mesh.
        /// </summary>
        public Surface.IMMesh MeasureMesh;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
