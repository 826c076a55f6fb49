/*
 * A PlayToyWithData over MetrologyBuildingToy with no added state; loading defers to the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlaySetSettingsProfile")]
	public class PlaySetSettingsProfile : PlayToyWithData<MetrologyBuildingToy>
	{
		public PlaySetSettingsProfile()
		{
		}

		protected PlaySetSettingsProfile(BlurSerializer s) : base(s)
		{
		}
	}
}
