/*
 * A plain PlayToy subtype; it adds no fields, so the inherited Serialize and base constructor do
 * all the work.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayCustomDataField")]
	public class PlayCustomDataField : PlayToy
	{
		public PlayCustomDataField()
		{
		}

		protected PlayCustomDataField(BlurSerializer s) : base(s)
		{
		}
	}
}
