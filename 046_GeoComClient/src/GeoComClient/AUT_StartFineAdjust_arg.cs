/*
 * Holds the dSrchHz and dSrchV doubles, like AUT_FineAdjust3_arg without the bEnableERO flag.
 */
namespace GeoComClient
{
    #region Types

	internal class AUT_StartFineAdjust_arg
	{
		public double dSrchHz;
		public double dSrchV;
    }


    #endregion

}
