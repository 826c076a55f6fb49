/*
 * A PlayToyWithInstrument that adds no state; loading only defers to the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayToggleLevelReadout")]
	public class PlayToggleLevelReadout : PlayToyWithInstrument
	{
		public PlayToggleLevelReadout()
		{
		}

		protected PlayToggleLevelReadout(BlurSerializer s) : base(s)
		{
		}
	}
}
