/*
 * Walks through out-of-tolerance measurement targets and remeasures each in turn on the first
 * connected instrument. Do picks the first target, subscribes to facade switches, active play toy
 * changes, the end of playback and advance-next events, then blocks on a wait handle. Each
 * advance-next event picks the next target from the shared scan position and retry count. An empty
 * scan, a used-up retry budget or any of the other events calls TerminateCommand, which drops the
 * subscriptions, resets the target and releases Do.
 */
using System.Reactive.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using Prism.Commands;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.Meshing;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands.PlayToys;

public class RemeasureOutOfToleranceCommand : CommandBase
{
    private PlayRemeasureOutOfToleranceViewModel _playToyVm;
    /// <summary>
    /// Index in the measurement cubby list of the target handled last; -1 makes the next scan start
    /// at index 0.
    /// </summary>
    private int _lastTargetIndex = -1;
    Instrument _inst;
    /// <summary>
    /// Blocks Do until TerminateCommand sets it, so Do returns only once the whole run has ended.
    /// </summary>
    ManualResetEvent _waiter;
    IDisposable _facadeChangedToken;
    private readonly int _maxRetries;

    public override string Description { get; set; } = CommandStrings.Remeasure_Out_of_Tolerance;

    public RemeasureOutOfToleranceCommand(IFacade facade, PlayRemeasureOutOfToleranceViewModel playToy, int maxRetries) : base(facade)
    {
        _playToyVm = playToy;
        _maxRetries = maxRetries;
    }

    public override Exception? CanExecuteException => null;
    IDisposable _stopPlaybackListenerToken;
    IDisposable _activePlayToyChangeListenerToken;

    IDisposable? _listenForAdvanceNext;

    /// <summary>
    /// Cleared before each add, so it holds at most the current target with the retry count at the
    /// time it was set.
    /// </summary>
    private Dictionary<IMeasurementTarget, int> _lastCurrentMeasurementTarget = new Dictionary<IMeasurementTarget, int>();

    /// <summary>
    /// Counts passes over the remeasure step in the sequence; starting at -1, the first pass brings
    /// it to 0.
    /// </summary>
    int _retryCount = -1;

    public override IProgressDialogBehavior ProgressDialogBehavior => DoNotShowProgressDialog.Instance;

    public override void Do(CancellationToken cancelToken = new CancellationToken())
    {
        if (!Facade.InstManager.ConnectedInstruments.Any())
        {
            ShowToastPayload payload = new ShowToastPayload(Strings.No_Instrument, ToastSeverity.Warning);
            GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
            LastResult = false;
            return;
        }

        _inst = (Instrument)Facade.InstManager.ConnectedInstruments.First().GetToy();


        // The wait handle is created once and reused; it is reset on each run, together with the
        // scan position and retry count.
        if (_waiter == null)
        {
            _waiter =
                new ManualResetEvent(false);
        }
        _waiter.Reset();
        _lastTargetIndex = -1;
        _retryCount = -1;

        var feats = CurrentMeasurementTarget();
        // With nothing out of tolerance, TerminateCommand still resets the target and sets the
        // waiter, so returning here leaves nothing waiting.
        if (!feats.Values.Any())
        {
            TerminateCommand(cancelToken);
            return;
        }


        _facadeChangedToken = GarsaliaLightVmBase.Notifier.RegisterAppEvent(AppProjectEvent.SwitchedToFacade, OnFacadeWillDieEvent);

        _activePlayToyChangeListenerToken = ((RefreshableVmBase)Facade.PlayToysManager).ObservePropertyChanged().Where(args => args.EventArgs.PropertyName == nameof(Facade.PlayToysManager.ActivePlayToy))
            .Subscribe(availableCamerasArgs =>
            {
                _activePlayToyChangeListenerToken.Dispose();
                TerminateCommand(cancelToken);
            });

        _stopPlaybackListenerToken = ((RefreshableVmBase)Facade.PlayToysManager).ObservePropertyChanged().Where(args => args.EventArgs.PropertyName == nameof(Facade.PlayToysManager.PlaybackInProgress)).Subscribe(_ =>
        {
            if (!Facade.PlayToysManager.PlaybackInProgress)
            {
                _stopPlaybackListenerToken.Dispose();
                TerminateCommand(cancelToken);
            }
        });

        _listenForAdvanceNext = Facade.EventAggregator.GetEvent<OnAdvanceNextEvent>().Subscribe(_ =>
        {
            // The scan resumes after _lastTargetIndex, so each event moves forward through the
            // list and returns to the start only via the remeasure step.
            var feats = CurrentMeasurementTarget();
            if (!feats.Any())
            {
                TerminateCommand(cancelToken);
                return;
            }

            if (_retryCount >= _maxRetries)
            {
                TerminateCommand(cancelToken);
                return;
            }

            _lastTargetIndex = feats.Keys.First();
            SetNextMeasurementTarget(feats.Values.First(), _inst, cancelToken);
        });

        SetNextMeasurementTarget(feats.Values.First(), _inst, cancelToken);
        _lastTargetIndex = feats.Keys.First();
        // Blocks the calling thread; all further work happens in the event handlers until one of
        // them terminates.
        _waiter.WaitOne();
    }

