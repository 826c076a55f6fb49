namespace GARSALIA.Data.Metrology.Projection
{
	/// <summary>
	/// How projection deviations are reported.
	/// </summary>
	public static class ProjectionOutput
	{
		public enum ProjectionModeOutputType
		{
			/// <summary>The whole deviation vector and distance.</summary>
			Total,
			/// <summary>Only the component along the projection task's axis.</summary>
			AlongAxis
		}
	}
}
