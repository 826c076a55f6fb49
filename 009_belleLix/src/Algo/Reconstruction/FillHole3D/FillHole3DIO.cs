/*
 * Holds what 3D hole filling uses. Input carries an optional maximum triangle length, two flags
 * starting false, a tension and a progress delegate. InOut carries the mesh and a contour.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.FillHole3D
{
    public class Input
    {
        /// nullable
        public System.Nullable<Double> MaxTriLength;
        /// Def = false
        public bool ForceFilling = false;
        /// Def = false
        public bool StopIfIntersection = false;
        /// Tension takes value between 0 and 1
        public Double Tension;
        /// <summary>
        /// This field is a delegate reference, null until assigned.
        /// </summary>
        public valradex.ProgressDelegate ProgressBar;
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh Mesh;
        public valradex.Algo.Reconstruction.IMMeshHole Contour;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
