/*
 * Extends the multi-criteria GDT labels with amount-out and bonus-tolerance answers. These exist
 * only on non-dimension label factories, so each per-criterion factory is cast to that interface
 * before use.
 */
using System.Linq;
using GARSALIA.Core;
using UI.Interfaces;
using UI.Interfaces.Tolerance.Label;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories
{
    public class MultiGdtToleranceLabelFactory : MultiGdtLabelFactory
    {
        public MultiGdtToleranceLabelFactory(
            GdtCriteriaDisplayMultiFactory multi, IConvertDoubleToDisplayString doubleToDisplay) : base(
            multi, doubleToDisplay)
        {
        }

        protected INonDimensionGdtLabelFactory CreateCheckLabelFactory(
            IGdtCriteriaDisplaySingleFactory singleFactory)
            => (INonDimensionGdtLabelFactory)GdtToleranceStringsFactoryBuilder.Create(singleFactory.CriteriaGDT, _doubleToDisplay);

        /// <summary>
        /// Returns true only when every criterion reports a bonus and all tooltips match exactly.
        /// The first tooltip is the reference, and any mismatch or missing bonus gives false with
        /// an empty tooltip. With no criteria the loop does not run, and the result is true with an
        /// empty tooltip.
        /// </summary>
        public bool HasBonusTolerance(out string bonusToleranceTooltip)
        {
            var nonDimensionGdtFactories = CreateGdtToleranceLabelFactories();

            bonusToleranceTooltip = string.Empty;
            for (var i = 0; i < nonDimensionGdtFactories.Count; i++)
            {
                var currentHasBonus = nonDimensionGdtFactories[i].HasBonusTolerance(out var toleranceTooltip);

                if (i == 0)
                {
                    bonusToleranceTooltip = toleranceTooltip;
                }
                else if (toleranceTooltip != bonusToleranceTooltip)
                {
                    bonusToleranceTooltip = string.Empty;
                    return false;
                }

                if (!currentHasBonus)
                {
                    bonusToleranceTooltip = string.Empty;
                    return false;
                }
            }

            return true;
        }

        private System.Collections.Generic.List<INonDimensionGdtLabelFactory>
            CreateGdtToleranceLabelFactories()
        {
            // The cast throws if any criterion's label factory is not a non-dimension factory.
            return _multi.GdtCriteriaFactories
                         .Select(CreateLabelFactory)
                         .Cast<INonDimensionGdtLabelFactory>().ToList();
        }

        /// <summary>
        /// Requires at least one criterion. When any amount-out label differs from the first, the
        /// label becomes empty and stays empty, instead of the watermark used for the other labels.
        /// </summary>
        public string CreateAmountOutLabel()
        {
            var labels = CreateGdtToleranceLabelFactories();
            var label = labels[0].CreateAmountOutLabel();
            foreach (var otherLabel in labels.Skip(1))
            {
                if (label != otherLabel.CreateAmountOutLabel())
                {
                    label = string.Empty;
                }
            }

            return label;
        }
    }
}
