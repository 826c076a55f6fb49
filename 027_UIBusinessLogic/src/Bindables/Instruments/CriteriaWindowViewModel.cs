/*
 * Shows in a pane the criteria of the measurement target on the instrument linked to a criteria
 * window toy. LoadToy resolves the toy's view model and that instrument's target. It then runs the
 * same handler that the building's target-updated event calls, which builds a CriteriaSetViewModel
 * limited to the window's criteria list. A change of SPC context reloads the pane from the
 * matching toy in the new context. Setting CriteriaItemForDisplay disposes the previous set and
 * replaces the panel icon and UI collection manager along with it.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class CriteriaWindowViewModel : PaneViewModelBase
    {
        private CriteriaSetViewModel _criteriaItemForDisplay;
        private CriteriaUiCollectionManager _uiCollectionManager;

        public ICriteriaPanelIcon PanelIcon { get; } = new CriteriaPanelIconViewModel();

        public CriteriaWindowViewModel(IFacade facade, CriteriaWindowToy toy) : base(facade, true, true, true)
        {
            LoadToy(toy);

            facade.BuildingChangeHandler.OnMeasurementTargetUpdated += OnMeasurementTargetUpdated;
            facade.SPCManager.SPCContextChanged += OnSPCContextChanged;
        }

        private void LoadToy(CriteriaWindowToy toy)
        {
            Toy = toy;
            // This is set first, because every later step reads the instrument through
            // ToyViewModel.
            ToyViewModel = (CriteriaWindowToyViewModel)Facade.ViewModelManager.ViewModelForToy(Toy);

            // Move to active target
            var instrument = ToyViewModel.GetAssociatedInstrument;
            // If the instrument has no view model, the null passes through the cast and
            // MeasurementTarget stays null.
            var instrumentVm = (IInstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(instrument);
            MeasurementTarget = instrumentVm?.MeasurementController.MeasurementTarget;
            OnMeasurementTargetUpdated(instrument, MeasurementTarget);

            Facade.RequestRefresh(this);
        }

        private void OnMeasurementTargetUpdated(Instrument instrument, IMeasurementTarget measTgt)
        {
            // Target updates for any other instrument are ignored.
            if (ToyViewModel.GetAssociatedInstrument != instrument) return;

            var vmForMt = Facade.ViewModelManager.ViewModelForToy((Toy)measTgt);
            MeasurementTarget = measTgt;
            if (MeasurementTarget != null && vmForMt is ICriteria criteria)
            {
                // ReSharper disable once PossibleInvalidCastException
                CriteriaItemForDisplay = CriteriaSetViewModel.ThatFiltersCriteria(criteria, Facade, Facade.RequestRefresh, Toy.WindowCriteriaList.Contains, detail => Toy.WindowCriteriaList.IndexOf(detail.Tag));
            }
            else
            {
                CriteriaItemForDisplay = null;
            }

            RaisePropertyChanged(nameof(TargetName));
        }
        
        private void OnSPCContextChanged(object sender, System.EventArgs e)
        {
            // The holder of this toy is mapped to its counterpart in the new SPC context, and the
            // pane reloads only when that counterpart holds a criteria window toy.
            if (Facade.Building.GetEquivalentCubbyForContext(Toy.GetFirstHolderOfMe(), null)?.GetToy() is CriteriaWindowToy toy)
                LoadToy(toy);
        }

        private CriteriaWindowToy Toy { get; set; }
        public CriteriaWindowToyViewModel ToyViewModel { get; set; }
        public IMeasurementTarget MeasurementTarget { get; set; }
        /// <summary>
        /// Null when there is no measurement target.
        /// </summary>
        public string TargetName => ((MetrologyBuildingToy)MeasurementTarget)?.Name;
        [Refreshable]
        public string InstrumentName => "[" + (ToyViewModel.GetAssociatedInstrument?.Name ?? Strings.None) + "]";

        [Refreshable]
        public CriteriaSetViewModel CriteriaItemForDisplay
        {
            get => _criteriaItemForDisplay;
            set
            {
                // Assigning the same instance disposes nothing and rebuilds nothing.
                if (value == _criteriaItemForDisplay) return;

                // The old set is disposed before either branch runs, so the clearing path and the
                // replacing path both release it.
                _criteriaItemForDisplay?.Dispose();

                if (value == null)
                {
                    _criteriaItemForDisplay = null;
                    UiCollectionManager = null;
                    PanelIcon.Update([]);
                    RaisePropertyChanged();
                    return;
                }

                RefreshCriteriaWindow(value);
            }
        }

        private void RefreshCriteriaWindow(CriteriaSetViewModel newValue)
        {
            var measTgtVm = Facade.ViewModelManager.ViewModelForToy((Toy)MeasurementTarget);
            // The icon is filled from the target's yield list before the new set is stored. The
            // cast to ICriteria relies on the check made in OnMeasurementTargetUpdated.
            PanelIcon.Update(((ICriteria)measTgtVm).YieldList());
            _criteriaItemForDisplay = newValue;
            UiCollectionManager = new CriteriaUiCollectionManager(newValue);
            RaisePropertyChanged(nameof(CriteriaItemForDisplay));
        }

        [CanBeNull]
        public CriteriaUiCollectionManager UiCollectionManager
        {
            get => _uiCollectionManager;
            private set
            {
                if (Equals(value, _uiCollectionManager)) return;

                _uiCollectionManager = value;
                RaisePropertyChanged();
            }
        }


        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChangedOnUiThread(nameof(InstrumentName));
            RaisePropertyChangedOnUiThread(nameof(WindowHeaderString));
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            RaisePropertyChanged(nameof(WindowHeaderString));
            // Running the handler again rebuilds the criteria set for the current target after a
            // culture change.
            OnMeasurementTargetUpdated(Toy.GetInstrument(), MeasurementTarget);
        }
        
        protected override void OnDispose()
        {
            // Both event subscriptions made in the constructor are removed here, along with
            // disposing the set, its manager and the icon.
            Facade.SPCManager.SPCContextChanged -= OnSPCContextChanged;
            UiCollectionManager?.Dispose();
            CriteriaItemForDisplay?.Dispose();
            ((System.IDisposable)PanelIcon)?.Dispose();
            Facade.BuildingChangeHandler.OnMeasurementTargetUpdated -= OnMeasurementTargetUpdated;
            base.OnDispose();
        }

        [Refreshable]
        public string WindowHeaderString => Toy.Name + " " + InstrumentName;
    }
}
