using System.Linq;
using valradex;
using valradex.Data.Surface;

namespace belleLix.Algo.Selection.SelectTrianglesByEdgeLength
{
	/// <summary>
	/// Selects triangles whose edge length compares to EdgeLength using Operator.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh;   ///< Mesh to select triangles from.
		public double EdgeLength;  ///< Threshold length.
		public SelectOperator Operator;  ///< Comparative operator.
		public ProgressDelegate Thermo;   ///< Thermometer delegate.
	}

	public class Output
	{
    public uint[] Triangles;  ///< Extracted triangles.
	}
}
