namespace belleLix.Algo.Polish.RemeshSharpEdge
{
    using valradex;
    using Point = valradex.Point;
    using valradex.Data;
    using Line = valradex.Data.Line;
    using System.Collections.Generic;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate Thermo;

        /// <summary>
        /// Lines used to cut mesh on fictive edge.
        /// </summary>
        public IList<Line.IMMultiline> FictiveLines;

        /// <summary>
        /// Point from which is chosen the entry vertex for the section.
        /// </summary>
        public Point.MGPointT<double> ReferencePoint;
    }
}
