/*
 * A PlayToyWithData typed to DrawingToy with no state of its own.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayDrawing")]
	public class PlayDrawing : PlayToyWithData<DrawingToy>
	{
		public PlayDrawing()
		{
		}

		protected PlayDrawing(BlurSerializer s) : base(s)
		{
		}
	}
}
