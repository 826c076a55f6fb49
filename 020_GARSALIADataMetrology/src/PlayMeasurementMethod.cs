/*
 * A play step whose data child holds an Instrument; all its behaviour comes from PlayToyWithData.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
	[Blur("PlayMeasurementMethod")]
	public class PlayMeasurementMethod : PlayToyWithData<Instrument>
	{
		public PlayMeasurementMethod() { }
		protected PlayMeasurementMethod(BlurSerializer s) : base(s) { }
	}
}
