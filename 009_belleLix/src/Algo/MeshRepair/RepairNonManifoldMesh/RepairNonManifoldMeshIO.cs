/*
 * Holds what non-manifold mesh repair uses. Input carries a topology-only flag starting false and
 * a progress delegate, and InOut carries the mesh. Output carries a list of multilines and an
 * updated-vertex counter.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.MeshRepair.RepairNonManifoldMesh
{
    public class Input
    {
        /// Default value = false
        public bool RepairOnlyTopologicalError = false;
        public valradex.ProgressDelegate TheThermometer;
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh Mesh;
    }
    public class Output
    {
        public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> BoundariesNotFill;
        /// <summary>
        /// This counter is explicitly initialized to 0, matching the int default.
        /// </summary>
        public int NumberUpdatedVertices = 0;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
