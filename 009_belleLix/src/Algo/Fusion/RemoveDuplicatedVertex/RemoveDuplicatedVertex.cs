using valradex;
using valradex.Data.Surface;
using belleLix.Unit;

namespace belleLix.Algo.Fusion.RemoveDuplicatedVertex
{
	/// <summary>
	/// Merges duplicated vertices when the triangle normals differ by at most LimitAngle, 1 degree
	/// by default.
	/// </summary>
	public class Input
	{
		public Radian LimitAngle = Radian.FromDegree(1.0);   ///< Angle limit between merged triangles normals.
	}

	public class InOut
	{
		public IMMesh Mesh;   ///< Mesh to clean.
	}
}
