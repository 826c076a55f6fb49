/*
 * A plain PlayToy subtype adding no fields; loading only defers to the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlaySaveProjectInfo")]
	public class PlaySaveProjectInfo : PlayToy
	{
		public PlaySaveProjectInfo()
		{
		}

		protected PlaySaveProjectInfo(BlurSerializer s) : base(s)
		{
		}
	}
}
