/*
 * Holds a line profile check: the basic tolerance data of its base class plus an optional outer
 * tolerance and cross-section criteria. Both are written after the base data and read back in the
 * same order.
 */
using GARSALIA.Core;
using GARSALIA.GDT;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.GDT;

namespace GARSALIA.Data.Metrology
{
	[Blur("GDTCheckLineProfileToy")]
	public class GDTCheckLineProfileToy : GDTCheckBasicTolToy, IUnequallyDisposed, IHaveGDTCrossSectionCriteria
	{
		public override string DescriptiveName => Strings.Line_Profile;

		public double? OuterTolerance { get; set; }

		public double? CrossSectionCriteria { get; set; }

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(OuterTolerance);
			s.Write(CrossSectionCriteria);
		}

		protected GDTCheckLineProfileToy(BlurSerializer s) : base(s)
		{
			OuterTolerance = s.ReadNullable<double>();
			CrossSectionCriteria = s.ReadNullable<double>();
		}

		public GDTCheckLineProfileToy() { }

		public GDTCheckLineProfileToy(GDTCheckLineProfileToy source)
		{
			Set(source);
		}

		public override void Set(GDTCheckToy source)
		{
			base.Set(source);

			// When the source is another check type, both values become null rather than keeping
			// this instance's values.
			var lp = source as GDTCheckLineProfileToy;

			OuterTolerance = lp?.OuterTolerance;
			CrossSectionCriteria = lp?.CrossSectionCriteria;
		}

		public override string ToString()
		{
			return base.ToString() +
				", OuterTolerance: " + (OuterTolerance?.ToString() ?? "null") +
				", CrossSectionCriteria: " + (CrossSectionCriteria?.ToString() ?? "null");
		}

		public override bool SupportsDirection => true;
		/// <summary>
		/// Cross-section criteria are accepted for every evaluation method.
		/// </summary>
		public override bool IsCrossSectionCriteriaValidForEvaluationMethod(GDTEvaluationMethods method) { return true; }
	}
}
