/*
 * Produces labels for a composite GDT check. It asks an upper-tier and a lower-tier label factory,
 * both built from the same evaluation and check, for the same label and joins their answers. Each
 * public label method delegates to both tiers and merges the two strings through
 * GetCompositeString.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Tolerance.Label;
using GARSALIA.GDT;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories
{
    public class GdtCompositeCheckLabelFactory : INonDimensionGdtLabelFactory
    {
        /// <summary>
        /// Both tiers are built once in the constructor but read the evaluation through deferred
        /// lambdas, so the labels follow the results at call time.
        /// </summary>
        private NonDimensionGdtCheckWithLabelFactory UpperTier { get; }
        private NonDimensionGdtCheckWithLabelFactory LowerTier { get; }

        public GdtCompositeCheckLabelFactory(GDTEvalAttempt eval, GDTCheckCompositeToy checkComposite,
            IConvertDoubleToDisplayString doubleDisplayFactory)
        {
            UpperTier =
                NonDimensionGdtCheckWithLabelFactory.CreateUpperTier(eval, checkComposite, doubleDisplayFactory);
            LowerTier =
                NonDimensionGdtCheckWithLabelFactory.CreateLowerTier(eval, checkComposite, doubleDisplayFactory);
        }

        public string CreateToleranceLabel() =>
            GetCompositeString(UpperTier.CreateToleranceLabel(), LowerTier.CreateToleranceLabel());

        public string CreateAmountOutLabel() =>
            GetCompositeString(UpperTier.CreateAmountOutLabel(), LowerTier.CreateAmountOutLabel());

        public string CreateMeasuredDeviationLabel() => GetCompositeString(UpperTier.CreateMeasuredDeviationLabel(),
            LowerTier.CreateMeasuredDeviationLabel());

        public string CreateNominalLabel() =>
            GetCompositeString(UpperTier.CreateNominalLabel(), LowerTier.CreateNominalLabel());

        /// <summary>
        /// Both tiers are always queried so the tooltip can show both bonuses; the result is true
        /// when either tier has a bonus.
        /// </summary>
        public bool HasBonusTolerance(out string bonusToleranceTooltip)
        {
            var upperPresent = UpperTier.HasBonusTolerance(out var upperTip);
            var lowerPresent = LowerTier.HasBonusTolerance(out var lowerTip);
            bonusToleranceTooltip = GetCompositeString(upperTip, lowerTip);
            return upperPresent || lowerPresent;
        }

        /// <summary>
        /// Null or whitespace counts as absent. Upper alone gives the localized upper format and
        /// lower alone the localized lower format. Both give upper, then a newline, then lower;
        /// neither gives null.
        /// </summary>
        private string GetCompositeString(string upperString, string lowerString)
        {
            var upperExists = !string.IsNullOrWhiteSpace(upperString);
            var lowerExists = !string.IsNullOrWhiteSpace(lowerString);
            string compositeString = null;
            if (upperExists)
            {
                compositeString = string.Format(PropertyStrings._0___Upper_, upperString);
                if (lowerExists)
                {
                    compositeString += System.Environment.NewLine;
                    compositeString += string.Format(PropertyStrings._0___Lower_, lowerString);
                }

                return compositeString;
            }

            // Reached only when the upper string is absent.
            if (lowerExists)
            {
                compositeString = string.Format(PropertyStrings._0___Lower_, lowerString);
            }

            return compositeString;
        }
    }
}
