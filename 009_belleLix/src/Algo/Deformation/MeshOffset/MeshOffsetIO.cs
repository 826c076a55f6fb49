/*
 * Holds what a mesh offset operation receives and returns. Input carries the source mesh, the
 * offset distance, five option flags that all start false, and a progress delegate. Output
 * receives the resulting mesh.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Deformation.MeshOffset
{
    public class Input
    {
        public valradex.Data.Surface.IMMesh MeshToBeOffset;
        /// <summary>
        /// This field has no initializer, so it is 0 unless the caller assigns a distance.
        /// </summary>
        public Double Offset;
        /// Default value = false
        public bool OffsetWithNormalDirection = false;
        /// Default value = false
        public bool ModifyFreeEdge = false;
        /// Default value = false
        public bool UseVariableOffset = false;
        /// Default value = false
        public bool DuplicateColorValue = false;
        /// Default value = false
        public bool PreventAutoIntersection = false;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        public valradex.Data.Surface.IMMesh OffsetMesh;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
