using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
	/// <summary>
	/// Kept only so old files still load; the inner object is read and dropped.
	/// </summary>
	[Blur("ProjectionBundleProjectionResult")]
	[Obsolete]
	public class ProjectionBundleProjectionResult : PointAndNormal
	{
		// create the uninitialized instance for serialization.
		protected ProjectionBundleProjectionResult(BlurSerializer s) : base(s)
		{
			// read it to keep streaming for classes like OpticalProjectionBundle.
			// There is an actual field, but it is discarded here.
			s.ReadObject();
		}

		// needed because this class inherits from PointAndNormal which is serializable
		public override void Serialize(BlurSerializer s)
		{
			// Writing is refused, so this type is never saved again.
			throw new InvalidOperationException();
		}
	}
}
