/*
 * Holds what sub-mesh extraction uses. Input carries the source mesh, an array of triangle indices
 * and a texture flag starting false. Output carries the new mesh.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.MeshToolbox.GetSubMesh
{
    public class Input
    {
        public valradex.Data.Surface.IMMesh OriginalMesh;
        /// <summary>
        /// These indices are unsigned, so negatives cannot be passed, and the array is null until
        /// assigned.
        /// </summary>
        public uint[] TrianglesToUse;
        /// Default value = false
        public bool KeepTextures = false;
    }
    public class Output
    {
        public valradex.Data.Surface.IMMesh SubMesh;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
