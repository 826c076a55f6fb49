/*
 * A PlayToyInputBucket with no extra state, so its data is the inherited default bucket.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlaySetVisibility")]
	public class PlaySetVisibility : PlayToyInputBucket
	{
		public PlaySetVisibility()
		{
		}

		protected PlaySetVisibility(BlurSerializer s) : base(s)
		{
		}
	}
}
