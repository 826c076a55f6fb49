using System.Linq;
using valradex;
using valradex.Data.Surface;
using valradex.Data.Line;

namespace belleLix.Algo.Selection.SelectTrianglesOnBorder
{
	/// <summary>
	/// Selects triangles within Distance of mesh border edges, following the ordered Contour.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh;   ///< Mesh containing border edges that triangles will selected from.
		public IMMultiline Contour;  ///< Ordered contour.
		public double Distance; ///< Search radius to select triangles from around edges.
		public ProgressDelegate Thermo;   ///< Thermometer delegate.
	}

	public class Output
	{
    public uint[] Triangles;  ///< Extracted triangles.
	}
}
