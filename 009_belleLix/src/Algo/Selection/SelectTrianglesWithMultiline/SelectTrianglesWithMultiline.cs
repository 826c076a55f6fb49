using valradex;
using valradex.Math;
using valradex.Data.Surface;
using valradex.Data.Line;

namespace belleLix.Algo.Selection.SelectTrianglesWithMultiline
{
	/// <summary>
	/// Selects triangles around a multiline. When Direction is null, each point gets a disc,
	/// extruded both ways along the plane normal at that point.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh;   ///< Mesh to perform intersection with.
		public IMMultiline Mlt;   ///< Multiline to perform intersection to.
		/// <summary>
		/// Required whenever Direction is set.
		/// </summary>
		public double Radius; ///< Required parameter if Direction is not set to extrusion around ray.
		public MGVectorT<double>? Direction;   ///< If not set, extrusion will be what is usually referred as "extrusion around ray". Or line width extrusion. One disc on each point of the multiline will be computed in both direction of computed plane normal a the point.
		public ProgressDelegate Thermo;   ///< Thermometer delegate.
	}


	public class Output
	{
    public uint[] Triangles;  ///< Triangles formed by the intersection between the mesh and the multiline.
	}
}
