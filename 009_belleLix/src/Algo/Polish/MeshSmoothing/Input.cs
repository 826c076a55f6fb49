namespace belleLix.Algo.Polish.MeshSmoothing
{
    using valradex;
    using valradex.Data;
    using Surface = valradex.Data.Surface;
    using System;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Smoothing level.
        /// Default value is 1.
        /// </summary>
        public uint Intensity = 1;

        /// <summary>
        /// Keep original details.
        /// </summary>
        public bool KeepDetails;

        /// <summary>
        /// Also smooth free borders.
        /// </summary>
        public bool SmoothFreeBorders;

        /// <summary>
        /// Mesh used to smooth.
        /// </summary>
        public Surface.IMMesh OriginalMesh;

        /// <summary>
        /// Maximal allowed distance between the mesh to smooth and the original mesh.
        /// Default value is -1.0.
        /// </summary>
        public double MaxDistance = -1.0;

        /// <summary>
        /// Mode for the maximal allowed distance.
        /// </summary>
        public LimitDistanceMode DistanceMode;

        /// <summary>
        /// IsComplexSurface.
        /// </summary>
        public bool IsComplexSurface;

        /// <summary>
        /// Level of neighbourhood.
        /// </summary>
        public Nullable<uint> NeighborLevel;

        /// <summary>
        /// Minimal angle of a triangle to be subdivized.
        /// Default value is 0.006.
        /// </summary>
        public Unit.Radian MinTriangleAngle = Unit.Radian.FromDegree(0.006);

        /// <summary>
        /// Subdivize the mesh according to a maximal angle.
        /// </summary>
        public Nullable<Unit.Radian> RefineMaxAngle;

        /// <summary>
        /// Subdivize the mesh according to a deviation.
        /// Default value is -1.
        /// </summary>
        public double RefineDeviation = -1.0;

        /// <summary>
        /// Subdivize the mesh to reach sharp edge angle.
        /// </summary>
        public Nullable<Unit.Radian> RefineSharpEdgeAngle;

        /// <summary>
        /// Triangles subdivided until a given number of triangles is obtained.
        /// </summary>
        public Nullable<uint> MaximumTrianglesCount;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate Thermo;
    }
}
