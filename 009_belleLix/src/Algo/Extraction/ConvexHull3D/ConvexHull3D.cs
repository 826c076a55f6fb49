using System;
using valradex;
using valradex.Data.Surface;
using valradex.Data.Cloud;

namespace belleLix.Algo.Extraction.ConvexHull3D
{
	/// <summary>
	/// Builds a 3D convex hull mesh from a point cloud.
	/// </summary>
	public class Input
	{
		public IMPointCloud InitialCloud; ///< Initial cloud.
		public ProgressDelegate TheThermometer;   ///< Progress delegate.
	}

	public class Output
	{
		public IMMesh ConvexHull; ///< generated convex hull.
	}
}
