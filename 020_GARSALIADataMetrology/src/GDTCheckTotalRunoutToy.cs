/*
 * Total runout check that adds only a display name; stored values, serialization and copying
 * through Set come from GDTCheckBasicTolToy.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[Blur("GDTCheckTotalRunoutToy")]
	public class GDTCheckTotalRunoutToy : GDTCheckBasicTolToy
	{
		public override string DescriptiveName => Strings.Total_Runout;

		public GDTCheckTotalRunoutToy() { }

		protected GDTCheckTotalRunoutToy(BlurSerializer s) : base(s) { }

		public GDTCheckTotalRunoutToy(GDTCheckTotalRunoutToy source)
		{
			Set(source);
		}
	}
}
