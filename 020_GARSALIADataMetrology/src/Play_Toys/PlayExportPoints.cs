/*
 * A PlayToyInputBucket with no extra state; its data is the inherited default bucket.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayExportPoints")]
	public class PlayExportPoints : PlayToyInputBucket
	{
		public PlayExportPoints()
		{
		}

		protected PlayExportPoints(BlurSerializer s) : base(s)
		{
		}
	}
}
