/*
 * Holds the dHz, dV and dAccuracy doubles plus an ATR mode, with no validation.
 */
namespace GeoComClient
{
    #region Types

	internal class AUT_FastPositioning_arg
	{
		public double dHz;
		public double dV;
		public double dAccuracy;
		public GeoComTypes.AUT_ATRMODE eATRMode;
	}


    #endregion

}
