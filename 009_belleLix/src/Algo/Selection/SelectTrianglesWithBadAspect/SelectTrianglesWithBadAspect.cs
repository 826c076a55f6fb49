using valradex;
using valradex.Math;
using valradex.Data.Surface;

namespace belleLix.Algo.Selection.SelectTrianglesWithBadAspect
{
	/// <summary>
	/// Input structure for MGSelectWithBadAspectInput.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh; ///< Input surface mesh.
		/// <summary>
		/// Must be at least 1. The default is 3, and a value of 1 is described as flagging any bad
		/// aspect.
		/// </summary>
		public double AspectThreshold = 3; /// \brief Aspect threshold, must be >=1. The smaller the parameters the softest the filtering will be. To work plane any bad aspect, set it to 1.   Default value is 3.
		public MGVectorT<double> Direction;  /// \brief Input direction based on your comfort.
		public ProgressDelegate Thermo;   ///< Thermometer delegate. Can be NULL.
	}

	/// <summary>
	/// Output structure for MGSelectWithBadAspect.
	/// </summary>
	public class Output
	{
    public uint[] Triangles;  ///< Extracted triangles. Can be NULL.
	};
}
