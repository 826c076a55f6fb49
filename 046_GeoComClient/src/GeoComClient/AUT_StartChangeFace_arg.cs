/*
 * Pairs a position mode with an ATR mode as public fields that have no behavior.
 */
namespace GeoComClient
{
	#region Types


	internal class AUT_StartChangeFace_arg
	{
		public GeoComTypes.AUT_POSMODE ePOSMode;
		public GeoComTypes.AUT_ATRMODE eATRMode;
	}


	#endregion
}
