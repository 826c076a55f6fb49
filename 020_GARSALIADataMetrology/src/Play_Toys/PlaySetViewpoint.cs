/*
 * A PlayToy subtype with no state of its own; saving is left to the inherited Serialize.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlaySetViewpoint")]
	public class PlaySetViewpoint : PlayToy
	{
		public PlaySetViewpoint()
		{
		}

		protected PlaySetViewpoint(BlurSerializer s) : base(s)
		{
		}
	}
}
