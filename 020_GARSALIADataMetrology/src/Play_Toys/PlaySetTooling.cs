/*
 * A PlayToyWithInstrument adding no fields; both constructors only reach the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlaySetTooling")]
	public class PlaySetTooling : PlayToyWithInstrument
	{
		public PlaySetTooling()
		{
		}

		protected PlaySetTooling(BlurSerializer s) : base(s)
		{
		}
	}
}
