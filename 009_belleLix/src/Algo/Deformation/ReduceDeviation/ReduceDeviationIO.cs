using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Deformation.ReduceDeviation
{
    /// <summary>
    /// Every nullable tolerance may be left null; SharpEdgeAngle is in radians.
    /// </summary>
    public class Input
    {
        public double Deviation;
        /// Default value = false
        public bool RemeshLocally = false;
        /// Default value = false
        public bool AvoidFlatTriangle = false;
        /// Default value = false
        public bool MoveVertices = false;
        /// Default value = false
        public bool ReduceOnFreeEdges = false;
        /// Default value = false
        public bool UseSelection = false;
        /// nullable
        public System.Nullable<Double> FreeEdgeDeviation;
        /// nullable
        public System.Nullable<Double> SharpEdgeDeviation;
        /// nullable
        public System.Nullable<belleLix.Unit.Radian> SharpEdgeAngle;
        /// nullable
        public System.Nullable<Double> MaxEdgeLength;
        /// Default value = false
        public bool ComputeStat = false;
        public valradex.ProgressDelegate ProgressBar;
    }
    /// <summary>
    /// The mesh is reduced in place.
    /// </summary>
    public class InOut
    {
        public valradex.Data.Surface.IMMesh Mesh;
    }
    /// <summary>
    /// Both values stay at -1 when nothing is written to them, so -1 means no value, which may come
    /// from ComputeStat being false.
    /// </summary>
    public class Output
    {
        /// Default value = -1 output
        public Double AverageDeviation = -1.000000;
        /// Default value = -1 output
        public Double MaximumDeviation = -1.000000;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
