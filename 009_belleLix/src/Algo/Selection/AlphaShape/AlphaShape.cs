using valradex;
using valradex.Math;
using valradex.Data.Surface;

namespace belleLix.Algo.Selection.AlphaShape
{
	/// <summary>
	/// Alpha-shape selection on a mesh, oriented normal to Direction.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh;   ///< Mesh or point cloud to create the alpha shape in.
		public double Alpha;  ///< Alpha threshold.
		public MGVectorT<double> Direction;  ///< Direction to be oriented normal to.
		public ProgressDelegate Thermo;   ///< Thermometer delegate.
	}

	public class Output
	{
    public uint[] Triangles;  ///< Triangles forming the alpha shape.
	}
}
