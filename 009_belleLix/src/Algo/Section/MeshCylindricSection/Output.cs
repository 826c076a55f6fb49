namespace belleLix.Algo.Section.MeshCylindricSection
{
    using valradex.Data;
    using Line = valradex.Data.Line;
    using System.Collections.Generic;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// List of computed sections.
        /// </summary>
        public IList<Line.IMMultiline> Sections;
    }
}
