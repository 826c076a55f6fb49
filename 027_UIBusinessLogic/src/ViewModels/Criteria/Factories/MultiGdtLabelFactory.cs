/*
 * Produces GDT labels for several criteria shown together. For each label kind it builds a fresh
 * single-criterion label factory per GDT criteria factory and collects their labels. It returns
 * the shared label when they all agree, or the multiple-values watermark when they differ.
 */
using System.Linq;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Tolerance.Label;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories
{
    public class MultiGdtLabelFactory : IGdtLabelFactory
    {
        #region Fields

        /// <summary>
        /// Supplies the GDT criteria factories to compare; the derived tolerance label factory also
        /// reads it.
        /// </summary>
        protected readonly GdtCriteriaDisplayMultiFactory _multi;
        protected readonly IConvertDoubleToDisplayString _doubleToDisplay;

        #endregion Fields

        #region Constructor

        public MultiGdtLabelFactory(GdtCriteriaDisplayMultiFactory multi, IConvertDoubleToDisplayString doubleToDisplay)
        {
            _multi = multi;
            _doubleToDisplay = doubleToDisplay;
        }

        /// <summary>
        /// Label factories are rebuilt on every label request, so labels follow the current state
        /// of each criterion.
        /// </summary>
        protected IGdtLabelFactory CreateLabelFactory(IGdtCriteriaDisplaySingleFactory singleFactory)
            => GdtToleranceStringsFactoryBuilder.Create(singleFactory.CriteriaGDT, _doubleToDisplay);

        #endregion Constructor

        #region IGdtLabelFactory Members

        public string CreateToleranceLabel()
        {
            var labels = _multi.GdtCriteriaFactories
                               .Select(f => CreateLabelFactory(f).CreateToleranceLabel()).ToList();
            // At least one GDT criteria factory is required; with none, indexing the empty list
            // throws.
            var firstLabel = labels[0];
            // For example, labels 0.1, 0.1 and 0.2 differ, so the watermark is returned. With one
            // factory, Skip(1) leaves nothing and that factory's label is returned. Strings are
            // compared by value, and two nulls count as equal.
            var firstLabelIsForEveryone = labels
                                         .Skip(1)
                                         .All(label => label == firstLabel);

            if (firstLabelIsForEveryone)
            {
                return firstLabel;
            }

            return DisplayProperty.MultipleWatermark;
        }

        /// <summary>
        /// Uses the same agreement rule as CreateToleranceLabel, applied to measured deviation
        /// labels.
        /// </summary>
        public string CreateMeasuredDeviationLabel()
        {
            var labels = _multi.GdtCriteriaFactories
                               .Select(f => CreateLabelFactory(f).CreateMeasuredDeviationLabel()).ToList();
            var firstLabel = labels[0];
            var firstLabelIsForEveryone = labels
                                         .Skip(1)
                                         .All(label => label == firstLabel);

            if (firstLabelIsForEveryone)
            {
                return firstLabel;
            }

            return DisplayProperty.MultipleWatermark;
        }

        public string CreateNominalLabel()
        {
            var labels = _multi.GdtCriteriaFactories
                               .Select(f => CreateLabelFactory(f).CreateNominalLabel()).ToList();
            var firstLabel = labels[0];
            var firstLabelIsForEveryone = labels
                                         .Skip(1)
                                         .All(label => label == firstLabel);

            if (firstLabelIsForEveryone)
            {
                return firstLabel;
            }

            return DisplayProperty.MultipleWatermark;
        }

        #endregion IGdtLabelFactory Members
    }
}
