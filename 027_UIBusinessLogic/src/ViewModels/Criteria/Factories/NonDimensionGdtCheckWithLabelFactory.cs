/*
 * Builds labels for one non-dimension GDT check by reading values through four deferred lambdas,
 * so the labels reflect the evaluation as it is when asked. Three factory methods wire the lambdas
 * for a plain check, the upper tier or the lower tier of a composite check. The three result
 * lambdas return null when the evaluation is missing or lacks that value. The tolerance label
 * prefers the evaluated allowed tolerance over the check's own upper limit, and the bonus is the
 * difference between the two.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Tolerance.Label;
using GARSALIA.GDT;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories
{
    public class NonDimensionGdtCheckWithLabelFactory : INonDimensionGdtLabelFactory
    {
        /// <summary>
        /// Each result source may yield null when the evaluation has nothing to offer; only the
        /// check tolerance always has a value.
        /// </summary>
        private readonly Func<double?> _allowedTolerance;
        private readonly Func<double> _checkTolerance;
        private readonly Func<double?> _amountOut;
        private readonly Func<double?> _measuredDeviation;
        private readonly IConvertDoubleToDisplayString _doubleDisplayFactory;

        private NonDimensionGdtCheckWithLabelFactory(Func<double?> allowedTolerance, Func<double> checkTolerance,
            Func<double?> amountOut, Func<double?> measuredDeviation, IConvertDoubleToDisplayString doubleDisplayFactory)
        {
            _allowedTolerance = allowedTolerance;
            _checkTolerance = checkTolerance;
            _amountOut = amountOut;
            _measuredDeviation = measuredDeviation;
            _doubleDisplayFactory = doubleDisplayFactory;
        }

        /// <summary>
        /// For a non-composite check, the values come from the evaluation's plain results and the
        /// tolerance from the check's single tolerance.
        /// </summary>
        public static NonDimensionGdtCheckWithLabelFactory CreateNonComposite(GDTEvalAttempt results,
            GDTCheckBasicTolToy checkToy, IConvertDoubleToDisplayString doubleDisplayFactory)
        {
            return new NonDimensionGdtCheckWithLabelFactory(
                allowedTolerance: () =>
                {
                    // The property pattern matches only a non-null evaluation, so a null
                    // evaluation gives null here.
                    if (results is not { } result || !result.HasAllowedTolerance(out var allowed))
                    {
                        return null;
                    }

                    return allowed;
                },
                checkTolerance: () => checkToy.Tolerance.Upper,
                amountOut: () =>
                {
                    if (results is not { } result || !result.HasAmountOut(out var amountOut))
                    {
                        return null;
                    }

                    return amountOut;
                },
                measuredDeviation: () =>
                {
                    if (results is not { } result || !result.HasMeasuredDeviation(out var measuredDeviation))
                    {
                        return null;
                    }

                    return measuredDeviation;
                },
                doubleDisplayFactory
            );
        }

        /// <summary>
        /// For the lower tier of a composite check, values come from the composite result's lower
        /// fields and the tolerance from the lower tier's upper limit. Amount out needs both a
        /// composite amount-out result and a lower value.
        /// </summary>
        public static NonDimensionGdtCheckWithLabelFactory CreateLowerTier(GDTEvalAttempt results,
            GDTCheckCompositeToy check, IConvertDoubleToDisplayString doubleDisplayFactory)
        {
            return new NonDimensionGdtCheckWithLabelFactory(
                allowedTolerance: () =>
                {
                    if (results is not { } result || !result.IsComposite(out var compositeResult))
                    {
                        return null;
                    }

                    return compositeResult.AllowedToleranceLower;
                },
                checkTolerance: () => check.ToleranceLowerTier.Upper,
                amountOut: () =>
                {
                    if (results is not { } result ||
                        !result.HasAmountOutComposite(out var compositeAmountOut) ||
                        !compositeAmountOut.HasAmountOutLower(out var amountOutLower))
                    {
                        return null;
                    }

                    return amountOutLower;
                },
                measuredDeviation: () =>
                {
                    if (results is not { } result || !result.IsComposite(out var compositeResult))
                    {
                        return null;
                    }

                    return compositeResult.MeasuredDeviationLower;
                },
                doubleDisplayFactory
            );
        }

        /// <summary>
        /// The upper tier has the same shape as the lower tier but uses the upper composite fields
        /// and the check's main tolerance.
        /// </summary>
        public static NonDimensionGdtCheckWithLabelFactory CreateUpperTier(GDTEvalAttempt results,
            GDTCheckCompositeToy check, IConvertDoubleToDisplayString doubleDisplayFactory)
        {
            return new NonDimensionGdtCheckWithLabelFactory(
                allowedTolerance: () =>
                {
                    if (results is not { } result || !result.IsComposite(out var compositeResult))
                    {
                        return null;
                    }

                    return compositeResult.AllowedToleranceUpper;
                },
                checkTolerance: () => check.Tolerance.Upper,
                amountOut: () =>
                {
                    if (results is not { } result ||
                        !result.HasAmountOutComposite(out var compositeAmountOut) ||
                        !compositeAmountOut.HasAmountOutUpper(out var amountOutUpper))
                    {
                        return null;
                    }

                    return amountOutUpper;
                },
                measuredDeviation: () =>
                {
                    if (results is not { } result || !result.IsComposite(out var compositeResult))
                    {
                        return null;
                    }

                    return compositeResult.MeasuredDeviationUpper;
                },
                doubleDisplayFactory
            );
        }

        public bool HasBonusTolerance(out string bonusToleranceTooltip)
        {
            // Null is the tooltip on every false return, which GdtCompositeCheckLabelFactory
            // treats as absent.
            bonusToleranceTooltip = null;
            // There is no bonus when the evaluation gives no allowed tolerance, or one that is
            // zero within tolerance.
            if (_allowedTolerance() is not { } allowedTolerance || allowedTolerance.IsZeroWithinTolerance())
            {
                return false;
            }

            // For example, allowed 0.15 and check tolerance 0.10 give a bonus of 0.05, shown
            // through the localized bonus format. A difference that is zero within tolerance means
            // no bonus.
            var bonus = allowedTolerance - _checkTolerance();
            if (bonus.IsZeroWithinTolerance())
            {
                return false;
            }

            bonusToleranceTooltip = string.Format(PropertyStrings.Bonus_Tolerance___0_,
                _doubleDisplayFactory.ConvertValueToDisplay(bonus));

            return true;
        }

        /// <summary>
        /// The out value is double.MinValue whenever the result is false, so callers must use it
        /// only after a true return.
        /// </summary>
        private bool UsingAllowedTolerance(out double allowedTolerance)
        {
            var allowedToleranceValue = _allowedTolerance();
            allowedTolerance = double.MinValue;
            if (allowedToleranceValue is not { } allowedToleranceValueReal)
            {
                return false;
            }

            allowedTolerance = allowedToleranceValueReal;
            return true;
        }

        public string CreateToleranceLabel()
        {
            if (UsingAllowedTolerance(out var allowedTolerance))
            {
                return _doubleDisplayFactory.ConvertValueToDisplay(allowedTolerance);
            }

            // Falls back to the check's own tolerance when the evaluation gives no allowed
            // tolerance.
            return _doubleDisplayFactory.ConvertValueToDisplay(_checkTolerance());
        }

        public string CreateAmountOutLabel()
        {
            // A null amount out is passed on to the converter, which decides how it renders.
            return _doubleDisplayFactory.ConvertValueToDisplay(_amountOut());
        }

        public string CreateNominalLabel()
        {
            // Nominal is always shown as zero for these checks.
            return _doubleDisplayFactory.ConvertValueToDisplay(0);
        }

        public string CreateMeasuredDeviationLabel()
        {
            return _doubleDisplayFactory.ConvertValueToDisplay(_measuredDeviation());
        }
    }
}
