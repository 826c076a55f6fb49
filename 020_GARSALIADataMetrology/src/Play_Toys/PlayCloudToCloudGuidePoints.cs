/*
 * A PlayToyWithData whose data is a CloudToCloudAlignmentToy; it adds no state, and loading defers
 * to the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayCloudToCloudGuidePoints")]
	public class PlayCloudToCloudGuidePoints : PlayToyWithData<CloudToCloudAlignmentToy>
	{
		public PlayCloudToCloudGuidePoints()
		{
		}

		protected PlayCloudToCloudGuidePoints(BlurSerializer s) : base(s)
		{
		}
	}
}
