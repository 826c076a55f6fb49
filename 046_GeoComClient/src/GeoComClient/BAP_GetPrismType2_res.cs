/*
 * Pairs a BAP_PRISMTYPE value with a name string, which stays null until it is assigned.
 */
namespace GeoComClient
{
	#region Types

	internal class BAP_GetPrismType2_res
	{
		public GeoComTypes.BAP_PRISMTYPE rePrismType;
		public string szPrismName;
    }


    #endregion

}
