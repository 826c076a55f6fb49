/*
 * Radius check that supplies its display name and reports that a data transform does not affect
 * its results; its stored values come from the dimension base class.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[Blur("GDTCheckRadiusToy")]
	public class GDTCheckRadiusToy : GDTCheckDimensionLengthUnitsToy
	{
		public override string DescriptiveName => Strings.Radius;

		public GDTCheckRadiusToy() { }

		protected GDTCheckRadiusToy(BlurSerializer s) : base(s) { }

		public GDTCheckRadiusToy(GDTCheckRadiusToy source)
		{
			Set(source);
		}
		public override bool DataTransformAffectsResults => false;
	}
}
