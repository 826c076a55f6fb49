using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Deformation.ReduceMesh
{
    /// <summary>
    /// The three Max limits may each be null, and a null limit is not applied.
    /// </summary>
    public class Input
    {
        public valradex.Data.Surface.IMMesh Mesh;
        /// nullable
        public System.Nullable<System.UInt64> MaxVertexNumber;
        /// nullable
        public System.Nullable<System.UInt64> MaxTriangleNumber;
        /// nullable
        public System.Nullable<Double> MaxDeviationError;
        /// Default value = true
        public bool Deterministic = true;
        /// Default value = false
        public bool LockBorders = false;
        /// is called with a float value between 0.0 and 1.0
        public valradex.ProgressDelegate Progress;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
