namespace belleLix.Algo.Analysis.DistancesBetweenMultilines
{
    using valradex;
    using valradex.Data;
    using Line = valradex.Data.Line;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Multiline to project.
        /// </summary>
        public Line.IMMultiline MultilineToProject;

        /// <summary>
        /// Target multiline.
        /// </summary>
        public Line.IMMultiline TargetMultiline;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
