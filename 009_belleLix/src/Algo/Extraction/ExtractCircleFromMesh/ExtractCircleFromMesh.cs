using System.Linq;
using valradex;
using valradex.Point;
using valradex.Data.Feature;
using valradex.Data.Surface;
using valradex.Data.Line;

namespace belleLix.Algo.Extraction.ExtractCircleFromMesh
{
	/// <summary>
	/// Input for fitting a circle on a mesh, with SeedPoint near the expected center.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh; ///< [in] Mesh from which to extract a circle.
		public MGPointT<double> SeedPoint; ///< [in] Approximative location of the circle center. 
	};

	public class Output
	{
		public IMFCircle Circle;  ///< [out] Extracted circle.
	};
}
