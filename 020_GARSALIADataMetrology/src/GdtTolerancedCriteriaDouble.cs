/*
 * Evaluates a GD&T criterion by keeping the CriteriaGDT alongside an inner
 * TolerancedCriteriaDouble built from it. Criteria, result and evaluation go through the inner
 * object, while GetTolerance reads straight from the CriteriaGDT. Only the inner object is
 * serialized, and on load the CriteriaGDT is recovered from its Criteria. The nested adapter
 * presents a GD&T dimension check's tolerance as a read-only deviation.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Tolerance;
using GARSALIA.GDT;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GARSALIA.Data.Metrology
{
    [Blur(nameof(GdtTolerancedCriteriaDouble))]
    public class GdtTolerancedCriteriaDouble : ITolerancedCriteriaDouble
    {
        protected readonly CriteriaGDT _criteriaGdt;
        private readonly ITolerancedCriteriaDouble _tolerancedCriteriaDouble;

        public GdtTolerancedCriteriaDouble(CriteriaGDT criteriaGDT)
        {
            _criteriaGdt = criteriaGDT;
            _tolerancedCriteriaDouble = new TolerancedCriteriaDouble(criteriaGDT);
        }

        /// <summary>
        /// A fresh inner object is built from the source's CriteriaGDT, so the source's last
        /// ToleranceResult is not carried over.
        /// </summary>
        public GdtTolerancedCriteriaDouble(GdtTolerancedCriteriaDouble gdtTolerancedCriteriaDouble)
            : this(gdtTolerancedCriteriaDouble._criteriaGdt)
        {
        }

        /// <summary>
        /// Virtual so that subclasses can append their own data after the inner object; the read
        /// order in the protected constructors must match.
        /// </summary>
        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(_tolerancedCriteriaDouble);
        }

        protected GdtTolerancedCriteriaDouble(BlurSerializer s)
        {
            _tolerancedCriteriaDouble = (ITolerancedCriteriaDouble)s.ReadObject();
            // Null when nothing was stored or when the stored criteria is not a CriteriaGDT.
            _criteriaGdt = _tolerancedCriteriaDouble?.Criteria as CriteriaGDT;
        }

        public ISetHighTolerance GetTolerance()
        {
            return _criteriaGdt.GetTolerance();
        }

        public ICriteriaDouble Criteria => _tolerancedCriteriaDouble.Criteria;

        public ToleranceDeviationResult ToleranceResult => _tolerancedCriteriaDouble.ToleranceResult;

        public bool EvaluateTolerance()
        {
            return _tolerancedCriteriaDouble.EvaluateTolerance();
        }

        protected bool Equals(GdtTolerancedCriteriaDouble other)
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((GdtTolerancedCriteriaDouble)obj);
        }

        public override int GetHashCode()
        {
            // Returns 0 when the inner object is missing, which can happen after loading an empty
            // entry.
            return _tolerancedCriteriaDouble?.GetHashCode() ?? 0;
        }

        public CriteriaId Id => _tolerancedCriteriaDouble.Id;

        /// <summary>
        /// Every getter rebuilds a deviation from the check's current tolerance, so its values
        /// follow the latest state, and every setter throws NotSupportedException.
        /// </summary>
        public class GDTCheckDimensionToleranceAdapter : ISetToleranceDeviation, INotifyPropertyChanged
        {
            private readonly GDTCheckDimensionToy _checkDimensionToy;

            public GDTCheckDimensionToleranceAdapter(GDTCheckDimensionToy checkDimensionToy)
            {
                _checkDimensionToy = checkDimensionToy;
            }

            public static IToleranceDeviation CreateToleranceDeviation(GDTCheckDimensionToy dimensionCheck)
            {
                // Both supported tolerance forms give a deviation with both bounds enabled, taking
                // the first value from Minus or Low and the second from Plus or High. Any other
                // form throws ArgumentOutOfRangeException.
                switch (dimensionCheck.Tolerance)
                {
                    case GDTDimensionTolPlusMinusNoNominal nominalTPM:
                        return new ToleranceDeviation(nominalTPM.Minus, nominalTPM.Plus, true, true);
                    case GDTDimensionTolLimit limitTol:
                        return new ToleranceDeviation(limitTol.Low, limitTol.High, true, true);
                    default:
                        throw new ArgumentOutOfRangeException(nameof(GDTCheckDimensionToy.Tolerance));
                }
            }

            public double Upper
            {
                get => CreateToleranceDeviation(_checkDimensionToy).Upper;
                set => throw new NotSupportedException();
            }

            public bool UseUpper
            {
                get => CreateToleranceDeviation(_checkDimensionToy).UseUpper;
                set => throw new NotSupportedException();
            }

            public double Lower
            {
                get => CreateToleranceDeviation(_checkDimensionToy).Lower;
                set => throw new NotSupportedException();
            }

            public bool UseLower
            {
                get => CreateToleranceDeviation(_checkDimensionToy).UseLower;
                set => throw new NotSupportedException();
            }

            public event PropertyChangedEventHandler PropertyChanged;

            [NotifyPropertyChangedInvocator]
            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
