/*
 * Dialog view model for one instrument action. It wraps each of the action's parameters in a typed
 * wrapper and tracks whether any wrapper has pending edits or non-default values. On Apply it
 * sends a copy of the action to the instrument through a callback and, for most action types,
 * records that copy as the model's last-applied preset. ShowDialog applies at once when there are
 * no wrappers; otherwise it opens the parameters dialog, guarded by the live instrument's open
 * flag. Button and request parameters feed the instrument's reply back through
 * UpdateWrappedActionFromButtonPress. ApplyUIWithOkButtonViewModel adds a caller-supplied apply
 * label and a cancellation callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Instruments;
using Prism.Commands;
using UI.BusinessLogic.Bindables.Instruments.ActionParameters;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class InstrumentActionViewModel : ViewBoss
    {
        private readonly IFacade _facade;
        private readonly Action<InstrumentAction> _updateInstrumentAction;
        private readonly Instrument _instrument;
        private bool _active;

        public AcType InstActionType => InstrumentAction.actionType;

        public string ProfileName => InstrumentAction.name.Translate();

        public bool AnyNonDefaultValues
        {
            get
            {
                var p = WrappedParameters;
                // With no wrappers the list is empty rather than null, so this is false.
                return p != null && p.Any(p => p.OtherThanDefault);
            }
        }

        public bool HasChanges
        {
            get
            {
                var p = WrappedParameters;
                return p != null && p.Any(p => p.PendingChanges);
            }
        }

        private InstrumentToyViewModel InstrumentVm { get; }

        public string ModelId => InstrumentVm.InstrumentModelId;

        public InstrumentAction InstrumentAction { get; }
        public List<IActionParameterWrapper> WrappedParameters { get; }

        public InstrumentActionViewModel(IFacade facade, InstrumentAction getAction, Instrument instrument, Action<InstrumentAction> updateInstrumentAction) 
            : base(new WindowParameters(null, true, null), null, true, true, true, true, null)
        {
            _facade = facade;
            InstrumentAction = getAction;
            _instrument = instrument;
            // Must be resolved before WrapInnerParameters, because request parameter wrappers
            // capture InstrumentVm.LiveInstrumentVM while being built.
            InstrumentVm = _instrument.GetViewModel<InstrumentToyViewModel>(facade);
            _updateInstrumentAction = updateInstrumentAction;
            // Throws ArgumentOutOfRangeException if the action contains a parameter type the
            // switch below does not handle.
            WrappedParameters = WrapInnerParameters(InstrumentAction.parameters);
        }

        public async Task ShowDialog()
        {
            LiveInstrumentViewModel liveInstVm = InstrumentVm.LiveInstrumentVM;
            // Does nothing while another acquisition settings dialog is open for the same live
            // instrument.
            if (liveInstVm.AcquisitionSettingsDialogIsOpen)
                return;

            // No wrappers means nothing to edit, so the action is applied directly and the dialog
            // flag is never touched. An action whose only parameters are ActionParamFeatures also
            // ends up here.
            if (!WrappedParameters.Any())
            {
                ApplyParametersToInstrument();
                return;
            }

            // The flag is set before the await and cleared after Show completes, so the guard
            // above holds for the dialog's whole lifetime. The dialog works from InstrumentAction
            // itself, not from this instance's wrappers.
            liveInstVm.AcquisitionSettingsDialogIsOpen = true;
            var dlg = new SetInstrumentActionParametersViewModel(_facade, InstrumentAction, _instrument, _updateInstrumentAction);
            await dlg.Show();
            liveInstVm.AcquisitionSettingsDialogIsOpen = false;
        }

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // Each wrapper is queued for refresh through the facade instead of being refreshed
            // inline.
            WrappedParameters.ForEach((p)=>_facade.RequestRefresh(p));
            RaisePropertyChanged(nameof(HasChanges));
            RaisePropertyChanged(nameof(AnyNonDefaultValues));
        }

        protected override void OnDispose()
        {
            // Only wrappers that implement IDisposable are disposed, before the base cleanup.
            WrappedParameters.OfType<IDisposable>().ForEach((d)=>d.Dispose());
            base.OnDispose();
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            // Title comes from the translated profile name, so it must be re-raised when the
            // culture changes.
            RaisePropertyChanged(nameof(Title));
        }

        public bool Active
        {
            get => _active;
            set
            {
                // Skips no-op assignments so that no redundant change notification is raised.
                if (_active == value)
                    return;
                _active = value;
                RaisePropertyChanged(nameof(Active));
            }
        }

        /// <summary>
        /// Every wrapper is reset first, then a single refresh is requested for the whole view
        /// model.
        /// </summary>
        public void ResetToDefaults()
        {
            foreach (var parameter in WrappedParameters)
                parameter.SetToDefault();
            _facade.RequestRefresh(this);
        }

        private List<IActionParameterWrapper> WrapInnerParameters(List<IActionParameter> parameters)
        {
            var parameterWrappers = new List<IActionParameterWrapper>();
            foreach (var parameter in parameters)
            {
                // The first matching case wins. A parameter that matches several cases gets the
                // wrapper of the earliest one, so ActionParamIntWithRange is tested before
                // ActionParamInt and IRangedDoubleWithUnits before ActionParamRangedDouble. Every
                // wrapper reports changes through OnRefresh.
                switch (parameter)
                {
                    case ActionParamBool aBool:
                        parameterWrappers.Add(new ActionParamBoolWrapper(_facade, aBool) { UpdateParent = OnRefresh });
                        break;
                    case ActionParamIntWithRange aInt:
                        parameterWrappers.Add(new ActionParamIntWrapper(_facade, aInt) { UpdateParent = OnRefresh });
                        break;
                    case ActionParamInt aInt:
                        parameterWrappers.Add(new ActionParamIntWrapper(_facade, aInt) { UpdateParent = OnRefresh });
                        break;
                    case ActionParamString aStr:
                         parameterWrappers.Add(new ActionParamStringWrapper(_facade, aStr) { UpdateParent = OnRefresh });
                        break;
                    case ActionParamButton aButton:
                        parameterWrappers.Add(new ActionParamButtonWrapper(_facade, aButton,
                            GetCurrentWorkingInstrumentAction, UpdateWrappedActionFromButtonPress) { UpdateParent = OnRefresh });
                        break;
                    case RequestParam paramButton:
                        parameterWrappers.Add(new RequestParamWrapper(_facade, paramButton, 
                            () => InstrumentAction, InstrumentVm.LiveInstrumentVM, UpdateWrappedActionFromButtonPress) { UpdateParent = OnRefresh });
                        break;
                    case ActionParamStringList aStrList:
                        parameterWrappers.Add(new ActionParamStringListWrapper(_facade, aStrList) { UpdateParent = OnRefresh });
                        break;
                    case IRangedDoubleWithUnits aRangedQuantity:
                        parameterWrappers.Add(new ActionParamDoubleWithRangeDisplayInJobUnitsWrapper(_facade, aRangedQuantity){ UpdateParent = OnRefresh });
                        break;
                    case ActionParamRangedDouble aRanged:
                        parameterWrappers.Add(new ActionParamDoubleWithRangeWrapper(_facade, aRanged) { UpdateParent = OnRefresh });
                        break;
                    case ActionParamDateTime paramDateTime:
                        parameterWrappers.Add(new ActionParamDateTimeWrapper(_facade, paramDateTime) { UpdateParent = OnRefresh });
                        break;
                    case ActionParamTimeSpan paramTimeSpan:
                        parameterWrappers.Add(new ActionParamTimeSpanWrapper(_facade, paramTimeSpan) { UpdateParent = OnRefresh });
                        break;
                    case ActionParamRegions actionParamRegions:
                        parameterWrappers.Add(new ActionParamRegionsWrapper(_facade, actionParamRegions) { UpdateParent = OnRefresh });
                        break;
                    case ActionParamPolyLinesCollection actionParamPolyLinesCollection:
                        parameterWrappers.Add(new ActionParamPolyLinesCollectionWrapper(_facade, actionParamPolyLinesCollection) { UpdateParent = OnRefresh });
                        break;
                    case ActionParamPerimeter actionParamPerimeter:
                        parameterWrappers.Add(new ActionParamPerimeterWrapper(_facade, actionParamPerimeter) { UpdateParent = OnRefresh });
                        break;
                    case ActionParamNTransform actionParamMatrix:
                        parameterWrappers.Add(new ActionParamNTransformWrapper(_facade, actionParamMatrix) { UpdateParent = OnRefresh });
                        break;
                    // Feature parameters get no wrapper, so they appear in no count, reset or
                    // refresh. Any other unlisted type throws.
                    case ActionParamFeatures _:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return parameterWrappers;
        }

        private InstrumentAction GetCurrentWorkingInstrumentAction()
        {
            // Returns the result of MakeCopy rather than InstrumentAction itself.
            return InstrumentAction.MakeCopy();
        }

        private void UpdateWrappedActionFromButtonPress(InstrumentAction newAction)
        {
            foreach (var parameter in WrappedParameters)
            {
                // Parameters are matched by name, and wrapped parameters missing from the returned
                // action keep their current values.
                var newWrapperParam = newAction.GetParameterByName(parameter.InstrumentActionParameter.name);
                if (newWrapperParam == null)
                    continue;
                // The returned value is written into the wrapped action's own parameter object,
                // and then only that wrapper is refreshed.
                parameter.InstrumentActionParameter.SetEqualTo(newWrapperParam);
                parameter.ProcessorRefresh();
            }
        }

        /// <summary>
        /// Optional hook, run before the refresh request every time any wrapper reports a change.
        /// </summary>
        public Action ParameterModifiedAction { get; set; }

        private void OnRefresh()
        {
            ParameterModifiedAction?.Invoke();
            _facade.RequestRefresh(this);
        }

        /// <summary>
        /// Each wrapper rolls back its own uncommitted edits.
        /// </summary>
        public void DiscardChanges()
        {
            foreach (var parameter in WrappedParameters)
                parameter.CancelChanges();
        }

        /// <summary>
        /// Uses only its argument and ignores this instance's state.
        /// </summary>
        public InstrumentAction GetParameters(InstrumentAction action)
        {
            return action.MakeCopy();
        }

        public void ApplyParametersToInstrument()
        {
            // The same copy is sent to the instrument and, unless skipped below, stored as the
            // last-applied preset.
            var curWorking = GetParameters(InstrumentAction);
            _updateInstrumentAction.Invoke(curWorking);

            // Some model and action type pairs are sent to the instrument but not stored as saved
            // presets.
            if(InstrumentAction.ShouldSkipLocalProfilePersistence(ModelId, InstrumentAction.actionType))
                return;

            // Actions whose type casts to 17 are also applied but not recorded.
            if ((int)InstrumentAction.actionType == 17)
                return;

            // Recorded under the instrument model id, so the stored entry belongs to the model,
            // not to one instrument.
            OverwriteSettingsProfile<InstrumentConfigurationProfileSettings>.Instance.AddLastAppliedPresetsForModelID(ModelId, curWorking);
        }

        /// <summary>
        /// Each read of these command properties creates a new DelegateCommand.
        /// </summary>
        public ICommand Reset => new DelegateCommand(ResetToDefaults);
        public ICommand Cancel => new DelegateCommand(OnCancel);
        protected virtual void OnCancel()
        {
            // Edits are rolled back before the window closes, so closing through Cancel leaves the
            // action unchanged.
            DiscardChanges();
            ForceClose();
        }

        public ICommand Apply => new DelegateCommand(() =>
        {
            ApplyParametersToInstrument();
            // The instrument receives the parameters before the window closes.
            ForceClose();
        });

        public override string Title => ProfileName;

        public virtual string ApplyName => Strings.Apply;
    }

    /// <summary>
    /// Variant whose apply button label comes from the caller and which notifies the caller when it
    /// is closed by cancelling.
    /// </summary>
    public class ApplyUIWithOkButtonViewModel : InstrumentActionViewModel
    {
        public ApplyUIWithOkButtonViewModel(IFacade facade, InstrumentAction getAction, Instrument instrument,
            Action<InstrumentAction> updateInstrumentAction, Func<string> applyButtonLabel, Action closedByCancel) : base(facade, getAction,
            instrument, updateInstrumentAction)
        {
            _applyButtonLabel = applyButtonLabel;
            _closedByCancel = closedByCancel;
        }

        /// <summary>
        /// The label delegate is invoked on every read, so the label can change between reads.
        /// </summary>
        public override string ApplyName => _applyButtonLabel.Invoke();
        private readonly Func<string> _applyButtonLabel;
        private readonly Action _closedByCancel;

        /// <summary>
        /// Both cancel paths call the callback after the base handling has run.
        /// </summary>
        protected override void OnCancel()
        {
            base.OnCancel();
            _closedByCancel.Invoke();
        }

        public override void OnUserCanceled()
        {
            base.OnUserCanceled();
            _closedByCancel.Invoke();
        }

        /// <summary>
        /// Selects the view named InstrumentActionView for this view model.
        /// </summary>
        public override string MatchingViewOverride => "InstrumentActionView";
    }
}
