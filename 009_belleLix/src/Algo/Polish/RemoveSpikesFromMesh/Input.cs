namespace belleLix.Algo.Polish.RemoveSpikesFromMesh
{
    using valradex;
    using System;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Number of iterations.
        /// Default value is 1u.
        /// </summary>
        public uint NumberOfIterations = 1;

        /// <summary>
        /// Detection type.
        /// Default value is DetectionType.LowSuppression.
        /// </summary>
        public DetectionType Type = DetectionType.LowSuppression;

        /// <summary>
        /// Update the vertex if not removable.
        /// Default value is true.
        /// </summary>
        public bool UpdateIfNotRemovable = true;

        /// <summary>
        /// Limit in order to keep an edge (in multiple of spikes average size).
        /// </summary>
        public Nullable<uint> PropagationLevel;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate Thermo;
    }
}
