/*
 * Perpendicularity check that adds only its display name; serialization, copying through Set and
 * the rest of its behaviour come from GDTCheckOrientationToy.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
	[Blur("GDTCheckPerpendicularityToy")]
	public class GDTCheckPerpendicularityToy : GDTCheckOrientationToy
	{
		public override string DescriptiveName => Strings.Perpendicularity;

		public GDTCheckPerpendicularityToy() { }

		protected GDTCheckPerpendicularityToy(BlurSerializer s) : base(s) { }

		public GDTCheckPerpendicularityToy(GDTCheckPerpendicularityToy source)
		{
			Set(source);
		}
	}
}
