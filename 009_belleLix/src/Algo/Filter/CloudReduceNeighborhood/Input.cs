namespace belleLix.Algo.Filter.CloudReduceNeighborhood
{
    using valradex;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Neighborhood model (parametric culling).
        /// </summary>
        public SearchMethod Method;

        /// <summary>
        /// Mini-average distance.
        /// </summary>
        public double MiniAverageDist;

        /// <summary>
        /// Angle used to smooth.
        /// Default value is 90°.
        /// </summary>
        public Unit.Radian SmoothAngle = Unit.Radian.FromDegree(90);

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
