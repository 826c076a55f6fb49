/*
 * Extends the GD&T evaluation with the evaluations of each feature in a pattern. Serialization
 * writes the base inner object first and then the list, and the stream constructor reads them back
 * in that order.
 */
using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur("PatternGdtTolerancedCriteriaDouble")]
    public class PatternGdtTolerancedCriteriaDouble : GdtTolerancedCriteriaDouble
    {
        public List<ITolerancedCriteriaDouble> FeatureEvaluations { get; }

        public PatternGdtTolerancedCriteriaDouble(
            CriteriaGDT criteriaGDT,
            List<ITolerancedCriteriaDouble> featureEvaluations)
            : base(criteriaGDT)
        {
            FeatureEvaluations = featureEvaluations;
        }

        /// <summary>
        /// The copy shares the same list instance with the source, so adding to one shows in the
        /// other.
        /// </summary>
        public PatternGdtTolerancedCriteriaDouble(PatternGdtTolerancedCriteriaDouble g)
            : this(g._criteriaGdt, g.FeatureEvaluations)
        {
        }

        protected PatternGdtTolerancedCriteriaDouble(BlurSerializer s)
            : base(s)
        {
            FeatureEvaluations = s.ReadObjectList<ITolerancedCriteriaDouble>();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(FeatureEvaluations);
        }
    }
}
