using System.Runtime.InteropServices;
using valradex;
using valradex.Math;
using valradex.Data.Surface;
using belleLix.Unit;

namespace belleLix.Algo.Selection.SelectTrianglesAlongDirection
{
	/// <summary>
	/// Selects triangles whose normal lies within MaxAngle of Direction; BothSide also accepts the
	/// opposite direction.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh;   ///< Mesh to work on.
		public MGVectorT<double> Direction; ///< Direction to compare normals to.
		public Radian MaxAngle = Radian.FromDegree(15.0);   ///< Maximum angle between Direction and normal for a normal to be considered near Direction. Expected input is in radians.
		public bool BothSide;    ///< Search In Both Direction.
		public ProgressDelegate Thermo;   ///< Thermometer delegate.
	}

	public class Output
	{
    public uint[] Triangles;  ///< Triangles whose angles are close enough to direction.
	}
}
