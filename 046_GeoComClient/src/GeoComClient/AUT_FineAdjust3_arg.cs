/*
 * Carries two search doubles and the bEnableERO flag, which default to zero and false.
 */
using static GeoComClient.GeoComTypes;


namespace GeoComClient
{
    #region Types


    internal class AUT_FineAdjust3_arg
	{
		public double dSrchHz;
		public double dSrchV;
		public bool bEnableERO;
	};


    #endregion

}
