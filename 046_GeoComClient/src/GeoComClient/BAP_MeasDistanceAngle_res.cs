/*
 * Holds the dHz, dV and dDist doubles together with the BAP_MEASURE_PRG value in DistMode.
 */
namespace GeoComClient
{
    #region Types

	internal class BAP_MeasDistanceAngle_res
	{
		public double dHz;
		public double dV;
		public double dDist;
		public GeoComTypes.BAP_MEASURE_PRG DistMode;
    }


	#endregion

}
