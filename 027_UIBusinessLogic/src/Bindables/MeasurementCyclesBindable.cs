/*
 * Presents a point group measurement's cycles to the UI as a selectable list, and adds a button
 * that removes the selected cycle. The selection starts at the last cycle. Picking a cycle in the
 * list writes it to SelectedCycle, which asks for a refresh of the measurement's view model once
 * the cycle is wrapped and re-raises SelectedCycleToyVm. ProcessorRefresh refreshes the selected
 * cycle's view model and re-announces visibility and selection.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;

namespace UI.BusinessLogic.Bindables
{
    public class MeasurementCyclesBindable : RefreshableVmBase
    {
        private readonly IFacade _facade;
        private readonly PointGroupMeasurement _toy;

        private PointGroupMeasurementCycle _selectedCycle;

        private SelectableValue<PointGroupMeasurementCycleViewModel> _measurementCycles;
        private ButtonValue _removeCheck;
        public MeasurementCyclesBindable(IFacade facade,PointGroupMeasurement toy)
        {
            _facade = facade;
            _toy = toy;
            // Starts on the last cycle, or null when the measurement reports no cycles or a null
            // list.
            _selectedCycle = _toy.GetMeasurementCycles()?.LastOrDefault();
        }
        /// <summary>
        /// The "as" cast yields null when no view model exists for the cycle or it is another type.
        /// </summary>
        public PointGroupMeasurementCycleViewModel SelectedCycleToyVm => _facade.ViewModelManager.ViewModelForToy(_selectedCycle) as PointGroupMeasurementCycleViewModel;
        /// <summary>
        /// Enabled only while a cycle is selected and either the measurement is unlocked or the SPC
        /// control node is inactive; both constructor delegates return null.
        /// </summary>
        [Property(group: Group.Checks, Composite = CompositeGroup.DriftCheckChecks)]
        public ButtonValue RemoveCheck => _removeCheck ?? (_removeCheck
            = new ButtonValue(() => null, () => null) { OnUserClicked = DeleteCycle, EnabledCheck = () => (!_toy.Locked || !_facade.SPCManager.ControlNodeIsActive) && SelectedCycle != null });

        public PointGroupMeasurementCycle SelectedCycle
        {
            get => _selectedCycle;
            set
            {
                // Returning on the same instance avoids registering another wrap callback and
                // raising a redundant change.
                if (_selectedCycle == value) return;
                _selectedCycle = value;
                // The measurement's view model is refreshed only after the cycle has been wrapped
                // by the view model manager.
                if (value != null) _facade.ViewModelManager.OnToyWrapped(value, toyVm => _facade.RequestRefresh(_toy.GetViewModel(_facade)));
                RaisePropertyChanged(nameof(SelectedCycleToyVm));
            }
        }
        [Refreshable]
        public SelectableValue<PointGroupMeasurementCycleViewModel> MeasurementCycles => _measurementCycles
            ?? (_measurementCycles = new SelectableValue<PointGroupMeasurementCycleViewModel>(true, GetToys, () => SelectedCycleToyVm, () => nameof(MeasurementCycles), equality: (cycle1, cycle2) => cycle1?.GetToy() == cycle2?.GetToy())
                {
                    OnUserChanged = () =>
                    {
                        // User selection flows back into SelectedCycle, then the remove button
                        // re-evaluates its enabled state for the new selection.
                        SelectedCycle = _measurementCycles.CurrentSelection.Toy;
                        RemoveCheck.ProcessorRefresh();
                        return null;
                    }
                });

        /// <summary>
        /// The comparison with true turns the nullable result into false when the toy or its cycle
        /// bucket is missing.
        /// </summary>
        public bool IsVisible => _toy?.GetCycleBucket()?.GetDescendentToysOfType<PointGroupMeasurementCycle>().Any() == true;

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // SelectedCycle is null when the measurement has no cycles, so the call on it is null-guarded.
            SelectedCycle?.GetViewModel(_facade)?.ProcessorRefresh();
            RaisePropertyChanged(nameof(IsVisible));
            RaisePropertyChanged(nameof(SelectedCycle));
        }

        private ICommandBase DeleteCycle()
        {
            // The delete command gets the selected cycle's first holder wrapped as a sequence;
            // with no selection it receives null.
            new DeleteCommand(_facade, _selectedCycle?.GetFirstHolderOfMe().Yield()).Run();
            return null;

        }
        /// <summary>
        /// The direct cast throws if any cycle's view model is not a
        /// PointGroupMeasurementCycleViewModel; a null toy gives a null sequence.
        /// </summary>
        private IEnumerable<PointGroupMeasurementCycleViewModel> GetToys()
            => _toy?.GetMeasurementCycles().Select(t => (PointGroupMeasurementCycleViewModel)_facade.ViewModelManager.ViewModelForToy(t));
    }
}
