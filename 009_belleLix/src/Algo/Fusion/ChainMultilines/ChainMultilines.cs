using System.Collections.Generic;
using valradex;
using valradex.Data.Line;

namespace belleLix.Algo.Fusion.ChainMultilines
{
	/// <summary>
	/// Chains overlapping multilines. Ends closer than 1e-5, the default, are joined.
	/// </summary>
	public class Input
	{
		public IList<IMMultiline> Multilines;   ///< Multilineof overlapping multilines.
		public double MaxDistanceToMerge = 1e-5;  ///< Maximum distance separing two multilines.
		/// <summary>
		/// Nullable; when no value is set, segment length is not limited.
		/// </summary>
		public double? MaxSegmentLength;   ///< Maximum segment length of the chained multiline.
		public bool ForceClose; ///< True to force the resulting multiline to be close whatever input multilines are closed or not.
	}

	public class Output
	{
		public IList<IMMultiline> ChainedMultilines; ///< Series of chained multiline.
	}
}
