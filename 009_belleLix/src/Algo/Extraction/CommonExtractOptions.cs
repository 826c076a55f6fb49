namespace belleLix.Algo.Extraction
{
    /// <summary>
    /// Holds only the nested OptimizationOption enum and has no fields, so chain options are
    /// reached through the type name rather than an instance. The enum members take the implicit
    /// values 0, 1 and 2 in declaration order. That makes Fast the value of any unset field of this
    /// enum type. Reordering or inserting members changes those stored values.
    /// </summary>
    public class CommonExtractChainOptions
    {
        /// <summary>
        /// Extraction chain algorithm OptimizationOption.
        /// </summary>
        public enum OptimizationOption
        {
            /// <summary>
            /// Fast.
            /// </summary>
            Fast,

            /// <summary>
            /// Medium.
            /// </summary>
            Medium,

            /// <summary>
            /// Long.
            /// </summary>
            Long
        }
    }

    /// <summary>
    /// Common options for the algorithm under cloud's border.
    /// </summary>
    public class CommonExtractCloudBorderOptions
    {
        /// <summary>
        /// Use cloud's normals to better determine the border and open / close borders.
        /// Default value is true.
        /// </summary>
        public bool UseNormalFilter = true;

        /// <summary>
        /// Store normals to better smooth.
        /// Default value is true.
        /// </summary>
        public bool StoreNormals = true;

        /// <summary>
        /// Force to recompute normals.
        /// </summary>
        public bool ForceNormalComputations;

        /// <summary>
        /// Work in mean distance unit.
        /// Default value is true.
        /// </summary>
        public bool WorkInMeanDistanceUnit = true;

        /// <summary>
        /// Make the algorithm reach further by forcing large border triangles to be removed.
        /// Default value is -1.
        /// </summary>
        public double TimeOutInMinutes = -1;

        /// <summary>
        /// Use mesh's optimization to reach further.
        /// Default value is true.
        /// </summary>
        public bool UseOptimization = true;

        /// <summary>
        /// Use a fast algorithm or an effective one.
        /// </summary>
        public bool EnablePermutations;

        /// <summary>
        /// Distance between close points to link them together.
        /// </summary>
        public double? HoleThreshold;

        /// <summary>
        /// If true repair self-intersecting line by pulling it out of the area where it loops.
        /// </summary>
        public bool RepairAutoIntersections = true;
    }
}
