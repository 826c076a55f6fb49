/*
 * Holds what meshing from contours uses. Input holds only a SimilarContours flag, an unflip flag
 * defaulting to true and a progress delegate, with no contour field. Output carries the mesh.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.MeshFromContours
{
    public class Input
    {
        /// Default value = False
        public bool SimilarContours;
        /// Default value = True
        public bool UnflipOptimization = true;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        public valradex.Data.Surface.IMMesh Mesh;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
