/*
 * A PlayToy with no added state; both constructors only reach the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayAddSample")]
	public class PlayAddSample : PlayToy
	{
		public PlayAddSample()
		{
		}

		protected PlayAddSample(BlurSerializer s) : base(s)
		{
		}
	}
}
