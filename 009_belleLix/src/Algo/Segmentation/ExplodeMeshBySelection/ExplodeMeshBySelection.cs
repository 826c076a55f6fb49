using System.Linq;
using valradex;
using valradex.Data.Surface;

namespace belleLix.Algo.Segmentation.ExplodeMeshBySelection
{
  /// <summary>
  /// The input mesh must already carry a triangle selection.
  /// </summary>
  public class Input
  {
    public IMMesh Mesh; ///< [in] Original mesh that has a selection of triangles.
    /// <summary>
    /// Defaults to Both, so both sub-meshes are returned unless this is changed.
    /// </summary>
    public ReturnMeshes OutputMeshes = ReturnMeshes.Both;    ///< [in] Parameter that specifies which sub mesh to return. Default value is P_MG_BOTH_MESHES.
    public ProgressDelegate ProgressBar;  ///< [in][opt] Thermometer delegate. Default value is NULL.
  }

  /// <summary>
  /// Either mesh may be null, depending on OutputMeshes.
  /// </summary>
  public class Output
  {
    public IMMesh SelectedMesh;    ///< Extracted mesh from the selection of triangles.  Can be NULL.
    public IMMesh UnselectedMesh;    ///< Complemetary of the extracted mesh from the mesh.
  }

}
