using System;
using valradex;
using valradex.Data.Cloud;

namespace belleLix.Algo.Segmentation.CloudSeparateWithBoundingBox
{
	/// <summary>
	/// Inside/outside split of a cloud, with parameters given as a JSON request.
	/// </summary>
	public class Input
	{
		public IMPointCloud Cloud; ///< Cloud to separate.
		public RequestResult Request;  ///< Json string containing the algorithm call parameters.
		public ProgressDelegate ProgressBar;  ///< Progress delegate.
	}

	public class Output
	{
		public IMPointCloud InsideCloud;  ///< Inside cloud.
		public IMPointCloud OutsideCloud; ///< Outside cloud.
	}
}
