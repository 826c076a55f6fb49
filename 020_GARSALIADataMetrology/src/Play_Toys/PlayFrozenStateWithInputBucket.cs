/*
 * A PlayToyInputBucket with no added state, so it relies wholly on the base and its default
 * bucket.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayFrozenStateWithInputBucket")]
	public class PlayFrozenStateWithInputBucket : PlayToyInputBucket
	{
		public PlayFrozenStateWithInputBucket()
		{
		}

		protected PlayFrozenStateWithInputBucket(BlurSerializer s) : base(s)
		{
		}
	}
}
