/*
 * Holds what a mesh-to-mesh comparison uses. Input carries the compared mesh, a reference mesh, a
 * maximum distance, a probe radius, a projection direction, a progress delegate and six flags. Of
 * those flags only ApplyColorOnReference and CompareBothSides start true. Output carries the
 * inspected mesh.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Inspection.MeshMeshInspection
{
    public class Input
    {
        public valradex.Data.Surface.IMMesh MeshToCompare;
        public valradex.Data.Surface.IMMesh Reference;
        public double MaxDistance;
        public bool IgnorePointsProjectingOnEdge;
        public bool SharpEdgeDetection;
        /// Default value = true
        public bool ApplyColorOnReference = true;
        /// Default value = true
        public bool CompareBothSides = true;
        /// <summary>
        /// This field has no initializer, so it is false unless set, like the other uninitialized
        /// flags here.
        /// </summary>
        public bool SubdivideTooBigTriangles;
        public double ProbeRadius;
        /// <summary>
        /// This vector is a value type, so it cannot be null; unset, it holds the struct default.
        /// </summary>
        public valradex.Math.MGVectorT<Double> ProjectionDirection;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        /// output
        public valradex.Data.Surface.IMMesh InspectedMesh;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
