/*
 * Holds what B-spline smoothing of a multiline uses. Input carries a sample count, a maximum
 * deviation and an intensity defaulting to 1. InOut carries the multiline.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Polish.SmoothMultilineByBSpline
{
    public class Input
    {
        public uint NumberOfSamples;
        public double MaxDeviation;
        /// Default value = 1
        public uint Intensity = 1;
    }
    public class InOut
    {
        public valradex.Data.Line.IMMultiline Multiline;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
