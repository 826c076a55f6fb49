/*
 * A PlayToyWithInstrument that adds no state, leaving all saved data to the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlaySetMeasurementProfile")]
	public class PlaySetMeasurementProfile : PlayToyWithInstrument
	{
		public PlaySetMeasurementProfile()
		{
		}

		protected PlaySetMeasurementProfile(BlurSerializer s) : base(s)
		{
		}
	}
}
