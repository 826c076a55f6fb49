/*
 * Holds what volumic hole filling uses. Input carries a list of holes, an edge-length value, a
 * tension, a flag starting false and a progress delegate. InOut carries the mesh, and Output
 * carries a separate closing mesh.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.FillHoleVolumic
{
    public class Input
    {
        public System.Collections.Generic.IList<valradex.Algo.Reconstruction.IMMeshHole> Holes;
        /// <summary>
        /// This value is a squared length, so a limit of 2 units is written as 4.
        /// </summary>
        public double MaxSqEdgeLength;
        public double Tension;
        /// default value = FALSE
        public bool KeepOnlyCompletelyFilledHoles = false;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh Mesh;
    }
    public class Output
    {
        public valradex.Data.Surface.IMMesh ClosingMesh;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
