using System;
using System.Collections.Generic;
using valradex;
using valradex.Data.Line;

namespace belleLix.Algo.Fusion.MergeMultilines
{
	/// <summary>
	/// Merges multilines whose ends lie within MaxDistanceToMerge, 1e-5 by default.
	/// </summary>
	public class Input
	{
		public IList<IMMultiline> Multilines;   ///< Multilines to merge.
		/// <summary>
		/// UsedMultilinesIndex is filled only when this is true.
		/// </summary>
		public bool FillUsedMultilinesIndex; ///< True to fill output UsedMultilinesIndex otherwwise.
		public double MaxDistanceToMerge = 1e-5;  ///< Maximum distance to merge multiline.
	}

	public class Output
	{
		public IList<IMMultiline> MergedMultilines; ///< Series of merged multilines.
		public uint[] UsedMultilinesIndex;  ///< Array of used multilines indices.
	}
}
