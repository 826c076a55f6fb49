namespace belleLix.AutomotiveFeature.Circle.Hole.CAnm
{
	/// <summary>
	/// Circle computed by this check, with the shared diagnostics.
	/// </summary>
	public class Output
	{
		public valradex.Data.Feature.IMFCircle ComputedCircle;
		public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
	}
}
