/*
 * Wraps a TolerancedCriteriaDouble for user-defined angle or length criteria and forwards every
 * member to it. Create checks the criteria kind, builds the default tolerance for its tag,
 * attaches it to a new inner TolerancedCriteriaDouble and wraps that. Serialization writes and
 * reads only the inner object, and equality and hashing defer to it as well.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Tolerance;

namespace GARSALIA.Data.Metrology
{
    [Blur("CustomTolerancedCriteriaDouble")]
    public class CustomTolerancedCriteriaDouble : ITolerancedCriteriaDouble
    {
        private readonly ITolerancedCriteriaDouble _tolerancedCriteriaDouble;

        private CustomTolerancedCriteriaDouble(ITolerancedCriteriaDouble tolerancedCriteriaDouble)
        {
            _tolerancedCriteriaDouble = tolerancedCriteriaDouble;
        }

        /// <summary>
        /// The copy shares the source's inner object rather than building a new one, so evaluating
        /// either instance updates the result seen by both.
        /// </summary>
        public CustomTolerancedCriteriaDouble(CustomTolerancedCriteriaDouble t)
            : this(t._tolerancedCriteriaDouble)
        {
        }

        public static CustomTolerancedCriteriaDouble Create(ICriteriaDouble criteria, IDefaultTolerances defaultTolerances)
        {
            VerifyCustomCriteria(criteria);
            // The inner object starts with no tolerance, so the SetTolerance call below adopts
            // this default instance.
            ISetHighTolerance tolerance = criteria.Id.Tag.CreateDefaultTolerance(defaultTolerances);

            var tolerancedCriteriaDouble = new TolerancedCriteriaDouble(criteria);
            tolerancedCriteriaDouble.SetTolerance(tolerance);

            return new CustomTolerancedCriteriaDouble(tolerancedCriteriaDouble);
        }

        private static void VerifyCustomCriteria(ICriteriaDouble criteriaDouble)
        {
            Criteria type = criteriaDouble.Id.Tag;
            // Only CustomAngle and CustomLength are accepted; any other tag throws
            // InvalidOperationException with no message.
            if (type != GARSALIA.Data.Metrology.Criteria.CustomAngle && type != GARSALIA.Data.Metrology.Criteria.CustomLength)
            {
                throw new InvalidOperationException();
            }

            if (criteriaDouble.Id == null)
            {
                throw new InvalidOperationException();
            }
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(_tolerancedCriteriaDouble);
        }

        protected CustomTolerancedCriteriaDouble(BlurSerializer s)
        {
            _tolerancedCriteriaDouble = (ITolerancedCriteriaDouble)s.ReadObject();
        }

        public ICriteriaDouble Criteria => _tolerancedCriteriaDouble.Criteria;

        public ToleranceDeviationResult ToleranceResult => _tolerancedCriteriaDouble.ToleranceResult;

        public bool EvaluateTolerance()
        {
            return _tolerancedCriteriaDouble.EvaluateTolerance();
        }

        public ISetHighTolerance GetTolerance()
        {
            return _tolerancedCriteriaDouble.GetTolerance();
        }

        protected bool Equals(CustomTolerancedCriteriaDouble other)
        {
            return Equals(_tolerancedCriteriaDouble, other._tolerancedCriteriaDouble);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The runtime types must match exactly, so a subclass instance never equals a base
            // instance even when both hold the same inner object.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CustomTolerancedCriteriaDouble)obj);
        }

        public override int GetHashCode()
        {
            return _tolerancedCriteriaDouble.GetHashCode();
        }

        public CriteriaId Id => _tolerancedCriteriaDouble.Id;
    }
}
