namespace belleLix.AutomotiveFeature.Circle.Hole.CAnm
{
	/// <summary>
	/// Input of this circle hole fit: the reference, the nominal circle and the radial band.
	/// </summary>
	public class Input
	{
		public valradex.IWrapper Reference;
		public valradex.Data.Feature.IMFCircle NominalCircle;
		public double Offset1;
		public double Offset2;
	}
}
