namespace belleLix.Algo.Extraction.ExtractGridFromMeshes
{
    using valradex;
    using valradex.Data;
    using Surface = valradex.Data.Surface;
    using System.Collections.Generic;

    /// <summary>
    /// Arguments to be provided as inputs.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Meshes to project.
        /// </summary>
        public IList<Surface.IMMesh> MeshesToProject;

        /// <summary>
        /// Direction of u.
        /// </summary>
        public valradex.Math.MGVectorT<double> U_Dir;

        /// <summary>
        /// Direction of v.
        /// </summary>
        public valradex.Math.MGVectorT<double> V_Dir;

        /// <summary>
        /// Step between projection points in the u direction.
        /// </summary>
        public double U_Space;

        /// <summary>
        /// Step between projection points in the v direction.
        /// </summary>
        public double V_Space;

        /// <summary>
        /// Precision of ray tracing projection.
        /// </summary>
        public double W_Accuracy;

        /// <summary>
        /// Center of the grid.
        /// </summary>
        public valradex.Point.MGPointT<double> PointOnGrid;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate TheThermo;
    }
}
