/*
 * Holds what hole filling uses. Input carries an optional maximum triangle length, a stop flag
 * starting false, a tension and a progress delegate. InOut carries the mesh and the hole.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.FillHole
{
    public class Input
    {
        /// nullable
        public System.Nullable<Double> MaxTriLength;
        /// Def = false
        public bool StopIfIntersection = false;
        /// Tension takes value between 0 and 1
        public Double Tension;
        /// <summary>
        /// The delegate field is null unless supplied.
        /// </summary>
        public valradex.ProgressDelegate ProgressBar;
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh Mesh;
        /// Hole to fill
        public valradex.Algo.Reconstruction.IMMeshHole Hole;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
