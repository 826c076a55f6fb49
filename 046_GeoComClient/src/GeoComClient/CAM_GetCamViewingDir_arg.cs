/*
 * Pairs a camera ID with a double distance; until it is set, the ID holds the enum's zero value.
 */
using static GeoComClient.GeoComTypes;

namespace GeoComClient
{
    #region Types

	internal class CAM_GetCamViewingDir_arg
	{
		public GeoComTypes.CAM_ID_TYPE CamID;
		public double dDistance;
    }


    #endregion

}
