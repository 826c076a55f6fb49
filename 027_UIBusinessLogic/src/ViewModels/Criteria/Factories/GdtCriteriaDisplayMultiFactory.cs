/*
 * Combines several single GD&T criteria display factories so one set of fields can stand for a
 * multi-selection. The constructor casts the inherited Factories list once into
 * GdtCriteriaFactories, and every combined value is computed from that list. The pass state and
 * error message are merged across criteria, the view model gets one check-to-bucket entry per
 * criterion, and the label factory is chosen by the first criterion's check type.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Tolerance.Label;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories
{
    public class GdtCriteriaDisplayMultiFactory : CriteriaDisplayMultiFactory, IGdtCriteriaDisplayMultiFactory
    {
        public GdtCriteriaDisplayMultiFactory(CriteriaDisplayMultiFactory multiFactory)
            : base(multiFactory) =>
            GdtCriteriaFactories = Factories.Cast<IGdtCriteriaDisplaySingleFactory>().ToList();

        public List<IGdtCriteriaDisplaySingleFactory> GdtCriteriaFactories { get; }

        public IBoolValue CreateDidPassDisplayProperty()
        {
            return new BoolValue(null, DisplayPropertyTooltip.None) { DataSource = GetPassState };
        }
        
        bool? GetPassState()
        {
            // Merges pass states. All unknown gives null; all known gives true only if every one
            // passed; with some unknown, any failure gives false, otherwise null. For example,
            // true, null, false gives false, while true, null gives null.
            var passStates = GdtCriteriaFactories.Select(factory => factory.CriteriaGDT.DidPass).ToList();
            var total = passStates.Count;
            var numNulls = passStates.Count(ps => !ps.HasValue);

            if (numNulls == total)
                return null;

            var numTrues = passStates.Count(ps => ps.GetValueOrDefault());
            if (numNulls == 0)
                return numTrues == total;

            var numFalses = total - numNulls - numTrues;
            if (numFalses > 0)
                return false;

            return null;
        }

        public ITextValue CreateErrorMessageDisplayProperty()
        {
            // Reuses the first factory's label and setup but swaps its data source for the merged
            // one; First throws InvalidOperationException when there are no factories.
            var first = (TextValue)GdtCriteriaFactories.First().CreateErrorMessageDisplayProperty();
            first.DataSource = GetMultiErrorMessage;
            return first;
        }

        string GetMultiErrorMessage()
        {
            // Each criterion contributes its error text only if its results are GDTEvalUnknown
            // with non-blank text, otherwise null. The text is then shown only when every selected
            // criterion carries the same message.
            var multipleMessages =
                GdtCriteriaFactories.Select(c => c.CriteriaGDT).Select(t =>
                        t.Results is GDTEvalUnknown unknown && !string.IsNullOrWhiteSpace(unknown.ErrorMessages)
                            ? unknown.ErrorMessages
                            : null)
                    .ToList();
            
            if (!multipleMessages.Any())
                return null;

            var first = multipleMessages.FirstOrDefault();
            if (multipleMessages.All(em => string.Equals(first, em)))
                return first.Translate();

            return null;
        }

        public IGDTViewModel CreateGDTViewModel(IFacade facade)
        {
            // ToDictionary throws ArgumentException if two criteria share the same check instance.
            var dic = GdtCriteriaFactories.ToDictionary(c => c.CriteriaGDT.Check,
                ct => ct.CriteriaGDT.Check.GetFirstGDTBucketHolder());
            return new GDTViewModel(facade, dic);
        }

        public ITextValue CreateWarningMessagesDisplayProperty()
        {
            return null;
        }

        public IGdtLabelFactory CreateGdtLabelFactory()
        {
            var factory = GdtCriteriaFactories[0].DoubleDisplayFactory;
            
            // Only the first criterion's check type decides the label factory for the whole
            // selection.
            if (GdtCriteriaFactories[0].CriteriaGDT.Check is GDTCheckDimensionToy)
                return new MultiGdtLabelFactory(this, factory);

            return new MultiGdtToleranceLabelFactory(this, factory);
        }
    }
}
