using System.Collections.Generic;
using NativeUi = System.UInt32;
using NativeD = System.Double;
using valradex.Data.Line;
using valradex.Data.Surface;

namespace valradex.Algo.Reconstruction
{
    /// <summary>
    /// Helpers that work on lists of holes of a mesh. The sort methods reorder the given list in
    /// place, so it must be modifiable.
    /// </summary>
    public interface IMMeshHole_HelpersStatic
    {
        /// <summary>
        /// Order the hole from the short one to the large one.
        /// </summary>
        /// <param name="ioHoles"> A modifiable input list of holes</param>
        void SortByLength(IList<IMMeshHole> ioHoles);

        /// <summary>
        /// Order the hole from the small bounding box to the large one
        /// </summary>
        /// <param name="ioHoles"> A modifiable input list of holes</param>
        void SortByBoundingBox(IList<IMMeshHole> ioHoles);


        /// <summary>
        /// Retrieve all holes from the given mesh and delete all triangles from holes
        /// </summary>
        /// <param name="iMesh"> The mesh without holes </param>
        /// <param name="iThermo"> A monitor</param>
        /// <returns>A list of holes</returns>
        IList<IMMeshHole> ExtractAllHoles(IMMesh iMesh, ProgressDelegate iThermo = null);

        /// Fill all holes of a mesh.
        /// Each hole is cut into polyline converted to points.
        /// Then, we triangulate this polygon.
        ///
        /// A hole is composed with IN multilines and can contain OUT multilines
        /// If a hole is too deep (spike or tentacle), we can automatically fill this
        /// one without analyse if the OUT and IN multilines exist.This is called the
        /// forced filling(isForceFilling == true). Else if this hole is not too
        /// deep, we can distinguish and see those multilines.
        /// \param oiMesh    The modifiable mesh or mesh to repair		
        /// \param iForceFilling Force the border extremity to be aligned.
        /// true: If a hole is only composed with IN (first multiline) multilines, we automatically fill and
        /// aligned his IN part.
        /// false: do not forced the alignment of the multilines
        /// \return True if the editing was successful, otherwise false
        bool FillAllHoles(IMMesh oiMesh, bool iForceFilling);

        /// <summary>
        /// Convert a node of point in a hole
        /// </summary>
        /// <param name="iContours">The contour or multiline to be converted</param>
        /// <returns>A inclosed hole</returns>
        IList<IMMeshHole> ConvertFromMultilines(IMMesh iMesh, IList<IMMultiline> iContours);

        /// <summary>
        /// Clean and convert how we can. Update a multiholes from a list of holes
        /// </summary>
        /// <param name="iHoles">A constant list of holes</param>
        /// <returns>A list of cleaned holes</returns>
        IList<IMMeshHole> UpdateMeshHoles(IList<IMMeshHole> iHoles);

        /// <summary>
        /// Retrieve the largest hole of a given part
        /// </summary>
        /// <param name="iHoles">holes of the part</param>
        /// <param name="iMesh">A part, its origin acquisition</param>
        /// <returns>Return the index of the largest hole</returns>
        uint[] LargestHoleInPart(IList<IMMeshHole> iHoles, IMMesh iMesh);

        /// Delete the given hole from the edited mesh without modifying it.
        /// Delete triangles and free the border vertices.
        /// Holes are multilinears so when we delete a point, we reduce the size of the hole
        ///
        /// \param ioMesh	A modifiable mesh
        /// \param iHole	The hole to be removed from the mesh
        void CleanBorder(IMMesh ioMesh, IMMeshHole iHole);
    }
}
