namespace belleLix.Algo.Extraction.ExtractMeshContourFromView
{
    using valradex.Data.Line;
    using System.Collections.Generic;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Contour.
        /// </summary>
        public IList<IMMultiline> Contour;
    }
}
