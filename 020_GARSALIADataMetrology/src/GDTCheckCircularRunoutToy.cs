/*
 * Circular runout check that extends the basic tolerance check with one optional cross-section
 * criteria value. The value is appended after the base fields when saved and read back at the same
 * position by the reading constructor. Set copies it, ToString prints it, and it is accepted for
 * every evaluation method.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
    [Blur("GDTCheckCircularRunoutToy", 0)]
    public class GDTCheckCircularRunoutToy : GDTCheckBasicTolToy, IHaveGDTCrossSectionCriteria
    {
        public override string DescriptiveName => Strings.Circular_Runout;

        /// <summary> Cross Section Criteria (null if not used) </summary>
        public double? CrossSectionCriteria { get; set; }

        /////////////////////////////////////////
        // IO
        /////////////////////////////////////////
        #region IO

        public override void Serialize(BlurSerializer s)
        {
            // Base fields go first, and the reading constructor reads them through base(s) before
            // this value, so the two orders must stay in step.
            base.Serialize(s);
            s.Write(CrossSectionCriteria);
        }

        protected GDTCheckCircularRunoutToy(BlurSerializer s) : base(s)
        {
            CrossSectionCriteria = s.ReadNullable<double>();
        }

        #endregion

        /////////////////////////////////////////
        /// CODE
        ////////////////////////////////////////
        #region code

        public GDTCheckCircularRunoutToy()
        {
        }

        public GDTCheckCircularRunoutToy(GDTCheckCircularRunoutToy source)
        {
            Set(source);
        }

        public override void Set(GDTCheckToy source)
        {
            base.Set(source);
            // When source is not a circular runout check, or is null, the cast gives null and the
            // criteria is cleared instead of kept.
            GDTCheckCircularRunoutToy gdtCheckCircularRunoutToy = source as GDTCheckCircularRunoutToy;
            CrossSectionCriteria = gdtCheckCircularRunoutToy?.CrossSectionCriteria ?? null;
        }

        public override string ToString()
        {
            return base.ToString() +
                $", CrossSectionCriteria: {CrossSectionCriteria?.ToString() ?? "null"}";
        }

        public override bool IsCrossSectionCriteriaValidForEvaluationMethod(GDTEvaluationMethods method)
        {
            return true;
        }
        #endregion

    }
}
