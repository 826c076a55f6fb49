/*
 * Holds a double constant, a BAP_REFLTYPE value and a creator string, with no behavior.
 */
namespace GeoComClient
{
    #region Types

    internal class BAP_GetUserPrismDef_res
	{
		public double rdAddConst;
		public GeoComTypes.BAP_REFLTYPE reReflType;
		public string szCreator;
    }


    #endregion

}
