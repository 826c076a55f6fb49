/*
 * A plain PlayToy with no added fields; the base handles loading and the inherited Serialize
 * handles saving.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlaySetInstrumentCamera")]
	public class PlaySetInstrumentCamera : PlayToy
	{
		public PlaySetInstrumentCamera()
		{
		}

		protected PlaySetInstrumentCamera(BlurSerializer s) : base(s)
		{
		}
	}
}
