using System;
using System.Collections.Generic;
using System.Linq;
using valradex;
using valradex.Data.Feature;
using valradex.Data.Surface;

namespace belleLix.Algo.Selection.SelectTrianglesWithPlanes
{
	/// <summary>
	/// Selects triangles with planes. The order of Planes matters because each plane has a side.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh;   ///< Mesh to select from.
		public IList<IMFPlane> Planes;  ///< Planes to select triangles with. Order is important since the side of each plane must be specified.
		public SelectionType Type = SelectionType.PlanesSides;    ///< Selection type.
		public ProgressDelegate Thermo;   ///< Thermometer delegate.
	}

	public class Output
	{
    public uint[] Triangles;  ///< Selected triangles.
	}
}
