namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// How a mesh generator fills holes that are not regular. Other spellings of a method share
    /// its value.
    /// </summary>
    public enum MeshHoleFillMethod
    {
        /// <summary>Holes are left open.</summary>
        Never = 0,
        None = Never,
        FillNot = Never,
        FillNone = Never,

        /// <summary>Every hole is closed by triangulating its border.</summary>
        Triangulation = 1,
        MeshTriangulation = Triangulation,
        FillAll = Triangulation,
        FillMany = Triangulation,

        /// <summary>Only holes whose border forms a convex polygon are closed.</summary>
        ConvexPolygonTriangulation = 2,
        FillIrregular = ConvexPolygonTriangulation,
        FillSome = ConvexPolygonTriangulation,
    }
}
