/*
 * A PlayToyWithData typed to FrameToy with no state beyond the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayWorkingFrame")]
	public class PlayWorkingFrame : PlayToyWithData<FrameToy>
	{
		public PlayWorkingFrame()
		{
		}

		protected PlayWorkingFrame(BlurSerializer s) : base(s)
		{
		}
	}
}
