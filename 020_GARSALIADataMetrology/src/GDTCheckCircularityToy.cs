/*
 * Circularity check holding one optional cross-section criteria value on top of the basic
 * tolerance check. It saves and restores that value after the base fields and copies it in Set. It
 * accepts the value for any evaluation method, reports no outputs and declares that data
 * transforms do not change its results.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;
using System.Collections.Generic;

namespace GARSALIA.Data.Metrology
{
    [Blur("GDTCheckCircularityToy", 0)]
    public class GDTCheckCircularityToy : GDTCheckBasicTolToy, IHaveGDTCrossSectionCriteria
    {
        public override string DescriptiveName => Strings.Circularity;

        /// <summary> Cross Section Criteria (null if not used) </summary>
        public double? CrossSectionCriteria { get; set; }

        /////////////////////////////////////////
        // IO
        /////////////////////////////////////////
        #region IO

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(CrossSectionCriteria);
        }

        protected GDTCheckCircularityToy(BlurSerializer s) : base(s)
        {
            CrossSectionCriteria = s.ReadNullable<double>();
        }

        #endregion

        /////////////////////////////////////////
        /// CODE
        ////////////////////////////////////////
        #region code

        public GDTCheckCircularityToy()
        {
        }

        public GDTCheckCircularityToy(GDTCheckCircularityToy source)
        {
            Set(source);
        }

        public override void Set(GDTCheckToy source)
        {
            base.Set(source);
            // Any source that is not a circularity check, including null, leaves
            // CrossSectionCriteria null after the copy.
            GDTCheckCircularityToy gdtCheckCircularityToy = source as GDTCheckCircularityToy;
            CrossSectionCriteria = gdtCheckCircularityToy?.CrossSectionCriteria ?? null;
        }

        /// <summary>
        /// Appends the criteria to the base text, printing the word null when the value is unset.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() +
                $", CrossSectionCriteria: {CrossSectionCriteria?.ToString() ?? "null"}";
        }

        public override HashSet<Toy> GetOutputs()
        {
            // A new empty set is built on each call, so a caller that changes the returned set
            // never affects this check or another caller.
            return new();
        }

        public override bool IsCrossSectionCriteriaValidForEvaluationMethod(GDTEvaluationMethods method)
        {
            return true;
        }

        public override bool DataTransformAffectsResults => false;

        #endregion

    }
}
