/*
 * Carries the values of BAP_GetUserPrismDef_res plus szPrismName, with the fields in a different
 * order.
 */
namespace GeoComClient
{
    #region Types

	internal class BAP_SetUserPrismDef_arg
	{
		public string szPrismName;
		public double dAddConst;
		public GeoComTypes.BAP_REFLTYPE eReflType;
		public string szCreator;
	}

    #endregion

}
