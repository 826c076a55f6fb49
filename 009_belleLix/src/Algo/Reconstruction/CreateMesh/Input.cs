/*
 * Holds what mesh creation from raw arrays uses. Input carries vertex points, a flat triangle
 * index array, an index extra-data flag starting false, a manifold-check flag starting true and a
 * progress delegate.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.CreateMesh
{
    public class Input
    {
        public valradex.Point.MGPointT<System.Double>[] Vertices;
        /// <summary>
        /// Each index is unsigned, so negative indices cannot be expressed.
        /// </summary>
        public System.UInt32[] Triangles;
        public bool AddIndexExtraData = false;
        public bool CheckManifoldness = true;
        public valradex.ProgressDelegate ProgressBar;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
