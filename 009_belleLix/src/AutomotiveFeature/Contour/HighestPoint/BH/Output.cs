namespace belleLix.AutomotiveFeature.Contour.HighestPoint.BH
{
	/// <summary>
	/// Point computed by this check, with the shared diagnostics.
	/// </summary>
	public class Output
	{
		public valradex.Data.Feature.IMFSurfacePoint ComputedPoint;
		public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
	}
}
