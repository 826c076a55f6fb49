/*
 * Width check that supplies its display name and reports that a data transform does not affect its
 * results; its stored values come from the dimension base class.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[Blur("GDTCheckWidthToy")]
	public class GDTCheckWidthToy : GDTCheckDimensionLengthUnitsToy
	{
		public override string DescriptiveName => Strings.Width;

		public GDTCheckWidthToy() { }
		protected GDTCheckWidthToy(BlurSerializer s) : base(s) { }

		public GDTCheckWidthToy(GDTCheckWidthToy source)
		{
			Set(source);
		}

		public override bool DataTransformAffectsResults => false;
	}
}
