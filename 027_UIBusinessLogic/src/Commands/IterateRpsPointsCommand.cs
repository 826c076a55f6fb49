/*
 * Runs a loop that drives the user through remeasuring an alignment's reference points until the
 * worst deviation is within the configured tolerance. Each pass demands a sweep and picks a point
 * to guide: first any point construction without measured input, otherwise the worst-deviation
 * point if it exceeds tolerance. It then blocks until the alignment finishes recomputing. Entering
 * the mode hides the first connected instrument if it is visible, disables the instrument camera
 * and sets a global mode flag; exiting restores these and disposes the subscriptions. Registered
 * event handlers cancel a linked token source shared with the loop, and outcomes are reported as
 * toasts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using UI.Interfaces;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Guides the user through iterative RPS point measurements using the existing play/prompting framework.
/// </summary>
public partial class IterateRpsPointsCommand : CommandBase
{
    public override string Description { get; set; } = Strings.Iterate_RPS_Points;

    /// <summary>
    /// Do rethrows this before doing anything, so a frozen alignment stops the run at the start;
    /// freezing during the run is handled separately by the IsFrozen subscription.
    /// </summary>
    public override Exception? CanExecuteException =>
            _alignment?.IsFrozen == true
                ? new CommandFailureException(CommandStrings.ExecutionPreventedFrozenObject)
                : null;

    public override IProgressDialogBehavior? ProgressDialogBehavior => DoNotShowProgressDialog.Instance;

    public override bool IsCancelable => true;

    /// <summary>
    /// Read from the behavior settings on every access, so a tolerance change made during the run
    /// applies at the next comparison.
    /// </summary>
    private double _iterationTolerance => ((AlignmentFeaturePointsSettings)_behavior!.Settings).IterationTolerance;

    private AlignmentFeaturePoints? _behavior => _alignment.Behavior as AlignmentFeaturePoints;
    /// <summary>
    /// Reset at the start of each pass and set when the alignment view model's IsComputing turns
    /// false; GuideUserToRemeasurePoint blocks on it until the recompute after a measurement.
    /// </summary>
    private ManualResetEventSlim _alignmentCleanedWaiter = new ManualResetEventSlim();

    /// <summary>
    /// Prompt steps of these types may appear during the run; any other non-null step type in the
    /// active prompt cancels the iteration.
    /// </summary>
    private List<Type> _acceptablePromptTypes = new()
    {
        typeof(Prompting.SelectInstrumentStep),
        typeof(Prompting.PointInstrumentAtStep),
        typeof(Prompting.PointInstrumentAndMeasureStep),
    };

    private readonly bool _runAsPlayAction;
    private readonly Alignment? _alignment;
    /// <summary>
    /// The restore flags and saved values below record only what this command itself changed, so
    /// exiting undoes exactly those changes and nothing else.
    /// </summary>
    private bool _instrumentNeedsShownOnExit = false;
    private bool _enableInstrumentCameraOnExit = false;
    private IInstrumentToyViewModel? _guidedInstrumentVm;
    private Construction? _needsGuidanceDisabledOnExit;
    private bool _guidanceEnabledByIteration;
    /// <summary>
    /// The guidance value the current construction had before it was overwritten with the iteration
    /// tolerance.
    /// </summary>
    private double _previousGuidanceTolerance;

    private IDisposable? _alignmentCleanedToken;
    private IDisposable? _alignmentFrozenToken;
    private IDisposable? _playToyChangedToken;
    private IDisposable? _promptingActiveStateChangedToken;
    private IDisposable? _facadeChangedToken;
    private IDisposable? _appClosingToken;
    /// <summary>
    /// Linked to the caller's token in Do; event handlers cancel it through RequestCancellation,
    /// and the loop and the blocking wait observe the cached token.
    /// </summary>
    private CancellationTokenSource? _iterationCancellationSource;
    private CancellationToken _iterationCancellationToken;
    private string? _cancellationReason;
    private IDisposable? _promptingActiveStepChangedToken;

    public IterateRpsPointsCommand(IFacade facade, Alignment alignment, bool runFromPlayAction)
        : base(facade)
    {
        _runAsPlayAction = runFromPlayAction;
        _alignment = alignment;
        // Located silently here; Do searches again with a failure toast, because instrument
        // connection can change before execution.
        TryLocateGuidedInstrument(false);
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null)
        {
            throw CanExecuteException;
        }

        // Set before any checks, so error toasts and cancellations still leave LastResult true.
        LastResult = true;

        if (_alignment == null)
        {
            ShowIterativeErrorMessage(Strings.NoAlignmentAssignedToAction);
            return;
        }

        // Fails without side effects when the mode is already active or no instrument is
        // connected, because hiding the instrument and disabling the camera happen only after both
        // checks pass.
        if (!TryEnterIterativeMode())
        {
            return;
        }

        RegisterPlayToyLifecycleHandlers();

        // Linking means cancellation by the caller and by RequestCancellation both end the loop;
        // the source is disposed when Do returns, after the finally block.
        using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancelToken);
        _iterationCancellationSource = linkedCts;
        _iterationCancellationToken = linkedCts.Token;

        try
        {
            while (!_iterationCancellationToken.IsCancellationRequested)
            {
                // The sweep brings deviation data and the input buckets up to date before they are
                // read below.
                Facade.DemandSweep(_iterationCancellationToken);
                // Resetting here means only a recompute that finishes after this point releases
                // the wait for the user's next measurement.
                _alignmentCleanedWaiter.Reset();

                var pointsNeedingMeasurement = GetConstructionsNeedingMeasurement();
                // Unmeasured points take priority over the deviation check, and only the first one
                // is guided per pass.
                if (pointsNeedingMeasurement.Count > 0)
                {
                    GuideUserToRemeasurePoint(pointsNeedingMeasurement.First());
                    continue;
                }

                if (_behavior.LastWorstPointDeviation == null || _behavior.LastWorstPoint == null)
                {
                    ShowIterativeErrorMessage(Strings.IterativeRPS_NoDeviationData);
                    return;
                }

                // For example, with a tolerance of 0.002 a worst deviation of 0.005 sends the user
                // back to that point, while 0.0015 ends the run with the completion toast.
                if (_behavior.LastWorstPointDeviation > _iterationTolerance)
                {
                    GuideUserToRemeasurePoint(_behavior.LastWorstPoint);
                    continue;
                }

                ShowIterativeCompletionMessage(_behavior.LastWorstPointDeviation.Value, _iterationTolerance);
                return;
            }

            // The loop condition only fails through cancellation, so reaching here means the run
            // was cancelled.
            if (_iterationCancellationToken.IsCancellationRequested)
            {
                ShowIterativeErrorMessage(null);
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation thrown from the sweep or a nested command is reported the same way as a
            // cancelled loop.
            ShowIterativeErrorMessage(null);
        }
        finally
        {
            // Runs on success, error and cancellation alike, restoring instrument visibility,
            // camera state, guidance and the global mode flag.
            ExitIterativeMode();
        }
    }

    private List<Construction> GetConstructionsNeedingMeasurement()
    {
        // A construction qualifies when it has point behavior or a point toy and its own input
        // bucket has no child toys or drill containers. If that bucket or list is null, the
        // negated nullable is null, not true, so the construction is excluded. A null input bucket
        // or child list for the alignment yields an empty list.
        return _alignment.GetActualInputBucket()
            ?.Children?.Select(c => c.Data as Construction)
            .Where(con => (con?.Behavior is PointBehavior || con?.GetActualPhysicalToy() is PointToy)
                && !con.GetInputBucket()?.GetChildToysAndDrillContainers()?.Any() == true)
            .ToList() ?? new();
    }

    /// <summary>
    /// Fits the main view on the construction so the user can find the point to remeasure.
    /// </summary>
    private void FocusCameraOnConstruction(Construction construction)
    {
        // Nothing is fitted when the construction has no view model.
        if (Facade.ViewModelManager.ViewModelForToy(construction) is { } vm)
            new GraphicsFitCommand(Facade) { ToyVmsToFit = new HashSet<IToyViewModel> { vm } }.Do();
    }

    /// <summary>
    /// When waitForMeasurement is true, the method blocks on the cleaned waiter until it is
    /// set or the iteration is cancelled.
    /// </summary>
    private void GuideUserToRemeasurePoint(Construction construction, bool waitForMeasurement = true)
    {
        PublishGuidanceToast(construction);
        FocusCameraOnConstruction(construction);
        // The previous construction's guidance is restored before the new one is changed, so at
        // most one construction carries the iteration's guidance settings at a time.
        DisableLastConstructionGuidanceIfNeeded();
        if (Facade.ViewModelManager.ViewModelForToy(construction) is GeometryConstructionToyViewModel constVm)
        {
            EnableConstructionGuidanceIfNeeded(constVm);
        }

        SetMeasurementTargetInternal(construction);
        try
        {
            if (waitForMeasurement)
            {
                // Returns once the alignment finishes computing or the run is cancelled; the
                // swallowed cancellation is picked up by the loop condition in Do.
                _alignmentCleanedWaiter.Wait(_iterationCancellationToken);
            }
        }
        catch (OperationCanceledException) { }
    }

    private void SetMeasurementTargetInternal(Construction construction)
    {
        // Outside a play action, playback is stopped and an existing play measurement target for
        // the construction is preferred; otherwise the guided instrument's target is set directly.
        if (!_runAsPlayAction)
        {
            Facade.PlayToysManager.StopPlayback();
            if (Facade.PlayToysManager.GetFirstPlayMeasurementTargetForTarget(construction) is { } playCommand)
            {
                DoNestedCommand(new RunPlayToyCommand(Facade, playCommand, true), _iterationCancellationToken);
            }
            else
            {
                DoNestedCommand(new SetMeasurementTargetCommand(Facade, _guidedInstrumentVm!.Toy!, construction, true, false), _iterationCancellationToken);
            }
        }
        else
        {
            SetMeasurementTargetCommand setMeasTgt = new SetMeasurementTargetCommand(Facade, _guidedInstrumentVm!.Toy!, construction, false, false);
            DoNestedCommand(setMeasTgt, _iterationCancellationToken);
        }
    }

    private void RespondToMeasurementTargetChanged(IMeasurementTarget? newTarget, Construction? currentTarget)
    {
        // Called when the active play toy changes; a cleared target cancels the run, and an
        // unchanged target is ignored.
        if (newTarget == null)
        {
            RequestCancellation();
            return;
        }

        if (newTarget == currentTarget) { return; }
        Facade.DemandSweep();

        // Only the current worst point or the first unmeasured point is an accepted switch; it is
        // guided without waiting because the loop in Do is already waiting. Any other target
        // cancels.
        if (newTarget is Construction construction &&
            (construction == _behavior.LastWorstPoint
                    || construction == GetConstructionsNeedingMeasurement().FirstOrDefault()))
        {
            GuideUserToRemeasurePoint(construction, false);
        }
        else
        {
            RequestCancellation();
        }
    }

    private bool TryLocateGuidedInstrument(bool toastFailure)
    {
        // The first instrument whose view model reports Connected becomes the guided instrument; a
        // null or fully disconnected list fails.
        var measInsts = _alignment?.GetInstruments();
        if (measInsts == null)
        {
            if (toastFailure)
            {
                ShowIterativeErrorMessage(Strings.IterativeRPS_NoInstruments);
            }
            return false;
        }

        foreach (var measInst in measInsts)
        {
            var instVm = (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(measInst);
            if (instVm.Connected)
            {
                _guidedInstrumentVm = instVm;
                return true;
            }
        }

        if (toastFailure)
        {
            ShowIterativeErrorMessage(Strings.IterativeRPS_NoInstruments);
        }
        return false;
    }

    private void MakeInstrumentHiddenIfNeeded()
    {
        // Only a visible instrument is hidden and flagged, so exit never shows an instrument the
        // user had hidden.
        if (_guidedInstrumentVm?.VisibilityState is VisibilityState.Visible)
        {
            _instrumentNeedsShownOnExit = true;
            _guidedInstrumentVm.VisibilityState = VisibilityState.Hidden;
        }
    }

    private void MakeInstrumentVisibleIfNeeded()
    {
        if (_instrumentNeedsShownOnExit && _guidedInstrumentVm is not null)
        {
            _instrumentNeedsShownOnExit = false;
            _guidedInstrumentVm.VisibilityState = VisibilityState.Visible;
        }
    }

    private void DisableLastConstructionGuidanceIfNeeded()
    {
        // Puts back the saved guidance value and turns guidance off only if this run turned it on.
        // The fields are cleared afterwards, so a second call, as on exit, does nothing.
        if (Facade.ViewModelManager.ViewModelForToy(_needsGuidanceDisabledOnExit) is GeometryConstructionToyViewModel constVm)
        {
            ((PointBehaviorSettingsViewModel)constVm.ConstructionBehaviorViewModel.Settings).GuidanceValue = _previousGuidanceTolerance;
            if (_guidanceEnabledByIteration)
            {
                constVm.ConstructionBehaviorViewModel.Settings.GuidanceEnabled = false;
            }
            Facade.RequestRefresh(constVm);
            Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(_guidedInstrumentVm.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
        }
        _needsGuidanceDisabledOnExit = null;
        _guidanceEnabledByIteration = false;
    }

    private void EnableConstructionGuidanceIfNeeded(GeometryConstructionToyViewModel constVm)
    {
        if (constVm?.ConstructionBehaviorViewModel.Settings
                is not PointBehaviorSettingsViewModel constBvm)
        {
            return;
        }

        // Saved before the overwrite so DisableLastConstructionGuidanceIfNeeded can restore it.
        _previousGuidanceTolerance = constBvm.GuidanceValue;
        constBvm.GuidanceValue = _iterationTolerance;

        _needsGuidanceDisabledOnExit = constVm.Toy;
        if (!constBvm.GuidanceEnabled)
        {
            _guidanceEnabledByIteration = true;
            constBvm.GuidanceEnabled = true;
        }

        Facade.RequestRefresh(constVm);
        Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(_guidedInstrumentVm.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
    }

    private void DisableInstrumentCameraIfNeeded()
    {
        // The flag is set only when the camera was enabled, so exit re-enables it only in that
        // case.
        if (Facade.InstManager.InstrumentCamera.Enabled)
        {
            _enableInstrumentCameraOnExit = true;
            Facade.MainGraphicsViewModel.GraphicsPaneViewModel.InstCameraEnabled = false;
        }
    }

    private void EnableInstrumentCameraIfNeeded()
    {
        if (_enableInstrumentCameraOnExit)
        {
            _enableInstrumentCameraOnExit = false;
            Facade.MainGraphicsViewModel.GraphicsPaneViewModel.InstCameraEnabled = true;
        }
    }

    private void PublishGuidanceToast(Construction construction)
    {
        string constructionName = construction.Name;
        string body;
        // The remeasure text with deviation and tolerance applies only when this construction is
        // the known worst point; unmeasured points get the starting text.
        if (_behavior.LastWorstPointDeviation.HasValue && _behavior.LastWorstPoint == construction)
        {
            var converter = Facade.Building.Converter;
            var deviationDisplay = converter.ToDisplay(_behavior.LastWorstPointDeviation);
            var toleranceDisplay = converter.ToDisplay(_iterationTolerance);
            body = string.Format(Strings.IterativeRPS_RemeasureGuidance,
                constructionName,
                deviationDisplay.DisplayValue,
                toleranceDisplay.DisplayValue);
        }
        else
        {
            body = string.Format(Strings.IterativeRPS_StartingGuidance, constructionName);
        }

        // A zero duration is used for guidance, while completion and error toasts set 8 and 4
        // seconds; all three use this command as the toast ID.
        var payload = new ShowToastPayload(Strings.IterativeRPS_GuidanceTitle, body, ToastSeverity.Warning)
        {
            ToastDuration = TimeSpan.Zero,
            ToastID = this
        };

        Injection.IoC.Current.Container.GetInstance<Prism.Events.IEventAggregator>()?.GetEvent<ShowToastEvent>().Publish(payload);
    }

    private void ShowIterativeCompletionMessage(double finalDeviation, double threshold)
    {
        var converter = Facade.Building.Converter;
        var deviationDisplay = converter.ToDisplay(finalDeviation);
        var toleranceDisplay = converter.ToDisplay(threshold);
        var message = string.Format(Strings.IterativeRPS_CompleteSuccess,
            deviationDisplay.DisplayValue,
            toleranceDisplay.DisplayValue);

        var payload = new ShowToastPayload(Strings.IterativeRPS_CompleteTitle, message, ToastSeverity.Success)
        {
            ToastDuration = TimeSpan.FromSeconds(8),
            ToastID = this
        };

        Injection.IoC.Current.Container.GetInstance<Prism.Events.IEventAggregator>()?.GetEvent<ShowToastEvent>().Publish(payload);
    }

    private void ShowIterativeErrorMessage(string? message = null)
    {
        // A null message falls back to the generic cancelled text.
        _cancellationReason = message ?? Strings.IterativeRPS_ModeCancelled;
        var payload = new ShowToastPayload(Strings.IterativeRPS_ErrorTitle, _cancellationReason, ToastSeverity.Warning)
        {
            ToastDuration = TimeSpan.FromSeconds(4),
            ToastID = this,
        };

        Injection.IoC.Current.Container.GetInstance<Prism.Events.IEventAggregator>()?.GetEvent<ShowToastEvent>().Publish(payload);
    }

    private bool TryEnterIterativeMode()
    {
        // The global flag prevents two iteration runs from being active at the same time.
        if (Facade.State.IterativeRpsAlignmentMode)
        {
            ShowIterativeErrorMessage(Strings.IterativeModeAlreadyActive);
            return false;
        }

        if (!TryLocateGuidedInstrument(true))
        {
            return false;
        }

        MakeInstrumentHiddenIfNeeded();
        DisableInstrumentCameraIfNeeded();
        Facade.State.IterativeRpsAlignmentMode = true;

        return true;
    }

    private void ExitIterativeMode()
    {
        // Every subscription made in RegisterPlayToyLifecycleHandlers is released here, so no
        // handler fires against a finished run.
        _alignmentCleanedToken?.Dispose();
        _alignmentFrozenToken?.Dispose();
        _playToyChangedToken?.Dispose();
        _facadeChangedToken?.Dispose();
        _appClosingToken?.Dispose();
        _promptingActiveStateChangedToken?.Dispose();
        _promptingActiveStepChangedToken?.Dispose();
        _playToyChangedToken = null;

        Facade.BuildingChangeHandler!.OnMeasurementTargetUpdated -= OnMeasurementTargetUpdated;

        EnableInstrumentCameraIfNeeded();
        MakeInstrumentVisibleIfNeeded();
        DisableLastConstructionGuidanceIfNeeded();
        Facade.State.IterativeRpsAlignmentMode = false;
    }

    private void RegisterPlayToyLifecycleHandlers()
    {
        var playToysManager = Facade.PlayToysManager;

        _playToyChangedToken = ((RefreshableVmBase)playToysManager).ObservePropertyChanged()
                .Where(args => args.EventArgs.PropertyName == nameof(IPlayToysManager.ActivePlayToy))
                .Subscribe(a =>
                {
                    if (_runAsPlayAction)
                    {
                        // In play action mode, any active play toy other than an iterate play toy
                        // for this same alignment, including none, cancels the run.
                        bool isDifferentToy = (playToysManager.ActivePlayToy as PlayIterateRpsPoints)?.GetData() != _alignment;
                        if (isDifferentToy)
                        {
                            RequestCancellation();
                        }
                    }

                    if (!_runAsPlayAction)
                    {
                        // Outside play action mode, the newly active measurement target play toy's
                        // data is checked against the point currently being guided.
                        var targetConstruction = (playToysManager.ActivePlayToy as PlayMeasurementTarget)?.GetData() as IMeasurementTarget;
                        // The comparison uses the first unmeasured point if there is one, otherwise
                        // the worst point. If the new target is null, the run is cancelled.
                        RespondToMeasurementTargetChanged(targetConstruction, GetConstructionsNeedingMeasurement().FirstOrDefault() ?? _behavior.LastWorstPoint);
                    }
                });

        IToyViewModel alignmentVm = Facade.ViewModelManager.ViewModelForToy(_alignment);
        _alignmentCleanedToken = alignmentVm.ObservePropertyChanged()
                .Where(evt => evt.EventArgs.PropertyName == nameof(IToyViewModel.IsComputing))
                .Subscribe(evt =>
                {
                    // Only the transition to not computing releases the waiter.
                    if (!alignmentVm.IsComputing)
                    {
                        _alignmentCleanedWaiter.Set();
                    }
                });
        _alignmentFrozenToken = alignmentVm.ObservePropertyChanged()
                .Where(evt => evt.EventArgs.PropertyName == nameof(IToyViewModel.IsFrozen))
                .Subscribe(a =>
                {
                    if (alignmentVm.IsFrozen)
                    {
                        // Freezing mid-run cancels with the same reason CanExecuteException uses.
                        RequestCancellation(CommandStrings.ExecutionPreventedFrozenObject);
                    }
                });

        Facade.BuildingChangeHandler!.OnMeasurementTargetUpdated += OnMeasurementTargetUpdated;

        _promptingActiveStateChangedToken = Facade.PromptingManager!.EventManager.Register(PromptingEvents.ActiveToyChanged,
            () =>
            {
                // The step subscription belongs to the previous prompt, so it is dropped whenever
                // the active prompt changes, even when no new prompt follows.
                _promptingActiveStepChangedToken?.Dispose();
                _promptingActiveStepChangedToken = null;

                if (Facade.PromptingManager.ActivePrompt is not { } aPrompt)
                {
                    return;
                }

                _promptingActiveStepChangedToken = Facade.PromptingManager.ActivePrompt?.EventManager.Register(
                    WorkflowState.Changed, async step =>
                    {
                        // Null steps are ignored; only a non-null step of an unlisted type
                        // cancels.
                        if (step != null && !_acceptablePromptTypes.Contains(step.GetType()))
                        {
                            RequestCancellation();
                        }
                        await Task.CompletedTask;
                    });
            }
        );

        // Facade teardown and application closing share one handler, which ignores events for
        // other facades.
        _facadeChangedToken = GarsaliaLightVmBase.Notifier!.RegisterAppEvent(AppProjectEvent.FacadeIsDying, OnFacadeWillDieEvent);

        _appClosingToken = GarsaliaLightVmBase.Notifier!.RegisterAppEvent(AppProjectEvent.ApplicationIsClosing, OnFacadeWillDieEvent);
    }

    private void OnMeasurementTargetUpdated(Instrument instrument, IMeasurementTarget? measTgt)
    {
        // Only clearing the guided instrument's target cancels; other instruments and non-null
        // targets are ignored.
        if (instrument == _guidedInstrumentVm?.Toy && measTgt == null)
        {
            RequestCancellation();
        }
    }

    private async Task OnFacadeWillDieEvent(object param)
    {
        // Senders are a little inconsistent about this, so keep it safe and check explicitly.
        if (param != Facade)
        {
            return;
        }
        RequestCancellation();
    }

    public void RequestCancellation(string? message = null)
    {
        // Once cancelled, later requests neither re-cancel nor replace the first recorded reason.
        if (_iterationCancellationToken.IsCancellationRequested)
        {
            return;
        }

        // If there are multiple reasons, take the first one to save it
        _cancellationReason ??= message ?? Strings.IterativeRPS_ModeCancelled;
        _iterationCancellationSource?.Cancel();
    }
}
