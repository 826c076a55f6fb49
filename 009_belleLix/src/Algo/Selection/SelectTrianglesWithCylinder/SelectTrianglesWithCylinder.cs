using System;
using valradex;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.Algo.Selection.SelectTrianglesWithCylinder
{
	/// <summary>
	/// Selects triangles with a cylinder; Type defaults to Inside.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh;  ///< Input mesh.
		public IMFCylinder Cylinder; ///< Input cylinder.
		public SelectionType Type = SelectionType.Inside; ///< Selection type (Inside, Outside, or Boundaries).
		public ProgressDelegate Thermo;  ///< Thermometer delegate.
	}
	public class Output
	{
    public uint[] Triangles;  ///< Exracted triangles.
	}
}
