#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Intersection.IntersectionBetweenMeshes
{
    /// <summary>
    /// MeshA and MeshB may be the same mesh, which checks it for self-intersection.
    /// </summary>
    public class Input
    {
        /// can be equal to MeshCurrent = Input.MeshB. Useful for self intersection check.
        public valradex.Data.Surface.IMMesh MeshA;
        /// must contain MGOTriIndexedMesh
        public valradex.Data.Surface.IMMesh MeshB;
        /// tangent contacts are considered as intersections if true, otherwise they are considered as only one point.
        public bool IncludeTangentContacts;
        public valradex.ProgressDelegate ProgressBar;
    }
    /// <summary>
    /// Each intersection is given as a multiline.
    /// </summary>
    public class Output
    {
        public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> Intersections;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
