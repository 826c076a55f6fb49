/*
 * A PlayToyInputBucket that adds no state beyond the inherited default bucket.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayRecompute")]
	public class PlayRecompute : PlayToyInputBucket
	{
		protected PlayRecompute(BlurSerializer s) : base(s)
		{
		}

		public PlayRecompute()
		{
		}
	}
}
