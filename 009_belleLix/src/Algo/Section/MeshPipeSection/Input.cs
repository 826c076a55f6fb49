namespace belleLix.Algo.Section.MeshPipeSection
{
    using valradex;
    using valradex.Data;
    using Line = valradex.Data.Line;
    using Surface = valradex.Data.Surface;
    using valradex.Point;
    using System.Collections.Generic;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Mesh to be sectioned.
        /// </summary>
        public Surface.IMMesh Mesh;

        /// <summary>
        /// Directional line along which the mesh is sectionned.
        /// </summary>
        public IList<Line.IMMultiline> CenterLines;

        /// <summary>
        /// Reference point.
        /// </summary>
        public MGPointT<double> ReferencePoint;

        /// <summary>
        /// Minimum points in order to return a closed piece of section.
        /// </summary>
        public uint MinClosedLine;

        /// <summary>
        /// Minimum points in order to return an opened piece of section.
        /// </summary>
        public uint MinOpenedLine;

        /// <summary>
        /// Mode for chaining.
        /// </summary>
        public ChainingMode Mode;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate Thermo;
    }
}
