namespace belleLix.Algo.Extraction.ExtractLineAutomatic
{
    using valradex;
    using System;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Optional cylinder length.
        /// </summary>
        public Nullable<double> CylinderLength;

        /// <summary>
        /// Cylinder diameter.
        /// Default value is 0.03.
        /// </summary>
        public double LinesDiameter = 0.03;

        /// <summary>
        /// Width limit deviation.
        /// Default value is 0.02.
        /// </summary>
        public double WidthLimitDeviation = 0.02;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
