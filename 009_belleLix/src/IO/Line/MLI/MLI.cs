using valradex;
using valradex.Data.Line;

namespace belleLix.IO.Line.MLI
{
	/// <summary>
	/// Load and save parameters for a single multiline.
	/// </summary>
	public class LoadInput
	{
		public string Path;  ///< Path to MLI.
		public ProgressDelegate ProgressBar;  ///< Thermometer delegate.
	}

	public class SaveInput
	{
		public IMMultiline Multiline;  ///< Multiline to save.
		public string Path;  ///< Path where multiline will be saved to.
		public ProgressDelegate ProgressBar;  ///< Thermometer delegate.
	}
}
