/*
 * A PlayToyWithData over CriteriaWindowToy with no state beyond what the inherited Serialize
 * writes.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayCriteriaWindow")]
	public class PlayCriteriaWindow : PlayToyWithData<CriteriaWindowToy>
	{
		public PlayCriteriaWindow()
		{
		}

		protected PlayCriteriaWindow(BlurSerializer s) : base(s)
		{
		}
	}
}
