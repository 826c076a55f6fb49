namespace belleLix.Algo.Section.MeshSectionAlongMultiline
{
    using valradex.Data.Line;
    using System.Collections.Generic;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// List of resulting section (either opened or closed).
        /// </summary>
        public IList<IList<IMMultiline>> Sections;

        /// <summary>
        /// Array of intersections between mesh and sectioning plane.
        /// </summary>
        public valradex.Point.MGPointT<double>[] Intersections;

        /// <summary>
        /// For each intersection point stock the piece of of section.
        /// </summary>
        public IList<IMMultiline> CurvePieces;

        /// <summary>
        /// For each intersection point stock the normal vector.
        /// </summary>
        public IList<IMMultiline> Normals;
    }
}
