using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
	public partial class PointToy
	{
		/// <summary>The distance the point is compensated along its direction: its target offset, or 0 when offsets do not apply (no normal).</summary>
		public double GetCompensation() => OffsetCompensationMethod == OffsetHandling.NotApplicable ? 0 : GetTargetOffset();
	}
}
