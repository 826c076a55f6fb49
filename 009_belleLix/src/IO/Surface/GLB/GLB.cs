using System;
using System.Collections.Generic;
using valradex;
using valradex.Data.Surface;

namespace belleLix.IO.Surface.GLB
{
	public class LoadInput
	{
		public string Path;
		public ProgressDelegate Thermo;  ///< Thermometer delegate pointer, can be NULL.
	}

	/// <summary>
	/// All three save flags default to true.
	/// </summary>
	public class SaveInput
	{
    public IList<IMMesh> Meshes;  ///< Array of meshes to save.
		public string Path;  ///< Path with extension file where to save data.
		public bool SaveTextures = true; ///< Default true.
		public bool SaveExtraDataClassID = true; ///< Default true.
		public bool SaveInspection = true; ///< Default true.
		public ProgressDelegate Thermo;  ///< Thermometer delegate pointer, can be NULL.
	}
}
