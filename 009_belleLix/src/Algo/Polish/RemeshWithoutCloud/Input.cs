namespace belleLix.Algo.Polish.RemeshWithoutCloud
{
    using valradex;
    using System;

    /// <summary>
    /// Arguments to be provided as inputs.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Deviation Error between clusters during processing.
        /// Default value is 1.0.
        /// </summary>
        public double DeviationError = 1.0;

        /// <summary>
        /// Minimal triangle size.
        /// Default value is 1.0.
        /// </summary>
        public double MinimalTriangleSize = 1.0;
 
        /// <summary>
        /// Minimum distance between two vertices.
        /// </summary>
        public Nullable<double> DistanceWrongPoint;

        /// <summary>
        /// Max angle during remesh algorithm process.
        /// </summary>
        public Nullable<Unit.Radian> MaxAngle;

        /// <summary>
        /// Move contour vertices of remeshed mesh to initial free border.
        /// </summary>
        public bool MoveFreeBorders;

        /// <summary>
        /// Remeshed mesh is extended to initial free border.
        /// </summary>
        public bool ExtendFreeBorders;

        /// <summary>
        /// Final mesh is not erased if some triangles don't face input's cloud neighborhoods.
        /// </summary>
        public bool MoveNonCoveredVertices;

        /// <summary>
        /// Remesh only in the selected part of geometry.
        /// </summary>
        public bool WorkOnSelection;

        /// <summary>
        /// Force reorganization on SharpEdge.
        /// </summary>
        public bool ReorganizeOnSharpEdges;

        /// <summary>
        /// Maximal number of triangles computed during the remeshing process; if needed it may decrease to avoid catastrophic memory space consumption.
        /// Default value is 2147483647.
        /// </summary>
        public int MaximalNumberOfTriangle = 2147483647;

        /// <summary>
        /// Disable the last smoothing step.
        /// </summary>
        public bool AvoidLateSmoothing;

        /// <summary>
        /// Progress Bar process.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