    private SortedList<int, IMeasurementTarget> CurrentMeasurementTarget()
    {
        var feats = BuildingExtensionMethods.GetMeasurementFeaturesCubbies(Facade);

        var listToytoOrder = new HashSet<IMeasurementTarget>();
        for (int i = _lastTargetIndex == -1 ? 0 : _lastTargetIndex + 1; i < feats.Count; i++)
        {
            var c = feats[i];

            // Every cubby scanned is expected to have a play toy view model; the null-forgiving
            // access throws otherwise.
            var toyVm = Facade.ViewModelManager.ViewModelForToy(c.Data) as IPlayToyViewModel;
            var toy = toyVm!.GetToy();

            if (toy is PlayMeasurementTarget playMeas && !listToytoOrder.Any())
            {
                var measurableToy = playMeas.GetMeasurementTarget();
                // A target without a tolerance view model counts as not out of tolerance and is
                // passed over.
                if ((Facade.ViewModelManager.ViewModelForToy((Toy)measurableToy!) as IMeasurementTargetViewModel)?.ToleranceState != MeasurementTargetToleranceState.OutOfTolerance)
                    continue;

                listToytoOrder.Add(measurableToy);
                // The target is kept only if its measurement-order cubby is in the list and its
                // play toy is not skipped; otherwise the scan goes on.
                if (!GetTargets(listToytoOrder, feats).Any())
                {
                    listToytoOrder.Clear();
                    continue;
                }
                break;
            }

            if (toy is PlayRemeasureOutOfTolerance)
            {
                // Reaching the remeasure step starts another pass. With a limit of 2, the count
                // goes from -1 to 0, restarts, goes to 1, restarts, then reaches 2, where the scan
                // stops with no target.
                _retryCount++;
                if (_retryCount >= _maxRetries)
                    break;

                _lastTargetIndex = -1;
                // i becomes -1 and the continue increments it to 0, so the next pass starts at the
                // first cubby.
                i = _lastTargetIndex;
                continue;
            }
        }

        return GetTargets(listToytoOrder, feats);
    }
    private SortedList<int, IMeasurementTarget> GetTargets(HashSet<IMeasurementTarget> toysToOrder, List<Cubby> cubbies)
    {
        // Maps each target to its measurement-order cubby and drops those whose cubby is not in
        // the list or whose play toy view model is missing or skipped. The rest are keyed by cubby
        // index, so First returns the earliest. From CurrentMeasurementTarget the set holds at
        // most one target, so ToDictionary meets no duplicate key.
        return new SortedList<int, IMeasurementTarget>(toysToOrder.Select(t => (target: t, cubby: BuildingExtensionMethods.GetMeasurementOrderCubbyForMeasurementTarget(Facade, t)))
            .Select(a => (cek: a, index: cubbies.IndexOf(a.cubby!)))
            .Where(a => a.index > -1)
            .Select(a => (cen: a, playToyVm: Facade.ViewModelManager.ViewModelForToy(a.cek!.cubby.Data) as IPlayToyViewModel))
            .Where(a => a.playToyVm?.Skip == false)
            .Select(a => (Index: a.cen.index, Target: a.cen.cek!.target))
            .ToDictionary(o => o.Index, o => o.Target));
    }

