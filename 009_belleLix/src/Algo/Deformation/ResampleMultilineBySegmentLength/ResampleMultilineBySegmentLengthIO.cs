/*
 * Holds what resampling a multiline by segment length uses. Input carries a maximum segment
 * length, which is 0 when unset, and a progress delegate. InOut carries the multiline.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Deformation.ResampleMultilineBySegmentLength
{
    public class Input
    {
        public double MaxSegmentLength;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class InOut
    {
        public valradex.Data.Line.IMMultiline Multiline;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
