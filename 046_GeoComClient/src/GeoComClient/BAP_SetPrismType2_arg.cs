/*
 * Holds the same prism type and name pair as BAP_GetPrismType2_res, under an e-prefixed type
 * field.
 */
namespace GeoComClient
{
	#region Types

	internal class BAP_SetPrismType2_arg
	{
		public GeoComTypes.BAP_PRISMTYPE ePrismType;
		public string szPrismName;
	}


	#endregion

}
