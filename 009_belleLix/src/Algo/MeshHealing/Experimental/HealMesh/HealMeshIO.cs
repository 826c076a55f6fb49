/*
 * Holds what experimental mesh healing uses. Input carries the mesh, a tolerance defaulting to
 * 0.001 and a progress delegate. Output has its own mesh field for the corrected mesh.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.MeshHealing.Experimental.HealMesh
{
    public class Input
    {
        public valradex.Data.Surface.IMMesh TheMesh;
        /// Default value = 0.001
        public Double Tolerance = 0.001000;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        /// corrected mesh is written there
        public valradex.Data.Surface.IMMesh CorrectedMesh;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
