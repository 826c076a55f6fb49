namespace belleLix.Algo.Filter.CloudFilterByNormalDirection
{
    using valradex;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Vector direction.
        /// </summary>
        public valradex.Math.MGVectorT<double> Direction;

        /// <summary>
        /// Is direction signed.
        /// </summary>
        public bool IsDirectionSigned;

        /// <summary>
        /// Max angle between point normal and direction.
        /// Default is 90°.
        /// </summary>
        public Unit.Radian MaxAngleBetweenNormalAndDirection = Unit.Radian.FromDegree(90);

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
