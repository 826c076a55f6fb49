using System;
using System.Collections.Generic;
using valradex;
using valradex.Data.Cloud;
using valradex.Data.Line;

namespace belleLix.Algo.Extraction.CloudExtractChainMultiline
{
	/// <summary>
	/// Chains cloud points into multilines. Points farther apart than MaxChainingDistance are not
	/// linked.
	/// </summary>
	public class Input
	{
		public IMPointCloud Cloud;  ///< Initial point cloud.
		/// <summary>
		/// Defaults to 3D; set to false to chain in 2D.
		/// </summary>
		public bool IsCalculIn3D = true;  ///< True if calculations are done in 3D (2D otherwise).
		public double MaxChainingDistance;   ///< Max distance between points to chain.
		/// <summary>
		/// Described as unused, so changing this value does not alter the result.
		/// </summary>
		public double PointAccuracy; ///< Not used.
		public ClosingOption ClosingStrategy;  ///< Closing strategy.
		public ProgressDelegate ProgressBar;  ///< Progress delegate.
	}

	public class Output
	{
    public IList<IMMultiline> ChainedMultilines;  ///< Chained multilines.
	}
}
