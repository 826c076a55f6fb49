/*
 * Pairs one criteria with a tolerance and the result of its last evaluation. The tolerance is
 * empty until SetTolerance or loading supplies one. EvaluateTolerance then compares the criteria's
 * Delta against it and stores the outcome in ToleranceResult. Only the criteria and the tolerance
 * are serialized.
 */
using GARSALIA.Core;
using System.Diagnostics;

namespace GARSALIA.Data.Metrology
{
    [Blur("TolerancedCriteriaDouble")]
    [DebuggerDisplay("{Id}")]
    public class TolerancedCriteriaDouble : ITolerancedCriteriaDouble, ISetTolerance
    {
        protected readonly ICriteriaDouble _criteriaDouble;
        private ISetHighTolerance _tolerance;

        protected TolerancedCriteriaDouble(BlurSerializer s)
        {
            _criteriaDouble = (ICriteriaDouble)s.ReadObject();
            _tolerance = (ISetHighTolerance)s.ReadObject();
        }

        public TolerancedCriteriaDouble(ICriteriaDouble criteriaDouble)
        {
            _criteriaDouble = criteriaDouble.MakeCopy();
        }

        public TolerancedCriteriaDouble(TolerancedCriteriaDouble source)
        {
            _criteriaDouble = source._criteriaDouble?.MakeCopy();
            // The tolerance is shared with the source, while the criteria and the result go
            // through MakeCopy.
            _tolerance = source._tolerance;
            ToleranceResult = source.ToleranceResult?.MakeCopy();
        }

        /// <summary>
        /// ToleranceResult is not written, so a loaded instance has no result until
        /// EvaluateTolerance runs.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(_criteriaDouble);
            s.Write(_tolerance);
        }

        public ICriteriaDouble Criteria => _criteriaDouble;

        public ISetHighTolerance GetTolerance()
        {
            return _tolerance;
        }

        public ToleranceDeviationResult ToleranceResult { get; private set; }

        /// <summary>
        /// The first call adopts the given instance; later calls copy its values into the held one
        /// through Set, so anyone holding the existing tolerance sees the change.
        /// </summary>
        public void SetTolerance(ISetHighTolerance tolerance)
        {
            if (_tolerance == null)
            {
                _tolerance = tolerance;
                return;
            }

            _tolerance.Set(tolerance);
        }

        public bool EvaluateTolerance()
        {
            // Delta is used rather than Actual, so the criteria's delta must be computed first.
            double? measurement = Criteria?.Delta;
            ISetHighTolerance tolerance = GetTolerance();

            // A missing delta, a missing tolerance or an inactive tolerance clears any earlier
            // result and returns false.
            if (measurement == null || tolerance == null || !tolerance.IsActive())
            {
                ToleranceResult = null;
                return false;
            }

            ToleranceResult = tolerance.EvaluateTolerance(measurement.Value);
            return true;
        }

        public override bool Equals(object obj)
        {
            var tolerancedCriteriaDouble = obj as TolerancedCriteriaDouble;
            if (tolerancedCriteriaDouble == null)
                return false;

            // Equal only when criteria, tolerance, result and tag all match; two null tolerances
            // or two null results count as matching.
            if (Criteria.Equals(tolerancedCriteriaDouble.Criteria))
            {
                if (_tolerance?.Equals(tolerancedCriteriaDouble._tolerance) ?? tolerancedCriteriaDouble._tolerance == null)
                {
                    if (ToleranceResult?.Equals(tolerancedCriteriaDouble.ToleranceResult) ?? tolerancedCriteriaDouble.ToleranceResult == null)
                    {
                        return Criteria.Id.Tag == tolerancedCriteriaDouble.Criteria.Id.Tag;
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public CriteriaId Id => Criteria.Id;
    }
}
