/*
 * Carries one mesh into a mesh explode operation and returns the resulting sub-meshes as a list.
 */
using System.Collections.Generic;
using valradex;
using valradex.Data.Line;
using valradex.Data.Surface;

namespace belleLix.Algo.Segmentation.MeshExplode
{
	public class Input
	{
		public IMMesh Mesh; ///< Mesh to explode.
	}

	public class Output
	{
		public IList<IMMesh> ExplodedMeshes; ///< Explode sub-meshes. 
	}

}
