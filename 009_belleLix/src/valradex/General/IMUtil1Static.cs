/*
 * Declares static-style geometric and numeric helpers as an interface, taking points and vectors
 * by value. Results come back as return values, through ref parameters, or both. Several members
 * pair an int or double return with a ref point, and the arrangement helpers write their arrays by
 * ref.
 */
namespace valradex.General
{
	#region "Types publics"

	/**
	 * Static geometric utilities.
	 */
	public interface IMUtil1Static
	{
		float Fabsf(float a);
		double FastACos(double fValue);
		int DetectAsciiFormat(string iFilename, string oFormat);
		int IntLine3DPlanar(ref valradex.Point.MGPointT<double> Result, valradex.Point.MGPointT<double> PtLine, valradex.Math.MGVectorT<double> LineDir, valradex.Point.MGPointT<double> P1, valradex.Point.MGPointT<double> P2, int CalType);
		/// <summary>
		/// IntLine3DBest takes nullable point and vector arguments plus an explicit line count
		/// _iNbLines, rather than a collection whose length gives the count.
		/// </summary>
		int IntLine3DBest(ref valradex.Point.MGPointT<double> _oResult, valradex.Point.MGPointT<double>? _iPtsLine, valradex.Math.MGVectorT<double>? _iPtDirection, int _iNbLines);
		int IntSphereLine(valradex.Point.MGPointT<double> PtA, valradex.Point.MGPointT<double> PtB, int OptSeg, valradex.Point.MGPointT<double> Center, double Radius, valradex.Point.MGPointT<double>? IntA, valradex.Point.MGPointT<double>? IntB);
		short IntCircleCircle2D(valradex.Point.MGPointT<double> CenterA, double RadiusA, valradex.Point.MGPointT<double> CenterB, double RadiusB, valradex.Point.MGPointT<double>? IntA, valradex.Point.MGPointT<double>? IntB);
		double VolumeTetra(valradex.Point.MGPointT<double> P1, valradex.Point.MGPointT<double> P2, valradex.Point.MGPointT<double> P3, valradex.Point.MGPointT<double> P4);
		/// <summary>
		/// The two ProjPtLine2D overloads differ only in taking a second point or a direction
		/// vector; both write Result by ref, return a double and default CalType to 0.
		/// </summary>
		double ProjPtLine2D(ref valradex.Point.MGPointT<double> Result, valradex.Point.MGPointT<double> PtToProject, valradex.Point.MGPointT<double> P1, valradex.Point.MGPointT<double> P2, int CalType = 0);
		double ProjPtLine2D(ref valradex.Point.MGPointT<double> Result, valradex.Point.MGPointT<double> PtToProject, valradex.Point.MGPointT<double> P1, valradex.Math.MGVectorT<double> Direction, int CalType = 0);
		int ProjPtCylinder(ref valradex.Point.MGPointT<double> ProjPoint, valradex.Point.MGPointT<double> Center1, valradex.Point.MGPointT<double> Center2, double fRadius, valradex.Point.MGPointT<double> PointToProject);
		/// <summary>
		/// FindNoIntersection and ShortestArrangement read Dep and write both Arr and the ulong
		/// Order array by ref; they differ only in an int Fast versus a uint OptionMask.
		/// ShortestLength takes its single TablePoint array by ref.
		/// </summary>
		void FindNoIntersection(valradex.Point.MGPointT<double>[] Dep, ref valradex.Point.MGPointT<double>[] Arr, ref ulong[] Order, int Fast);
		void ShortestArrangement(valradex.Point.MGPointT<double>[] Dep, ref valradex.Point.MGPointT<double>[] Arr, ref ulong[] Order, uint OptionMask);
		void ShortestLength(ref valradex.Point.MGPointT<double>[] TablePoint, bool Cal3D);
	}

	#endregion
}
