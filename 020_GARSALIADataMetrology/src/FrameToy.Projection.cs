using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
	public partial class FrameToy
	{
		/// <summary>
		/// A frame projects every point to its origin; the normal points from the origin to the point, turned to face
		/// the part-to-instrument direction when one is given. A point at the origin gets an invalid normal.
		/// </summary>
		private static PointAndNormal ProjectPointInternal(NVector3 origin, NVector3 measuredPt, NVector3f measuredDirPartToInst)
		{
			NVector3 d = measuredPt - origin;
			NVector3 normal = d.Length() > 0 ? d.Normalize() : NVector3.Invalid;
			if (normal.IsValid() && measuredDirPartToInst != null && measuredDirPartToInst.IsValid() && normal.Dot(measuredDirPartToInst.ToNVector3()) < 0)
				normal = -normal;
			return new PointAndNormal(origin, normal);
		}
	}
}
