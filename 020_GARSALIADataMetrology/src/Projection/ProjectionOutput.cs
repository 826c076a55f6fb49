namespace GARSALIA.Data.Metrology.Projection
{
	/// <summary>
	/// How projection deviations are reported.
	/// </summary>
	public static class ProjectionOutput
	{
		/// <summary>
		/// The comparison's projection modes (<see cref="ComparisonSettings.ProjectionMode"/>, the value the user sets) as
		/// the projection output reads them.
		/// </summary>
		public static class ProjectionModeOutputType
		{
			/// <summary>Projecting to the reference reports the whole deviation vector and distance from the reference.</summary>
			public const ComparisonSettings.ProjectionMode Total = ComparisonSettings.ProjectionMode.ProjectToReference;
		}
	}
}