    private void SetNextMeasurementTarget(IMeasurementTarget measTgt, Instrument inst, CancellationToken cancelToken)
    {
        ICommandBase command = null;

        // In-tolerance measurements under the target are passed to the remeasure command; null
        // when there are none.
        var goodFeats = FilterInToleranceFeatureMeasurements((Toy)measTgt);
        command = new RemeasureCommand(Facade, new List<Toy> { (Toy)measTgt }, true, false, true, goodFeats);
        DoNestedCommand(command, cancelToken);

        // The mode is switched off only while the target is set, then back on, and the
        // previous-target command re-evaluates whether it can run.
        Facade.State.RemeasureOutOfToleranceMode = false;
        command = new SetMeasurementTargetCommand(Facade, inst, measTgt, false, false);
        command.Do(cancelToken);
        Facade.State.RemeasureOutOfToleranceMode = true;
        Facade.PlayToysManager.PreviousPlayTarget.RaiseCanExecuteChanged();
        var tmpRetryCount = _retryCount;

        _lastCurrentMeasurementTarget.Clear();
        _lastCurrentMeasurementTarget.Add(measTgt, tmpRetryCount);
    }

    private List<Toy>? FilterInToleranceFeatureMeasurements(Toy candidateforFilter)
    {
        // Stays null unless some in-tolerance GeometryConstruction is found; children of other
        // types are ignored.
        List<Toy>? goodFeats = null;
        foreach (var playable in candidateforFilter.GetChildToysOfTypeAndDrillContainers<IMeasurementTarget>().ToList())
        {
            if (playable is GeometryConstruction constructionVm)
            {
                if ((Facade.ViewModelManager.ViewModelForToy(constructionVm) as IMeasurementTargetViewModel)?.ToleranceState != MeasurementTargetToleranceState.InTolerance)
                {
                    continue;
                }
                goodFeats ??= new List<Toy>();
                var measuredToys = constructionVm.GetMeasuredToys();
                goodFeats.AddRange(measuredToys);
                continue;
            }
        }
        return goodFeats;
    }

    private async Task OnFacadeWillDieEvent(object param)
    {
        // Switches concerning any other facade are ignored.
        if (param != Facade)
            return;

        TerminateCommand();
        _facadeChangedToken.Dispose();
    }

    private void TerminateCommand(CancellationToken cancelToken = default)
    {
        // Null-conditional disposals let this run when Do ends early, before the subscriptions
        // exist.
        _listenForAdvanceNext?.Dispose();
        _activePlayToyChangeListenerToken?.Dispose();
        _facadeChangedToken?.Dispose();
        _stopPlaybackListenerToken?.Dispose();
        _lastCurrentMeasurementTarget.Clear();
        Facade.State.RemeasureOutOfToleranceMode = false;
        Facade.PlayToysManager.PreviousPlayTarget.RaiseCanExecuteChanged();
        // Passes a null target for the instrument as a nested command, then sets the waiter so Do
        // returns.
        var setPartCmd = new SetMeasurementTargetCommand(Facade, _inst, null, false, false);
        DoNestedCommand(setPartCmd, cancelToken);
        _waiter.Set();
    }

    /// <summary>
    /// Nested commands are undone newest first. The list itself keeps its order, so every Undo
    /// runs them the same way.
    /// </summary>
    public override void Undo()
    {
        foreach (var cmd in Enumerable.Reverse(_nestedCommands))
        {
            cmd.Undo();
        }
    }
}
