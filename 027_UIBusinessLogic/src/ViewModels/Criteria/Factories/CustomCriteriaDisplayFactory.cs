/*
 * Wraps another criteria display factory so a custom toleranced criterion can be edited by hand.
 * Nominal and actual become writable fields whose edits go to ModifyCriteriaCommand through the
 * facade, while most other members pass straight through to the wrapped factory. Every property
 * built through CreateForCustomCriteria gets the same two rules: it is enabled only while the toy
 * behind the tolerance is unlocked, and it is always visible. The nominal-overridden flag is
 * pinned to true and hidden. Callers can subscribe to nominal, actual or delta changes on the
 * current criteria to refresh values that derive from them.
 */
using System;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using GARSALIA.Core;
using System.Reactive.Linq;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories
{
    public class CustomCriteriaDisplayFactory : ICriteriaDisplaySingleFactory, ICanListenToChangesOnCriteria
    {
        private readonly IFacade _facade;
        private readonly ICriteriaDisplaySingleFactory _displayFactory;

        public CustomCriteriaDisplayFactory(IFacade facade, ICriteriaDisplaySingleFactory displayFactory)
        {
            _facade = facade;
            _displayFactory = displayFactory;
        }

        /// <summary>
        /// The cast goes through object so it compiles for any provider value type; at run time it
        /// throws InvalidCastException if the provider's current value is not a
        /// CustomTolerancedCriteriaDouble.
        /// </summary>
        public CustomTolerancedCriteriaDouble CustomTolerancedCriteriaDouble =>
            (CustomTolerancedCriteriaDouble)(object)_displayFactory.TolerancedCriteriaProvider.Value;

        public IDisposable CreateListenerForCriteriaChanges(Action onChangedAction)
        {
            // Value.Criteria is read once, when the listener is made, so the subscription stays on
            // that criteria object even if the provider later holds another one. Only the three
            // named property changes fire the action, and disposing the returned object ends the
            // subscription.
            return _displayFactory.TolerancedCriteriaProvider.Value.Criteria.ObservePropertyChanged()
                .Where(e => e.EventArgs.PropertyName == nameof(ICriteriaDouble.Nominal) ||
                            e.EventArgs.PropertyName == nameof(ICriteriaDouble.Actual) ||
                            e.EventArgs.PropertyName == nameof(ICriteriaDouble.Delta))
                .Subscribe(_ => { onChangedAction.Invoke(); });
        }

        private void AddLockedToyCheck(IHaveEnabledCheck displayProperty)
        {
            // The lambda re-reads NotLocked at each check, so locking or unlocking the toy takes
            // effect without rebuilding the property; it replaces any enabled check the wrapped
            // factory had set.
            displayProperty.EnabledCheck = () => NotLocked;
        }

        private bool NotLocked => !TolerancedCriteriaProvider.ToyWithTolerance.GetToy().Locked;

        /// <summary>
        /// Builds the property with the wrapped factory, then overwrites its enabled and visibility
        /// checks where the property supports them; a property supporting neither is returned
        /// unchanged.
        /// </summary>
        private TDisplayProperty CreateForCustomCriteria<TDisplayProperty>(Func<TDisplayProperty> createDisplayProperty)
            where TDisplayProperty : IDisplayProperty
        {
            bool AlwaysVisibleForCustomCriteria() => true;

            var displayProperty = createDisplayProperty();

            if (displayProperty is IHaveEnabledCheck enabledCheck)
                AddLockedToyCheck(enabledCheck);
            if (displayProperty is IHaveVisibilityCheck visibilityCheck)
                visibilityCheck.VisibilityCheck = AlwaysVisibleForCustomCriteria;

            return displayProperty;
        }

        private IToyWithTolerance toyWithCriteria => _displayFactory.TolerancedCriteriaProvider.ToyWithTolerance;

        public IDoubleDisplayValue CreateNominalDisplayProperty()
        {
            var property = CreateForCustomCriteria(() => _displayFactory.CreateNominalDisplayProperty());
            // Edits are not written to the criteria directly. The new nominal goes to
            // ModifyCriteriaCommand with the criteria current at edit time, not at creation time,
            // because the provider is read inside the lambda.
            property.CommandWhenChanged = newNominal => ModifyCriteriaCommand.SetNominal(_facade,
                _displayFactory.TolerancedCriteriaProvider.Value.Criteria, newNominal, toyWithCriteria);

            return property;
        }

        public IDoubleDisplayValue CreateActualDisplayProperty()
        {
            var property = CreateForCustomCriteria(() => _displayFactory.CreateActualDisplayProperty());
            // The wrapped factory's actual field may be read-only; it is opened here so the user
            // can type a measured value, which is sent through ModifyCriteriaCommand like the
            // nominal.
            property.IsReadOnly = false;
            property.CommandWhenChanged = newActual => ModifyCriteriaCommand.SetActual(_facade,
                _displayFactory.TolerancedCriteriaProvider.Value.Criteria, newActual, toyWithCriteria);

            return property;
        }

        public IDoubleDisplayValue CreateDeltaDisplayProperty()
        {
            // Delta gets the lock and visibility rules but no change command, so it stays a
            // displayed result.
            return CreateForCustomCriteria(() => _displayFactory.CreateDeltaDisplayProperty());
        }

        public IBoolValue CreateNominalOverriddenDisplayProperty()
        {
            var property = _displayFactory.CreateNominalOverriddenDisplayProperty();
            ((IHaveDataSource<bool?>)property).DataSource = () => true;

            bool NeverVisibleForCustomCriteria() => false;

            property.VisibilityCheck = NeverVisibleForCustomCriteria;

            return property;
        }

        public IBoolValue CreateIsActiveDisplayProperty()
        {
            return _displayFactory.CreateIsActiveDisplayProperty();
        }

        public ITextValue CreateSourceNameDisplayProperty()
        {
            return _displayFactory.CreateSourceNameDisplayProperty();
        }

        public ITextValue CreateNameDisplayProperty()
        {
            return _displayFactory.CreateNameDisplayProperty();
        }

        public ITextValue CreateCharacteristicIdDisplayProperty()
        {
            return _displayFactory.CreateCharacteristicIdDisplayProperty();
        }

        public IDoubleDisplayValue CreateAmountOutDisplayProperty()
        {
            return _displayFactory.CreateAmountOutDisplayProperty();
        }

        public CriteriaDeviationState GetCriteriaDeviationState()
        {
            return _displayFactory.GetCriteriaDeviationState();
        }

        public bool IsDeviationVisible()
        {
            return _displayFactory.IsDeviationVisible();
        }

        public bool IsActive()
        {
            return _displayFactory.IsActive();
        }

        public IObservable<System.EventArgs> CreateCharacteristicsIdChangedObserver()
        {
            return _displayFactory.CreateCharacteristicsIdChangedObserver();
        }

        public ITolerancedCriteriaProvider TolerancedCriteriaProvider => _displayFactory.TolerancedCriteriaProvider;
        public IDoubleDisplayFactory DoubleDisplayFactory => _displayFactory.DoubleDisplayFactory;
        public GARSALIA.Data.Metrology.Criteria Tag => _displayFactory.Tag;
        public CriteriaId Id => _displayFactory.Id;
    }
}
