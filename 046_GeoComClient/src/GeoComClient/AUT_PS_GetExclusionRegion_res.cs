/*
 * Mirrors AUT_PS_AddExclusionRegion_arg field for field, so one region can be copied across one
 * field at a time.
 */
namespace GeoComClient
{
    #region Types

	internal class AUT_PS_GetExclusionRegion_res
	{
		public double dHz;
		public double dV;
		public double dDistance;
		public double dHzTolerance;
		public double dVTolerance;
		public double dDistanceTolerance;
		public string szDescription;
	}

    #endregion

}
