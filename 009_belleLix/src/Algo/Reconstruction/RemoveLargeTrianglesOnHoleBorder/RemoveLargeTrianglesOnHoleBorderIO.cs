/*
 * Holds what large-triangle removal on hole borders uses. Input carries a maximal length, an
 * iteration count defaulting to 2, an external-border flag starting false and a progress delegate.
 * InOut carries the mesh to modify.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.RemoveLargeTrianglesOnHoleBorder
{
    public class Input
    {
        /// <summary>
        /// This length has no initializer, so it is 0 until set.
        /// </summary>
        public double MaximalAllowedLength;
        /// Default value = 2
        public uint NumberOfIteration = 2;
        /// .Type=bool default_value=false
        public bool ModifyExternalBorder;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh MeshToModify;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
