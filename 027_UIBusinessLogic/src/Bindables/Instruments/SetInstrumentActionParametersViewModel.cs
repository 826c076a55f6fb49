/*
 * Drives a window that edits an instrument action's parameters and manages named presets saved per
 * instrument model and action. The constructor syncs the live profile from the controller, copies
 * matching parameters into the incoming action, decides whether to edit that action directly or a
 * copy, keeps a separate copy for cancel, and loads presets. SyncOptions reconciles the preset
 * list with the stored settings and selects the preset equal to the edited action; choosing a
 * different preset copies its parameters in and rebuilds the InstrumentActionViewModel. Apply
 * writes the parameters to the instrument unless it is measuring, and Cancel hands the start copy
 * to the update callback. A disconnect of this instrument closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using GARSALIA.Instruments.Interface;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class SetInstrumentActionParametersViewModel : ViewBoss
    {
        private readonly IFacade _facade;
        private readonly InstrumentAction _action;
        private readonly Instrument _instrument;
        private readonly Action<InstrumentAction> _updateAction;
        private ButtonValue _save;
        private InstrumentActionPresetViewModel _currentInstrumentActionPresetViewModel;
        private InstrumentActionViewModel _instrumenActionVm;
        private InstrumentToyViewModel InstrumentVm { get; }
        public string InstrumentModelId => InstrumentVm.InstrumentModelId;

        private readonly InstrumentAction _startCopy;
        private readonly IDisposable _instrumentDisconnectEventToken;

        public GarsaliaThreadSafeList<InstrumentActionPresetViewModel> Options { get; }
        public SafeObservableCollection<InstrumentActionPresetViewModel> InstrumentActionOptions { get; }

        public SetInstrumentActionParametersViewModel(IFacade facade,
            InstrumentAction action,
            Instrument instrument,
            Action<InstrumentAction> updateAction) : base(new WindowParameters())
        {
            _facade = facade;
            _instrument = instrument;
            _updateAction = updateAction;

            InstrumentVm = _instrument.GetViewModel<InstrumentToyViewModel>(facade);
            // Every step here is null-conditional, so without a live instrument or probing
            // profiles the action keeps the parameters it came with.
            var profile = InstrumentVm.LiveInstrumentVM?.LiveInstrument;
            profile?.SurfaceScan?.SyncProfileFromController();
            // Profiles are matched to the incoming action by name only.
            var match = profile?.CurrentProbingProfiles?.GetActionByName(action.name);
            if (match != null)
            {
                action.SetParametersEqualTo(match);
            }

            // When local persistence is skipped, edits go straight into the caller's action
            // object; otherwise they go into a copy.
            var skipCopy = InstrumentAction.ShouldSkipLocalProfilePersistence(InstrumentModelId, action.actionType);
            _action = skipCopy ? action : action.MakeCopy();

            Options = new GarsaliaThreadSafeList<InstrumentActionPresetViewModel>();
            InstrumentActionOptions = new SafeObservableCollection<InstrumentActionPresetViewModel> { NeverOnUiThread = false };
            // Taken after SetParametersEqualTo, so cancelling restores the controller-synced
            // parameters, not the values the action held when it was passed in.
            _startCopy = action.MakeCopy();
            SyncOptions();

            _instrumentDisconnectEventToken = Aggregator.GetEvent<InstrumentConnectedEvent>().Subscribe(OnInstrumentConnectedOrDisconnectedEvent);
        }

        private void OnInstrumentConnectedOrDisconnectedEvent(InstrumentConnectedPayload obj)
        {
            // Only a disconnect of this window's instrument closes it; connect events and other
            // instruments are ignored.
            if (obj.InstrumentToyVm == InstrumentVm && !obj.Connected) ForceClose();
        }

        private InstrumentActionViewModel GetInstrumentActionVm(InstrumentAction action)
        {
            // ParameterModifiedAction is ProcessorRefresh, so each parameter edit re-syncs presets
            // and can change which preset shows as current.
            return new InstrumentActionViewModel(_facade, action, _instrument, _updateAction)
            {
                ParameterModifiedAction = ProcessorRefresh
            };
        }

        /// <summary>
        /// Created on first read from _action; SetActive replaces it when a different preset is
        /// chosen.
        /// </summary>
        [Refreshable]
        public InstrumentActionViewModel InstrumentActionVm => _instrumenActionVm ??= GetInstrumentActionVm(_action);

        [Refreshable]
        public InstrumentActionPresetViewModel CurrentInstrumentActionPresetViewModel
        {
            get { return _currentInstrumentActionPresetViewModel; }
            set
            {
                // The selection changes only when nothing is selected yet or the chosen preset's
                // action differs from _action. For example, picking a preset whose action equals
                // the current parameters while another is selected leaves the old selection; both
                // notifications are raised either way.
                if (_currentInstrumentActionPresetViewModel == null || !_action.Equals(value?.Preset.InstrumentAction))
                {
                    _currentInstrumentActionPresetViewModel = value;
                    SetActive(_currentInstrumentActionPresetViewModel?.Preset);
                }
                RaisePropertyChanged(nameof(CurrentInstrumentActionPresetViewModel));
                RaisePropertyChanged(nameof(Apply));
            }
        }

        protected override void OnDispose()
        {
            _instrumentDisconnectEventToken.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// The selector is enabled only when at least one preset exists for this model and action.
        /// </summary>
        public bool PresetSelectorEnabled => InstrumentActionOptions.Any();
  
        /// <summary>
        /// Presets are hidden for the action whose name matches ScanningActionBuilder.ActionName.
        /// </summary>
        public bool ShowPresets => _action.name != ScanningActionBuilder.ActionName;

        /// <summary>
        ///     Sync up options collection with the saved presets.
        ///     Updates list if a preset was selected that is now invalid.
        /// </summary>
        private void SyncOptions()
        {
            var fromFile = GetPresetsForModelIdAndActionType();
            // Snapshot of the wrappers before reconciling, used below to detect whether the
            // displayed list must be rebuilt.
            var existingCopy = Options.ToList();

            foreach (var preset in fromFile)
            {
                // Adds a wrapper for each stored preset not already wrapped; existing wrappers are
                // kept so their references stay the same.
                if (!Options.Any(o => o.Preset.Equals(preset))) Options.Add(new InstrumentActionPresetViewModel(_facade, preset, this));
            }

            // Iterates over a copy because wrappers are removed from Options inside the loop.
            foreach (var wrappedPreset in Options.ToList())
            {
                if (!fromFile.Any(s => s.Equals(wrappedPreset.Preset)))
                {
                    Options.Remove(wrappedPreset);
                }
            }

            // Rebuilds the displayed collection only when wrappers were added, removed or
            // reordered, or when the snapshot was empty. For example, with stored presets A and B
            // unchanged the snapshot equals Options and the view is left alone; adding C triggers
            // a clear and refill.
            if (!existingCopy.SequenceEqual(Options) || !existingCopy.Any())
            {
                InstrumentActionOptions.Clear();
                InstrumentActionOptions.AddRange(Options);
            }

            // Goes through the property setter, so the first preset whose action equals _action
            // becomes current, or null when none matches.
            CurrentInstrumentActionPresetViewModel = InstrumentActionOptions.FirstOrDefault(i => i.Preset.InstrumentAction.Equals(_action));
        }

        /// <summary>
        /// Saves the current parameter or scanning settings provided by InstrumentActionViewModel.
        /// </summary>
        [Refreshable]
        public ButtonValue Save
        {
            get
            {
                if (_save == null)
                {
                    _save = new ButtonValue(() => "SavePreset", () => "SavePreset");
                    _save.OnUserClicked = () =>
                    {
                        // The name prompt is prefilled with the current preset's name, or empty
                        // when no preset is selected.
                        var editNameVm = new EditNameViewModel(_facade, () => PropertyStrings.Save_Preset, () => Strings.Save, CurrentInstrumentActionPresetViewModel?.Preset.Name,
                            async newName =>
                            {
                                // The preset is built from the editor's current parameters, and
                                // the command receives this view model along with the new preset.
                                var action = InstrumentActionVm.GetParameters(_action);
                                var command = new AddNewInstrumentActionPresetCommand(_facade, new InstrumentActionPreset(action, newName, false), this);
                                await command.Run();
                            }
                        );
                        editNameVm.Show();
                        // The click itself returns no command; saving happens only when the name
                        // dialog calls back with a name.
                        return null;
                    };
                }
                return _save;
            }
        }

        private void SetActive(InstrumentActionPreset preset)
        {
            // A null preset, such as when no option matches, leaves the action and editor
            // unchanged.
            if (preset == null) return;

            if (!preset.InstrumentAction.Equals(_action))
            {
                // Copies the preset's parameter list so editing afterwards does not alter the
                // preset's own action, then rebuilds the editor and announces the new instance.
                _action.parameters = preset.InstrumentAction.parameters.MakeCopy().ToList();
                _instrumenActionVm = GetInstrumentActionVm(_action);
                RaisePropertyChanged(nameof(InstrumentActionVm));
            }
        }

        public override void OnUserCanceled()
        {
            // CancelChanges runs on a worker thread and the base cancel runs without waiting for
            // it, so their order is not fixed.
            Task.Run(async () =>
            {
                CancelChanges();
            });
            base.OnUserCanceled();
        }

        /// <summary>
        /// The title is the translated name of the edited action.
        /// </summary>
        public override string Title => _action.name.Translate();

        /// <summary>
        /// Applies the parameters to the instrument and closes the window, unless the instrument is measuring.
        /// </summary>
        public ICommand Apply
        {
            get
            {
                // A new command is created on each read. It waits for pending instrument changes
                // before checking whether a measurement is running.
                return new DelegateCommand(async () =>
                {
                    InstrumentVm.LiveInstrumentVM.WaitForInstrumentChanges();

                    if (!InstrumentVm.LiveInstrumentVM.PerformingMeasurement)
                    {
                        InstrumentActionVm.ApplyParametersToInstrument();
                        ForceClose();
                    }
                    else
                    {
                        // While a measurement runs, only a warning toast is shown and the window
                        // stays open with the edits intact.
                        var toast = new ShowToastPayload(PropertyStrings.Currently_Measuring, PropertyStrings.Wait_for_instrument_measurement_to_finish_, ToastSeverity.Warning);
                        Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
                    }
                });
            }
        }

        public string ApplyName => Strings.Apply;

        /// <summary>
        /// Closes the window and reverts any parameter changes.
        /// </summary>
        public ICommand Cancel
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    CancelChanges();
                });
            }
        }

        private void CancelChanges()
        {
            // Passes the pre-edit copy to the caller's callback, then closes without applying
            // anything to the instrument.
            _updateAction(_startCopy);
            ForceClose();
        }

        public override void ProcessorRefresh()
        {
            // Existing options refresh before SyncOptions; the loop after the base refresh
            // refreshes option names again, including wrappers SyncOptions just added.
            foreach (var option in InstrumentActionOptions)
            {
                option.ProcessorRefresh();
            }

            SyncOptions();
            
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(Apply));
            RaisePropertyChanged(nameof(ApplyName));
            RaisePropertyChanged(nameof(PresetSelectorEnabled));
            foreach (var option in InstrumentActionOptions)
            {
                option.Name.ProcessorRefresh();
            }
        }

        private List<InstrumentActionPreset> GetPresetsForModelIdAndActionType()
        {
            // Presets come from the shared settings profile instance, filtered by this
            // instrument's model ID and the edited action.
            return OverwriteSettingsProfile<InstrumentConfigurationProfileSettings>.Instance.GetPresetsForModelID(InstrumentModelId, _action).ToList();
        }
    }
}
