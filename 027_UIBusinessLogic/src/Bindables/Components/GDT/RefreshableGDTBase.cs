/*
 * Provides the base for GD&T editor sections that work on a filtered view of a shared list of
 * checks. Each access to CheckToys rebuilds that view from the supplier, keeping only checks of
 * the section's type that pass the subclass filter. A section counts as visible only when every
 * supplied check passes. Refresh is skipped while the section stays hidden. Static and protected
 * helpers merge per-check values and tolerance displays for multi-check editing.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory;
using UI.BusinessLogic.Factory.DoubleDisplay.Tolerance;
using UI.BusinessLogic.Factory.Tolerance;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Components.GDT
{
    public abstract class RefreshableGDTBase<TGDTCheck> : RefreshParentViewModel where TGDTCheck : GDTCheckToy
    {
        /// <summary>
        /// Called on every access rather than cached, so sections always see the owner's current
        /// list of checks.
        /// </summary>
        protected readonly Func<IList<GDTCheckToy>> _getChecks;
        private bool _previousIsVisible;

        public RefreshableGDTBase(IFacade facade, Func<IList<GDTCheckToy>> getChecks) : base(facade)
        {
            _getChecks = getChecks;
        }

        public List<GDTCheckToy> CheckToysBase => new(_getChecks());

        public GarsaliaThreadSafeList<TGDTCheck> CheckToys
        {
            get
            {
                GarsaliaThreadSafeList<TGDTCheck> result = new();
                // A new list is returned each time; adding to or removing from it does not change
                // the owner's checks.
                result.AddRange(_getChecks().OfType<TGDTCheck>().Where(check => FilterCheckToysOfType(check)));
                return result;
            }
        }

        protected virtual Predicate<TGDTCheck> FilterCheckToysOfType => check => true;

        /// <summary>
        /// True only when no supplied check was filtered out; an empty supplier gives 0 == 0, so
        /// the section reads as visible.
        /// </summary>
        public bool IsVisible => _getChecks().Count == CheckToys.Count;

        #region Helper Methods

        protected double? GetDataSourceAndCheckDiffValues(IEnumerable<double?> values, LengthValue lengthValue)
        {
            List<double?> valueList = values.ToList();
            // A single value or none returns as is, leaving the RepresentsDifferentValues flag
            // untouched.
            double? firstValue = valueList.Define(v => v);
            if (valueList.Count <= 1)
                return firstValue;

            // The flag is cleared before comparing, so it reflects only the current values.
            // Example: {null, null} keeps it false and returns null.
            lengthValue.RepresentsDifferentValues = false;
            if (firstValue == null)
            {
                if (valueList.All(v => v == null))
                    return null;

                // A null first value alongside non-null ones marks the field as mixed, while null
                // is still returned.
                lengthValue.RepresentsDifferentValues = true;
            }

            return firstValue;
        }

        protected static IToleranceDisplayFactory CreateTolDisplayFactory<TCheckWithTol>(IFacade facade,
            IEnumerable<TCheckWithTol> checks, Func<TCheckWithTol, IToyWithTolerance> createToleranceProvider) where TCheckWithTol : GDTCheckBasicTolToy, TGDTCheck
        {
            var checksList = checks.ToList();
            if (!checksList.Any())
            {
                return null;
            }

            // One length display factory is shared by every per-check tolerance factory.
            var lengthDisplayFactory = new LengthToleranceDisplayFactory(facade, MultiPanelExtensions.GetCriteriaPanel);
            var toleranceDisplayFactories =
                checksList.Select(c => new ToleranceDisplayFactory(facade, createToleranceProvider(c), lengthDisplayFactory)).
                    Cast<IToleranceDisplaySingleFactory>().ToList();
            // One check uses its own factory directly; two or more are merged by the multi-factory
            // builder. An empty set returns null earlier.
            IToleranceDisplayFactory result = toleranceDisplayFactories.Count == 1
                ? toleranceDisplayFactories[0]
                : ToleranceDisplayMultiFactoryBuilder.Create(facade, toleranceDisplayFactories);
            return result;
        }

        
        #endregion Helper Methods

        public override void ProcessorRefresh()
        {
            RaisePropertyChanged(nameof(IsVisible));    //After a sub type is refreshed, the list of checks being shown
                                                        //may change and thus require a refresh.
            if (!IsVisible && _previousIsVisible == IsVisible)           //Do not refresh, we're not visible.
                return;

            _previousIsVisible = IsVisible;             //Update during a refresh
            base.ProcessorRefresh();
        }
    }

    public class NonDimensionRefreshableGDTBase : RefreshableGDTBase<GDTCheckToy>
    {
        public NonDimensionRefreshableGDTBase(IFacade facade, Func<IList<GDTCheckToy>> getChecks) :
            base(facade, getChecks)
        {
        }

        /// <summary>
        /// Any dimension check in the set makes these sections invisible, because IsVisible
        /// compares counts before and after this filter.
        /// </summary>
        protected override Predicate<GDTCheckToy> FilterCheckToysOfType =>
            check => check is not GDTCheckDimensionToy;
    }
}
