/*
 * A PlayToy subtype with no fields; both constructors only call the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayRunProgram")]
	public class PlayRunProgram : PlayToy
	{
		public PlayRunProgram()
		{
		}

		protected PlayRunProgram(BlurSerializer s) : base(s)
		{
		}
	}
}
