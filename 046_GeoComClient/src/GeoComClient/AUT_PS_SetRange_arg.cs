/*
 * Holds lMinDist and lMaxDist as ints; nothing checks that the minimum stays below the maximum.
 */
namespace GeoComClient
{
	#region Types

	internal class AUT_PS_SetRange_arg
	{
		public int lMinDist;
		public int lMaxDist;
	}


    #endregion

}
