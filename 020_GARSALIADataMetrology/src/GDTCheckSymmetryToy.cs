/*
 * Holds a symmetry check with an optional opposed-points criterion on top of the tolerance and
 * material modifier data of its base class. It has no zone type, and cross-section criteria are
 * rejected for every evaluation method.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.GDT;
using GARSALIA.Data.Metrology.GDT;

namespace GARSALIA.Data.Metrology
{
	[Blur("GdtCheckSymmetryToy", 1)]
	public class GDTCheckSymmetryToy : GDTCheckBasicTolWithMatModToy, IHaveGDTOpposedPointsCriteria
	{
		public override string DescriptiveName => Strings.Symmetry;

		public double? OpposedPointsCriteria { get; set; }

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(OpposedPointsCriteria);
		}

		protected GDTCheckSymmetryToy(BlurSerializer s) : base(s)
		{
			// Only data saved at schema 1 or later holds the criterion; older data leaves it null.
			if (s.GetSavedSchema<GDTCheckSymmetryToy>(this) >= 1)
				OpposedPointsCriteria = s.ReadNullable<double>();
		}

		public GDTCheckSymmetryToy() { }

		public GDTCheckSymmetryToy(GDTCheckSymmetryToy source)
		{
			Set(source);
		}

		public override void Set(GDTCheckToy source)
		{
			base.Set(source);

			// A source of another check type clears the criterion.
			var toy = source as GDTCheckSymmetryToy;
			OpposedPointsCriteria = toy?.OpposedPointsCriteria;
		}

		public override string ToString()
		{
			return base.ToString() +
				", OpposedPointsCriteria: " + (OpposedPointsCriteria?.ToString() ?? "null");
		}

		public override bool HasZoneType => false;
		public override bool SupportsDirection => true;
		public override bool IsCrossSectionCriteriaValidForEvaluationMethod(GDTEvaluationMethods method) { return false; }
	}
}
