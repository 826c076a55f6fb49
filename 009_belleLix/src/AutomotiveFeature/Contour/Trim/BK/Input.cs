namespace belleLix.AutomotiveFeature.Contour.Trim.BK
{
	/// <summary>
	/// Input of this edge point check: the reference (a mesh or a point cloud) and the nominal
	/// point with its surface normal.
	/// </summary>
	public class Input
	{
		public valradex.IWrapper Reference;
		public valradex.Point.MGPointT<double> NominalPoint;
		public valradex.Math.MGVectorT<double> NominalNormal;
	}
}
