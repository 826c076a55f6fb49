/*
 * Holds what small-segment removal on a multiline uses. Input carries two tolerances, both
 * defaulting to 0.001, and has no progress delegate. InOut carries the multiline itself.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Deformation.MultilineRemoveSmallSegment
{
    public class Input
    {
        /// Default value = 0.001
        public Double CordalError = 0.001000;
        /// Default value = 0.001
        public Double SegmentMaxLength = 0.001000;
    }
    public class InOut
    {
        public valradex.Data.Line.IMMultiline Multiline;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
