/*
 * Matches AUT_MakePositioning4_arg without bEnableERO, so it holds two doubles and both mode
 * enums.
 */
namespace GeoComClient
{
    #region Types

    internal class AUT_StartMakePositioning_arg
	{
		public double dHz;
		public double dV;
		public GeoComTypes.AUT_POSMODE ePOSMode;
		public GeoComTypes.AUT_ATRMODE eATRMode;
    }


    #endregion

}
