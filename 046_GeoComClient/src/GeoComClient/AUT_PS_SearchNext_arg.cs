/*
 * Pairs an int direction value with a swing flag; nothing limits the range of lDirection.
 */
namespace GeoComClient
{
    #region Types

	internal class AUT_PS_SearchNext_arg
	{
        public int lDirection;
        public bool bSwing;
    }


    #endregion

}
