/*
 * Holds a camera ID and two double coordinates as public fields, with no checks.
 */
using static GeoComClient.GeoComTypes;

namespace GeoComClient
{
	#region Types

	internal class AUT_CAM_PositToPixelCoord_arg
	{
		public GeoComTypes.CAM_ID_TYPE eCamID;
		public double dXCoord;
		public double dYCoord;
	}


    #endregion

}
