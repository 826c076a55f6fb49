/*
 * Holds the same two area doubles as AUT_Search2_arg, without the bEnableERO flag.
 */
namespace GeoComClient
{
	#region Types

	internal class AUT_StartSearch_arg
	{
		public double dHz_Area;
		public double dV_Area;
	}


    #endregion

}
