/*
 * A play step whose data child holds a WatchWindowToy.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
	[Blur("PlayWatchWindow")]
	public class PlayWatchWindow : PlayToyWithData<WatchWindowToy>
	{
		public PlayWatchWindow() { }
		protected PlayWatchWindow(BlurSerializer s) : base(s) { }
	}
}
