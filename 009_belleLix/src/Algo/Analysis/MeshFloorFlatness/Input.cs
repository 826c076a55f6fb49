namespace belleLix.Algo.Analysis.MeshFloorFlatness
{
    using valradex;
    using valradex.Data;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Length of the ruler.
        /// </summary>
        public double RulerLength;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
