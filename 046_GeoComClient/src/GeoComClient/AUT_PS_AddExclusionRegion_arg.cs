/*
 * Describes one region by three values, a tolerance for each value and a text description;
 * szDescription stays null until it is assigned.
 */
namespace GeoComClient
{
    #region Types

	internal class AUT_PS_AddExclusionRegion_arg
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
