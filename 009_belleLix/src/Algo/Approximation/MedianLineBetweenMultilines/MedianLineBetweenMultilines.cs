using System.Collections.Generic;
using valradex;
using valradex.Data.Line;

namespace belleLix.Algo.Approximation.MedianLineBetweenMultilines
{
	/// <summary>
	/// Computes a median line between multilines, with exactly PointCount points in the result.
	/// </summary>
	public class Input
	{
		public IList<IMMultiline> Multilines;  ///< Multilines to compute median line with.
		public uint PointCount; ///< Number of points in output median line.
	}

	public class Output
	{
		public IMMultiline MedianLine; ///< The median line of input multilines.
	}
}
