using System;
using System.Runtime.CompilerServices;

namespace belleLix.Algo.Polish.MeshSmoothing
{
    /// <summary> Enum class to determine the way general bounds are computed. </summary>
    public enum LimitDistanceMode
    {
        /// <summary> General bounds computed using projection </summary>
        Projection = 0,
        /// <summary> General bounds computed using vertex (or mean of vertices) </summary>
        OriginalVertex
    };

    /// <summary> Error code returned by <see cref="MeshSmoothing.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Success is 0. OriginalMeshNoSpaceTree is 3.
        /// </summary>
        Success = 0,
        EmptyMesh,
        ErrorTriangleMax,
        OriginalMeshNoSpaceTree,
        ExceptionOccurred
    };
}
