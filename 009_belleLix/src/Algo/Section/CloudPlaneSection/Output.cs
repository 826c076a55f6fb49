namespace belleLix.Algo.Section.CloudPlaneSection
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
        /// List of resulting section (either opened or closed).
        /// </summary>
        public IList<Line.IMMultiline> Sections;
    }
}
