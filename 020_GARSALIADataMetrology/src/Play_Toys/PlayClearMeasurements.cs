/*
 * A PlayToyInputBucket adding no state, so it carries just the inherited default bucket.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayClearMeasurements")]
	public class PlayClearMeasurements : PlayToyInputBucket
	{
		protected PlayClearMeasurements(BlurSerializer s) : base(s)
		{
		}

		public PlayClearMeasurements()
		{
		}
	}
}
