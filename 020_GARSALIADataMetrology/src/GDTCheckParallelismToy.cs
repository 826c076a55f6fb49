/*
 * Parallelism check that adds only its display name; serialization, copying through Set and the
 * rest of its behaviour come from GDTCheckOrientationToy.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
	[Blur("GDTCheckParallelismToy")]
	public class GDTCheckParallelismToy : GDTCheckOrientationToy
	{
		public override string DescriptiveName => Strings.Parallelism;

		public GDTCheckParallelismToy() { }

		protected GDTCheckParallelismToy(BlurSerializer s) : base(s) { }

		public GDTCheckParallelismToy(GDTCheckParallelismToy source)
		{
			Set(source);
		}
	}
}
