/*
 * Extends the base criteria display factory for a single GD&T criterion, reading all values from
 * the CriteriaGDT that the toleranced criteria provider currently holds. Delta and amount-out
 * fields are rebuilt to come from the GD&T results, and pass state and messages get their own
 * fields. Label factory creation is dispatched by the check type. A static comparer lets callers
 * group factories whose checks share a runtime type.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using System.Collections.Generic;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Tolerance.Label;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories
{
    public class GdtCriteriaDisplayFactory : CriteriaDisplayFactory, IGdtCriteriaDisplaySingleFactory
    {
        public GdtCriteriaDisplayFactory(CriteriaDisplayFactory factory)
            : base(factory) { }

        public IGdtLabelFactory CreateGdtLabelFactory()
        {
            return GdtToleranceStringsFactoryBuilder.Create(CriteriaGDT, DoubleDisplayFactory);
        }

        public override IDoubleDisplayValue CreateDeltaDisplayProperty()
        {
            var property = CreateDisplayProperty(() => PropertyStrings.Delta,
                isReadOnly: true);
            property.DataSource = GetDeltaDisplayValue;

            // The data source is evaluated on each read, so the shown delta follows the current
            // criteria.
            double? GetDeltaDisplayValue() => 
                CriteriaGDT.Delta;
            
            property.VisibilityCheck = DeltaIsVisible;
            return property;
        }
        private bool DeltaIsVisible()
        {
            // Hidden when there is no delta or when the results are composite. A check with a
            // delta of 0.02 and plain results shows it, while composite results hide it even with
            // a delta.
            return CriteriaGDT.Delta.HasValue && !CriteriaGDT.Results.IsComposite(out CompositeValues _);
        }

        public override IDoubleDisplayValue CreateAmountOutDisplayProperty()
        {
            var property = DoubleDisplayFactory.CreateDisplayProperty(() => PropertyStrings.Amount_Out,
                true);
            property.DataSource = GetAmountOutDisplayValue;

            double? GetAmountOutDisplayValue()
            {
                // Yields null, shown as an empty value, when the results report no amount out.
                if (CriteriaGDT.Results.HasAmountOut(out var amountOut))
                    return amountOut;

                return null;
            }
            return property;
        }

        /// <summary>
        /// Cast again on each access from the provider's current criteria; it throws
        /// InvalidCastException if that criteria is not a CriteriaGDT.
        /// </summary>
        public CriteriaGDT CriteriaGDT => (CriteriaGDT)TolerancedCriteriaProvider.Value.Criteria;
        public GDTCheckToy CheckToy => CriteriaGDT.Check;
        
        public IGDTViewModel CreateGDTViewModel(IFacade facade)
        {
            // The view model takes a map from check to bucket. Here it holds this factory's one
            // check, while the multi-factory builds the same map with one entry per criterion.
            var checkDic = new Dictionary<GDTCheckToy, IGDTBucket> { { CheckToy, CheckToy.GetFirstGDTBucketHolder() } };
            return new GDTViewModel(facade, checkDic);
        }

        public IBoolValue CreateDidPassDisplayProperty()
        {
            return new BoolValue(null, DisplayPropertyTooltip.None) {DataSource = () => CriteriaGDT.DidPass};
        }

        public ITextValue CreateErrorMessageDisplayProperty()
        {
            return new TextValue(() => _facade, () => PropertyStrings.Error_Message,
                DisplayPropertyTooltip.None) {DataSource = () => CriteriaGDT.Results is GDTEvalUnknown unknown ? unknown.ErrorMessages : string.Empty};
        }

        public ITextValue CreateWarningMessagesDisplayProperty()
        {
            return new TextValue(() => _facade, () => PropertyStrings.Warning_Message, DisplayPropertyTooltip.None)
                    {DataSource = () => CriteriaGDT.WarningMessages};
        }

        public static IEqualityComparer<IGdtCriteriaDisplaySingleFactory> GdtCriteriaCheckToyTypeComparer { get; } =
            new GdtCriteriaCheckToyTypeEqualityComparer();
        
        private sealed class GdtCriteriaCheckToyTypeEqualityComparer : IEqualityComparer<IGdtCriteriaDisplaySingleFactory>
        {
            public bool Equals(IGdtCriteriaDisplaySingleFactory x, IGdtCriteriaDisplaySingleFactory y)
            {
                // Two factories match when their checks have the same runtime type, whatever the
                // check values; because of the ?. operator, two null factories also compare equal.
                return x?.CriteriaGDT.Check.GetType() == y?.CriteriaGDT.Check.GetType();
            }

            public int GetHashCode(IGdtCriteriaDisplaySingleFactory obj)
            {
                // Hashes the same type that Equals compares, so factories that compare equal land
                // in the same hash bucket.
                return obj.CriteriaGDT.Check.GetType().GetHashCode();
            }
        }
    }
}
