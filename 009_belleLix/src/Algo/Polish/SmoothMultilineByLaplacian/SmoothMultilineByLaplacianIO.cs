/*
 * Holds what Laplacian smoothing of a multiline uses. Input carries a FilteringOrder, a maximum
 * deviation, a displacement defaulting to 1.0 and an intensity defaulting to 1. InOut carries the
 * multiline.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Polish.SmoothMultilineByLaplacian
{
    public class Input
    {
        /// <summary>
        /// This enum-typed field has no initializer, so it holds the enum's zero value until set.
        /// </summary>
        public FilteringOrder Type;
        public double MaxDeviation;
        /// Default value = 1.0
        public double Displacement = 1.0;
        /// Default value = 1
        public uint Intensity = 1;
    }
    public class InOut
    {
        public valradex.Data.Line.IMMultiline Multiline;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
