namespace belleLix.Algo.Extraction.ExtractGridFromMeshes
{
    using valradex.Data.Cloud;
    using valradex.Data.Line;

    /// <summary>
    /// Arguments to be provided as outputs.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Grid size in the u dimension.
        /// </summary>
        public int U_Width;

        /// <summary>
        /// Grid size in the v dimension.
        /// </summary>
        public int V_Width;

        /// <summary>
        /// Center of the projection grid.
        /// </summary>
        public valradex.Point.MGPointT<double> Origin;

        /// <summary>
        /// Projection points's coordinates on meshes with the highest width.
        /// </summary>
        public IMPointCloud XYZGridWMin;

        /// <summary>
        /// Projection points's grid position on meshes with the highest width.
        /// </summary>
        public IMPointCloud UVGridWMin;

        /// <summary>
        /// Projection points's coordinates on meshes with the lowest width.
        /// </summary>
        public IMPointCloud XYZGridWMax;

        /// <summary>
        /// Projection points's grid position on meshes with the lowest width.
        /// </summary>
        public IMPointCloud UVGridWMax;

        /// <summary>
        /// Contour lines of the projected mesh with the highest width.
        /// </summary>
        public IMMultiline XYZContWMin;

        /// <summary>
        /// Contour lines of the projected mesh with the lowest width.
        /// </summary>
        public IMMultiline XYZContWMax;

        /// <summary>
        /// Contour of the grid in the uv space.
        /// </summary>
        public IMMultiline UVCont;
    }
}
