/*
 * A PlayToyWithData typed to DataFieldToy, adding nothing beyond the inherited state.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayDataField")]
	public class PlayDataField : PlayToyWithData<DataFieldToy>
	{
		public PlayDataField()
		{
		}

		protected PlayDataField(BlurSerializer s) : base(s)
		{
		}
	}
}
