/*
 * Groups the dHz and dV doubles with a position mode, an ATR mode and bEnableERO, all unchecked.
 */
namespace GeoComClient
{
    #region Types


    internal class AUT_MakePositioning4_arg
	{
		public double dHz;
		public double dV;
		public GeoComTypes.AUT_POSMODE ePOSMode;
		public GeoComTypes.AUT_ATRMODE eATRMode;
		public bool bEnableERO;
	}


    #endregion

}
