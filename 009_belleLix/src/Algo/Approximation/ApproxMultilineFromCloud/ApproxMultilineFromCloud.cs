using System;
using System.Linq;
using valradex;
using valradex.Point;
using valradex.Data.Cloud;
using valradex.Data.Line;

namespace belleLix.Algo.Approximation.ApproxMultilineFromCloud
{
	/// <summary>
	/// Grows a multiline from SeedPoint across the cloud, with a point every SamplingStep.
	/// </summary>
	public class Input
	{
		public IMPointCloud Cloud;   ///< Point cloud from which to approximate a multiline.
		public MGPointT<double> SeedPoint; ///< Seed point from which the algorithm will start expanding.
		public double SamplingStep;    ///< Multiline sampling period.
		public ProgressDelegate ProgressBar;  ///< Progress delegate.
	}

	public class Output
	{
		public IMMultiline Multiline; ///< Resulting multiline.
	}
}
