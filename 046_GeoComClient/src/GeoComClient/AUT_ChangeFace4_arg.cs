/*
 * Bundles a position mode, an ATR mode and the bEnableERO flag as plain public fields.
 */
namespace GeoComClient
{
	#region Types

	internal class AUT_ChangeFace4_arg
	{
		public GeoComTypes.AUT_POSMODE eMode;
		public GeoComTypes.AUT_ATRMODE eATRMode;
		public bool bEnableERO;
	}


	#endregion

}
