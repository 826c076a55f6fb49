/*
 * A PlayToyWithInstrument with no state of its own; both constructors only reach the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlaySetProbe")]
	public class PlaySetProbe : PlayToyWithInstrument
	{
		public PlaySetProbe()
		{ }

		protected PlaySetProbe(BlurSerializer s) : base(s)
		{ }
	}
}
