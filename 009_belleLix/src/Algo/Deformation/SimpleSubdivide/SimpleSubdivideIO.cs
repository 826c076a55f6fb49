/*
 * Holds what a simple mesh subdivision uses. Input has only a progress delegate, and InOut carries
 * the mesh.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Deformation.SimpleSubdivide
{
    public class Input
    {
        public valradex.ProgressDelegate ProgressBar;
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh Mesh;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
