namespace belleLix.Algo.Section.MeshSectionAlongMultiline
{
    using valradex;
    using valradex.Data;
    using Line = valradex.Data.Line;
    using Surface = valradex.Data.Surface;
    using System;

    /// <summary>
    /// Arguments to be provided as inputs.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Interpolate the section line on the edges of the mesh.
        /// Default value is true.
        /// </summary>
        public bool InterpolateOnSegment = true;

        /// <summary>
        /// Mesh to be sectionned.
        /// </summary>
        public Surface.IMMesh Mesh;

        /// <summary>
        /// Directional line along which the mesh is sectionned.
        /// </summary>
        public Line.IMMultiline Multiline;

        /// <summary>
        /// Distances along the line for sectionning.
        /// </summary>
        public double[] Distances;

        /// <summary>
        /// Maximum distance allowed between two consecutive sectioning points.
        /// </summary>
        public Nullable<double> Limit;

        /// <summary>
        /// Minimum points in order to return a closed piece of section.
        /// </summary>
        public uint MinClosedLine;

        /// <summary>
        /// Minimum points in order to return an opened piece of section.
        /// </summary>
        public uint MinOpenedLine;

        /// <summary>
        /// Compute extra informations.
        /// </summary>
        public bool ComputeExtraInformations;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate Thermo;
    }
}
