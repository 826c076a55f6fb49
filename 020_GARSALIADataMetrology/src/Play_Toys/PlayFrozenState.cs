/*
 * An obsolete PlayToyWithData over MetrologyBuildingToy with no state of its own; loading only
 * defers to the base.
 */
using GARSALIA.Core;
using System;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayFrozenState")]
	[Obsolete("No longer used.  Please use PlayFrozenStateWithInputBucket instead.")]
	public class PlayFrozenState : PlayToyWithData<MetrologyBuildingToy>
	{
		public PlayFrozenState()
		{
		}

		protected PlayFrozenState(BlurSerializer s) : base(s)
		{
		}
	}
}
