using System.Linq;
using valradex;
using valradex.Data.Surface;
using belleLix.Unit;

namespace belleLix.Algo.Selection.SelectTrianglesByAngle
{
	/// <summary>
	/// Grows a selection from triangle SeedIndex while angles stay within MaxAngle, 15 degrees by
	/// default.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh;  ///< The mesh to select triangles on.
		public uint SeedIndex; ///< Triangle index to start growing the selection. If closest point from a browsed triangle is more than Max angle distant from SeedTriangle, then closest point won't be part of computations anymore.
		public Radian MaxAngle = Radian.FromDegree(15.0); ///< Maximum angle.
		public ProgressDelegate Thermo;   ///< Thermometer delegate.
	}
	public class Output
	{
    public uint[] Triangles;  ///< Output triangles.
	}
}
