/*
 * A play step that stores an Instrument as its data child, with no behaviour beyond
 * PlayToyWithData.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
	[Blur("PlayPopupInstrumentVideoDrive")]
	public class PlayPopupInstrumentVideoDrive : PlayToyWithData<Instrument>
	{
		public PlayPopupInstrumentVideoDrive() { }
		protected PlayPopupInstrumentVideoDrive(BlurSerializer s) : base(s) { }
	}
}
