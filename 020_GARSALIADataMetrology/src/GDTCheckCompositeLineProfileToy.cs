/*
 * Composite line profile check that adds an outer tolerance, a lower-tier outer tolerance and a
 * cross-section criteria, all optional doubles, to the composite check. The three values are saved
 * after the composite fields in a fixed order that the reading constructor mirrors, copied
 * together by Set and printed by ToString. The check also reports that it supports a direction and
 * accepts the criteria for every evaluation method.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
    [Blur("GDTCheckCompositeLineProfileToy", 0)]
    public class GDTCheckCompositeLineProfileToy : GDTCheckCompositeToy, IUnequallyDisposedComposite, IHaveGDTCrossSectionCriteria
    {
        public override string DescriptiveName => Strings.Composite_Line_Profile;

        public double? OuterTolerance { get; set; }
        public double? OuterToleranceLowerTier { get; set; }

        /// <summary> Cross Section Criteria (null if not used) </summary>
        public double? CrossSectionCriteria { get; set; }

        /////////////////////////////////////////
        // IO
        /////////////////////////////////////////
        #region IO

        public override void Serialize(BlurSerializer s)
        {
            // Write order is outer tolerance, lower-tier outer tolerance, then criteria, and the
            // reading constructor reads the same three in that order after base(s); reordering
            // either side shifts every value.
            base.Serialize(s);
            s.Write(OuterTolerance);
            s.Write(OuterToleranceLowerTier);
            s.Write(CrossSectionCriteria);
        }

        protected GDTCheckCompositeLineProfileToy(BlurSerializer s) : base(s)
        {
            OuterTolerance = s.ReadNullable<double>();
            OuterToleranceLowerTier = s.ReadNullable<double>();
            CrossSectionCriteria = s.ReadNullable<double>();
        }

        #endregion

        /////////////////////////////////////////
        /// CODE
        ////////////////////////////////////////
        #region code

        public GDTCheckCompositeLineProfileToy()
        {
        }

        public GDTCheckCompositeLineProfileToy(GDTCheckCompositeLineProfileToy source)
        {
            Set(source);
        }

        public override void Set(GDTCheckToy source)
        {
            base.Set(source);
            // A source of any other type, or null, makes all three values null instead of keeping
            // the current ones.
            GDTCheckCompositeLineProfileToy gdtCheckCompositeLineProfileToy = source as GDTCheckCompositeLineProfileToy;
            OuterTolerance = gdtCheckCompositeLineProfileToy?.OuterTolerance ?? null;
            OuterToleranceLowerTier = gdtCheckCompositeLineProfileToy?.OuterToleranceLowerTier ?? null;
            CrossSectionCriteria = gdtCheckCompositeLineProfileToy?.CrossSectionCriteria ?? null;
        }

        public override string ToString()
        {
            return base.ToString() +
                $", OuterTolerance: {OuterTolerance?.ToString() ?? "null"}" +
                $", OuterToleranceLowerTier: {OuterToleranceLowerTier?.ToString() ?? "null"}" +
                $", CrossSectionCriteria: {CrossSectionCriteria?.ToString() ?? "null"}";
        }

        public override bool SupportsDirection => true;

        /// <summary>
        /// Unlike the composite true position check, no evaluation method is excluded here.
        /// </summary>
        public override bool IsCrossSectionCriteriaValidForEvaluationMethod(GDTEvaluationMethods method)
        {
            return true;
        }

        #endregion
    }
}
