using System;
using System.Linq;
using valradex;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.Algo.Selection.SelectTrianglesWithSphere
{
	/// <summary>
	/// Selects triangles by a sphere; Type defaults to Inside.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh;   ///< Mesh to select from.
		public IMFSphere Sphere; ///< Sphere to intersect with.
		public SelectionType Type = SelectionType.Inside; ///< Selection type.
		public ProgressDelegate Thermo;   ///< Thermometer delegate.
	}

	public class Output
	{
    public uint[] Triangles;  ///< Result triangles.
	}
}
