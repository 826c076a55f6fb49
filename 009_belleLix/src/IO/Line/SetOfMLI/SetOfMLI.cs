using System.Collections.Generic;
using valradex;
using valradex.Data.Line;

namespace belleLix.IO.Line.SetOfMLI
{
	/// <summary>
	/// Load and save parameters for sets of multilines.
	/// </summary>
	public class LoadInput
	{
		public string Path;  ///< Path to SetOfMli.
		public ProgressDelegate ProgressBar;  ///< Thermometer delegate pointer. Can be NULL.
	}

	public class SaveInput
	{
    public IList<IMMultiline> Multilines;  ///< Multilines to save in MliX file.
		public string Path;  ///< Path where the file will be written.
		public ProgressDelegate ProgressBar;  ///< Thermometer delegate pointer. Can be NULL.
	}
}
