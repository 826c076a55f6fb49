using System;
using System.Linq;
using valradex;
using valradex.Data.Cloud;
using valradex.Data.Feature;
using valradex.Point;

namespace belleLix.Algo.Approximation.ApproxLineFromCloud
{
	/// <summary>
	/// Fits a single line to the cloud.
	/// </summary>
	public class Input
	{
		public IMPointCloud Cloud;   ///< Cloud from which to extract a line.
		public ProgressDelegate Thermo;   ///< Progress thermometer delegate.
	}

	public class Output
	{
		public IMFLine Line; ///< Approximated line.
	}
}
