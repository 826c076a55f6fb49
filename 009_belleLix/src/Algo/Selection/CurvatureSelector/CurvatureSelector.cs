using System;
using System.Runtime.InteropServices;
using valradex;
using valradex.Data.Surface;

namespace belleLix.Algo.Selection.CurvatureSelector
{
	/// <summary>
	/// The default of -1 for each threshold is neither 0 (ignored) nor a valid distance, so set
	/// each one explicitly. A suggested SelectionRadius is scene size / 500, for example 0.02 for a
	/// 10 m scene.
	/// </summary>
	public class Input
	{
		public double SelectionRadius = -1;	///< In meters if the mesh is in meters. Recommended value is scene size / 500. If SelectionRadius is equal to zero, it will be ignored.
		public double CurvedThreshold = -1;	///< In meters if the mesh is in meters, it just a distance. If CurvedThreshold is equal to zero, it will be ignored.
		public double WhiteListThreshold = -1; ///< In meters if the mesh is in meters, it just a distance. If WhiteListThreshold is equal to zero, it will be ignored.
		public double BlackListThreshold = -1; ///< In meters if the mesh is in meters, it just a distance. If BlackListThreshold is equal to zero, it will be ignored.
		/// <summary>
		/// A ratio of SelectionRadius, not a distance. Its default is 0.
		/// </summary>
		public double ClosingRatio;   ///< Ratio between SelectionRadius to close holes.
		public bool SelectCurved = true;  ///< If true: Select curved parts else flat parts.
		public ProgressDelegate ProgressBar;  ///< Progress thermometer delegate. Can be NULL.
	}

	/// <summary>
	/// The mesh is passed for in-place selection; the index arrays come back in Output.
	/// </summary>
	public class InOut
	{
		public IMMesh Mesh;   ///< Mesh to perform selection in.
	}

	/// <summary>
	/// Any of these arrays may be null.
	/// </summary>
	public class Output
	{
    public uint[] Selection;  ///< Selection corresponding to the input request. Can be NULL.
    public uint[] Complement;  ///< Complement of selection corresponding to the input request. Can be NULL.
    public uint[] WhiteList;  ///< Selection of forced areas. Can be NULL.
    public uint[] BlackList;  ///< Selection of curved area. Can be NULL.
	}
}
