namespace belleLix.Algo.Extraction.ExtractMultilineContour
{
    using valradex.Data.Line;
    using System.Collections.Generic;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// List of computed contours.
        /// </summary>
        public IList<IMMultiline> Contours;
    }
}
