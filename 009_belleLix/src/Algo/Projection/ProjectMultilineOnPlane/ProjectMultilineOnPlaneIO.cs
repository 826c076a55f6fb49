/*
 * Holds what projecting a multiline onto a plane uses. Input carries the plane and an optional
 * projection direction that starts null. InOut carries the multiline to project.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Projection.ProjectMultilineOnPlane
{
    public class Input
    {
        public valradex.Data.Feature.IMFPlane Plane;
        // Input
        /// nullable
        public System.Nullable<valradex.Math.MGVectorT<Double>> ProjectionDirection;
    }
    public class InOut
    {
        public valradex.Data.Line.IMMultiline MultilineToProject;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
