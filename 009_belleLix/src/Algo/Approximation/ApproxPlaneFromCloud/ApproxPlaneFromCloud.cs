using System;
using System.Linq;
using valradex;
using valradex.Data.Cloud;
using valradex.Data.Feature;

namespace belleLix.Algo.Approximation.ApproxPlaneFromCloud
{
	/// <summary>
	/// Fits a single plane to the cloud.
	/// </summary>
	public class Input
	{
		public IMPointCloud Cloud;   ///< Cloud from which to extract a plane.
		public ProgressDelegate Thermo;   ///< Progress thermometer delegate.
	}

	public class Output
	{
		public IMFPlane Plane;   ///< Approximated plane.
	}
}
