/*
 * Dialog view model for editing working colorizer settings, switching between fixed and dynamic
 * stop creation and showing a color-bar preview built from the current settings. Load creates an
 * OperationGrouper that gathers the commands issued while the dialog is open and calls
 * ProcessorRefresh after them. Accept then commits those commands as one wrapped operation, and
 * Cancel reverts them. ProcessorRefresh rebuilds the preview and re-checks Accept. It uses Accept,
 * so it must not run before Load has created it. The constructor builds the first preview through
 * UpdateEditInstructionSet.
 */
using GARSALIA.Core;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory.DoubleDisplay;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels.Support
{
    public class ModifyColorizerSettingsDialogViewModel : ViewBoss
    {
        public override string MatchingViewOverride => "ModifyColorizerDialogView";

        public ModifyColorizerSettingsDialogViewModel(WorkingColorizerSettings settings, IRefreshable toRefresh)
            : base(new WindowParameters { IsResizable = true })
        {
            _settings = settings;
            StopCreationModeSelector = SelectableValueBuilder.Create(new StopCreationMethodSelectorSettings(Facade, settings, () => settings.CreationMethod));

            // Builds the first preview directly, because Accept does not exist yet and
            // ProcessorRefresh would dereference it.
            UpdateEditInstructionSet();

            _toRefresh = toRefresh;
        }

        /// <summary>
        /// Rebuilds the preview for the current creation method, and in dynamic mode also rebuilds
        /// the nested dynamic-settings view model.
        /// </summary>
        private void UpdateEditInstructionSet()
        {
            // Dynamic stops are built from an empty value list with a symmetric tolerance of
            // 0.005, so the preview does not depend on any data values.
            IHaveColorStops stops = _settings.CreationMethod == StopCreationMethod.Fixed ? _settings.FixedColorizerSettings.GetStops()
                                                                                        : DynamicColorStopsBuilder.Create(new List<Double>(), SetToleranceDeviation.CreateSymmetric(0.005), _settings.DynamicColorizerSettings.StopValueSettings, _settings.DynamicColorizerSettings.StopColorSettings);

            if (_settings.CreationMethod == StopCreationMethod.Dynamic)
            {
                // A new nested view model is created on each dynamic refresh, with this dialog as
                // its refresh target, so its commands call back into ProcessorRefresh.
                ModifyDynamicColorizationViewModel = new ModifyDynamicColorizationSettingsOnlyViewModel(Facade, _settings.DynamicColorizerSettings, this);
                RaisePropertyChanged(nameof(ModifyDynamicColorizationViewModel));

                // Only the fixed branch passes fixed settings to the builder; the dynamic branch
                // passes null.
                _colorBarInstructionSet = ColorBarInstructionBuilder.CreateInstruction(Facade, new LengthDisplayFactory(Facade), stops, null);
            }
            else
            {
                _colorBarInstructionSet = ColorBarInstructionBuilder.CreateInstruction(Facade, new LengthDisplayFactory(Facade), stops, _settings.FixedColorizerSettings);
            }

            // The edit set is replaced and announced only when none exists yet or when Equals
            // reports a difference.
            if (EditDialogColorizerInstructionSet == null || !EditDialogColorizerInstructionSet.Equals(_colorBarInstructionSet))
            {
                EditDialogColorizerInstructionSet = CreateEditDialogInstructionSet(_colorBarInstructionSet);
                RaisePropertyChanged(nameof(EditDialogColorizerInstructionSet));
            }
        }

        private IEditColorizerDialogInstructionSet CreateEditDialogInstructionSet(IColorBarInstructionSet currentInstructionSet)
        {
            // Fixed-stop bar sets get the fixed-stop editor, and any other kind gets the general
            // editor, both sized by the two height constants.
            if (currentInstructionSet is ColorBarInstructionSetWithFixedStops fix)
            {
                return new EditFixedColorizerDialogInstructionSet(fix, DesiredMinimumControlHeight, DesiredMinimumInstructionRowHeight);
            }
            else
            {
                return new EditColorizerDialogInstructionSet(currentInstructionSet, DesiredMinimumControlHeight, DesiredMinimumInstructionRowHeight);
            }
        }

        [Refreshable]
        public SelectableValue<string> StopCreationModeSelector { get; }

        public IEditColorizerDialogInstructionSet EditDialogColorizerInstructionSet { get; private set; }
        public ModifyDynamicColorizationSettingsOnlyViewModel ModifyDynamicColorizationViewModel { get; private set; }

        public Boolean ShowingDynamicColorizerControls => _settings.CreationMethod == StopCreationMethod.Dynamic;

        private const Double DesiredMinimumControlHeight = 200;
        private const Double DesiredMinimumInstructionRowHeight = 30;

        public override void ProcessorRefresh()
        {
            UpdateEditInstructionSet();

            RaisePropertyChanged(nameof(ShowingDynamicColorizerControls));
            // Re-checks Accept, because its CanExecute depends on whether the grouper has recorded
            // commands.
            Accept.RaiseCanExecuteChangedOnUi();

            base.ProcessorRefresh();
        }

        public AsyncDelegateCommand Accept { get; private set; }
        public ICommand Cancel => new DelegateCommand(() => { OnUserCanceled(); ForceClose(); });

        public override void Load(IGarsaliaWindow window = null)
        {
            // The grouper must exist before anything runs through the facade. The Accept body and
            // Cancel both dereference it.
            _operationGrouper = OperationGrouper.CaptureAllCommands(ActiveFacade, ProcessorRefresh);

            // Refreshes the caller when run and again when undone or re-run, and it is issued
            // after the grouper is created.
            new GenericCommand(Facade)
            {
                OnDo = () => Task.Run(() => { _toRefresh.ProcessorRefresh(); }),
                OnUndo = () => Task.Run(() => { _toRefresh.ProcessorRefresh(); })
            }.Run();

            Accept = new AsyncDelegateCommand(
                    async _ =>
                    {
                        // With recorded commands, commit them under one
                        // Modify_Custom_Colorization_Style label; with none, cancel, and close in
                        // either case.
                        if (_operationGrouper.CommandsExecuted)
                        {
                            await _operationGrouper.Accept(AcceptAction.WrapCommands(CommandStrings.Modify_Custom_Colorization_Style));
                        }
                        else
                        {
                            await _operationGrouper.CancelChanges();
                        }

                        ForceClose();
                    },
                    _ => _operationGrouper?.CommandsExecuted ?? false);

            RaisePropertyChanged(nameof(Accept));

            base.Load(window);
        }

        public override void OnUserCanceled()
        {
            // CancelChanges runs on the thread pool while the calling thread blocks on the event,
            // so its continuations never need the blocked thread.
            ManualResetEvent waiter = new ManualResetEvent(false);

            Task.Run(async () =>
            {
                await _operationGrouper.CancelChanges();

                waiter.Set();
            });

            waiter.WaitOne();
            waiter.Dispose();

            base.OnUserCanceled();
        }

        private readonly WorkingColorizerSettings _settings;
        private readonly IRefreshable _toRefresh;
        private IColorBarInstructionSet _colorBarInstructionSet;

        private OperationGrouper _operationGrouper;

        public override String Title => PropertyStrings.Edit_Stop_Colors;
    }
}
