using System.Collections.Generic;
using valradex;
using valradex.Data.Surface;

namespace belleLix.Algo.Segmentation.ExplodeMeshByTexture
{
	/// <summary>
	/// Splits a mesh into one sub-mesh per texture.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh; ///< Mesh to explode.
		public ProgressDelegate ProgressBar;  ///< Thermometer delegate.
		/// <summary>
		/// When true, the original triangle id is kept as a vertex property, so results can be
		/// mapped back to the source mesh.
		/// </summary>
		public bool StoreOldTriangleIds;  ///< True if initial triangle id is stored as vertex property
	}

	public class Output
	{
    public IList<IMMesh> Meshes;  ///< Series of smaller mesh.
	}
}
