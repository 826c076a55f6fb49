using System.Collections.Generic;
using System.Linq;
using valradex;
using valradex.Data.Line;
using valradex.Data.Surface;

namespace belleLix.Algo.Extraction.ExtractFeatureLinesFromMesh
{
	/// <summary>
	/// Parameters for extracting ridge and ravine lines from a mesh; results come back as two
	/// separate lists in Output.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh;             ///< Mesh from which to extract feature lines.
		/// <summary>
		/// The existing note suggests starting at 0.5 and checking the result visually, because
		/// this value strongly changes the extracted lines.
		/// </summary>
		public double SmoothingIntensity; ///< // Strong parameter with strong influence, if you don't know what value to give to this parameter use 0.5 and verify graphically the result of the extraction.
		public ProgressDelegate Thermo; ///< The thermometer delegate.
	};

	public class Output
	{
		public IList<IMMultiline> RidgeLines;   ///< Ridge lines of the mesh. 
		public IList<IMMultiline> RavineLines;  ///< Ravine lines of the mesh.
	}
}
