using System;
using valradex;
using valradex.Data.Cloud;

namespace belleLix.IO.Cloud.NSD
{
	/// <summary>
	/// Load and save parameters for NSD cloud files.
	/// </summary>
	public class LoadInput
	{
		public string Path;  ///< Path to NSD file.
		public ProgressDelegate ProgressBar;  ///< Progress delegate.
	}
	public class SaveInput
	{
		public IMPointCloud Cloud; ///< Cloud to save.
		public string Path;  ///< Path to NSD file.
		public ProgressDelegate ProgressBar;  ///< Progress delegate.
	}
}
