/*
 * A PlayToy with no state of its own; the base does all saving and loading.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlaySaveProject")]
	public class PlaySaveProject : PlayToy
	{
		public PlaySaveProject()
		{
		}

		protected PlaySaveProject(BlurSerializer s) : base(s)
		{
		}
	}
}
