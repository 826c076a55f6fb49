/*
 * Holds what local large-triangle removal uses. Input carries a variation value, a hole-border
 * flag starting false, a progress delegate and a selection flag starting true. InOut carries the
 * mesh to modify.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.RemoveLocallyLargeTrianglesFromMesh
{
    public class Input
    {
        /// .Type=float minimum_value=1 default_value=10
        public double MaximalVariation;
        /// .Type=bool default_value=false
        public bool LimitToHoleBorders;
        /// <summary>
        /// This field is a delegate reference, null until assigned.
        /// </summary>
        public valradex.ProgressDelegate ProgressBar;
        /// In Processminder : Default value = true
        public bool WorkOnSelection = true;
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh MeshToModify;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
