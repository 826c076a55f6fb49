/*
 * Holds the dHz_Area and dV_Area doubles with the bEnableERO flag, and checks none of them.
 */
namespace GeoComClient
{
    #region Types


    internal class AUT_Search2_arg
	{
		public double dHz_Area;
		public double dV_Area;
		public bool bEnableERO;
	}


    #endregion

}
