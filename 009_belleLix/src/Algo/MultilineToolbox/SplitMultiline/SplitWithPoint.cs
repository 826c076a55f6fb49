/*
 * Holds what splitting a multiline at a point uses. Input carries the multiline and a point.
 * Output carries the two resulting parts in separate fields.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.MultilineToolbox.SplitMultiline
{
    public class Input
    {
        public valradex.Data.Line.IMMultiline Multiline;
        public valradex.Point.MGPointT<double> Point;
    }
    public class Output
    {
        public valradex.Data.Line.IMMultiline StartingPart;
        public valradex.Data.Line.IMMultiline EndingPart;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
