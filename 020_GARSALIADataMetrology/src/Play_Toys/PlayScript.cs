/*
 * A PlayToy subtype with no state; both constructors only reach the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayScript")]
	public class PlayScript : PlayToy
	{
		public PlayScript()
		{
		}

		protected PlayScript(BlurSerializer s) : base(s)
		{
		}
	}
}
