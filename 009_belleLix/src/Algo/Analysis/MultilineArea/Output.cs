namespace belleLix.Algo.Analysis.MultilineArea
{
    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Surface area of the multiline.
        /// </summary>
        public double Area;

        /// <summary>
        /// Area defined by clockwise multiline.
        /// </summary>
        public double ClockwiseArea;

        /// <summary>
        /// Area defined by trigonometric multiline.
        /// </summary>
        public double TrigonometricArea;
    }
}
