using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using Prism.Commands;
using Prism.Events;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Managers
{
    /// <summary>
    /// Keeps the active step of the building's play list and runs steps: from the beginning, the
    /// next or the previous one. Steps whose view model is flagged Skip are passed over.
    /// </summary>
    public class PlayToysManager : RefreshableVmBase, IPlayToysManager
    {
        private readonly IFacade _facade;
        private readonly SubscriptionToken _toyRenamedToken;
        private PlayToy _activePlayToy;
        private bool _playbackInProgress;

        public PlayToysManager(IFacade facade)
        {
            _facade = facade;
            MenuItemBase = new PlayActionMenuItem(() => Strings.Play_Action);
            PlayFromBeginningTarget = new DelegateCommand(PlayFromBeginning, () => FirstUnskipped(PlayToys) != null);
            // Remeasuring out-of-tolerance targets only goes forward (RemeasureOutOfToleranceCommand
            // refreshes this as it turns the mode on and off).
            PreviousPlayTarget = new DelegateCommand(PlayPrevious, () => !_facade.State.RemeasureOutOfToleranceMode && GetPreviousUnskippedPlayToy() != null);
            NextPlayTarget = new DelegateCommand(PlayNext, () => GetNextUnskippedPlayToy(true) != null);
            // The Actions tab shows the active play list's name: each SPC context brings its own
            // play list, and the list may be renamed.
            _facade.SPCManager.SPCContextChanged += OnSPCContextChanged;
            _toyRenamedToken = _facade.EventAggregator.GetEvent<ToyRenamedEvent>().Subscribe(OnToyRenamed);
        }

        public PlayList ActivePlayList => _facade?.Building?.ActivePlayList;

        public ICubbyViewModel PlayListCubbyViewModel =>
            ActivePlayList == null ? null : _facade.ViewModelManager.ViewModelForCubby(ActivePlayList.GetFirstHolderOfMe());

        /// <summary>
        /// Null once the active step is no longer in the play list.
        /// </summary>
        public PlayToy ActivePlayToy => _activePlayToy != null && PlayToys.Contains(_activePlayToy) ? _activePlayToy : null;

        public IPlayActionMenuItem MenuItemBase { get; }

        public DelegateCommand PlayFromBeginningTarget { get; }
        public DelegateCommand PreviousPlayTarget { get; }
        public DelegateCommand NextPlayTarget { get; }

        public bool PlaybackInProgress
        {
            get => _playbackInProgress;
            set
            {
                _playbackInProgress = value;
                RaisePropertyChanged();
                UpdateCanPlayNextPrevious();
            }
        }

        public PlayToy CurrentlyPlayingToy { get; set; }

        public bool IgnoreSetActivePlaytoy { get; set; }

        public string TitleForActionPane => ActivePlayList?.Name ?? Strings.Playlist;

        private IList<PlayToy> PlayToys => ActivePlayList?.GetPlayToys() ?? new List<PlayToy>();

        /// <summary>
        /// While out-of-tolerance targets are remeasured, the list stays on its remeasure step and
        /// the advance goes to the running RemeasureOutOfToleranceCommand, which sets the next
        /// target.
        /// </summary>
        public void PlayNext()
        {
            if (_facade.State.RemeasureOutOfToleranceMode)
            {
                _facade.EventAggregator.GetEvent<OnAdvanceNextEvent>().Publish(null);
                return;
            }
            Play(GetNextUnskippedPlayToy(true));
        }

        public void PlayPrevious() => Play(GetPreviousUnskippedPlayToy());

        private void PlayFromBeginning()
        {
            var first = FirstUnskipped(PlayToys);
            if (first == null) return;

            PlaybackInProgress = true;
            new RunPlayToyCommand(_facade, first, false).Run();
        }

        /// <summary>
        /// Runs just this step, as the user stepping through the list does.
        /// </summary>
        private void Play(PlayToy playToy)
        {
            if (playToy != null)
                new RunPlayToyCommand(_facade, playToy, true).Run();
        }

        public void UpdateCanPlayNextPrevious()
        {
            PlayFromBeginningTarget.RaiseCanExecuteChanged();
            PreviousPlayTarget.RaiseCanExecuteChanged();
            NextPlayTarget.RaiseCanExecuteChanged();
        }

        public void SetActivePlayToy(PlayToy playToy)
        {
            if (IgnoreSetActivePlaytoy || playToy == _activePlayToy) return;

            var old = _activePlayToy;
            _activePlayToy = playToy;
            // The view models show IsActive, so both the old and the new step are told.
            foreach (var toy in new[] { old, playToy }.Where(t => t != null))
                _facade.ViewModelManager.ViewModelForToy(toy)?.RaisePropertyChanged("IsActive");
            RaisePropertyChanged(nameof(ActivePlayToy));
            UpdateCanPlayNextPrevious();
        }

        public PlayToy GetNextPlayToyForData(MetrologyBuildingToy dataToy)
        {
            if (dataToy == null) return null;

            // Searched from the step after the active one, then from the start of the list.
            var toys = PlayToys;
            int start = ActivePlayToy == null ? 0 : toys.IndexOf(ActivePlayToy) + 1;
            return toys.Skip(start).Concat(toys.Take(start)).FirstOrDefault(t => DataOf(t) == dataToy);
        }

        /// <summary>
        /// The first step after the active one that is not skipped. With no active step only a
        /// manual advance starts at the top of the list; automatic advancing then gives null.
        /// </summary>
        public PlayToy GetNextUnskippedPlayToy(bool advancedManually = false)
        {
            var toys = PlayToys;
            var active = ActivePlayToy;
            if (active == null && !advancedManually) return null;

            return FirstUnskipped(active == null ? toys : toys.Skip(toys.IndexOf(active) + 1));
        }

        private PlayToy GetPreviousUnskippedPlayToy()
        {
            var toys = PlayToys;
            var active = ActivePlayToy;
            return active == null ? null : FirstUnskipped(toys.Take(toys.IndexOf(active)).Reverse());
        }

        public PlayMeasurementTarget GetFirstPlayMeasurementTargetForTarget(IMeasurementTarget target) =>
            target == null ? null : PlayToys.OfType<PlayMeasurementTarget>().FirstOrDefault(t => ReferenceEquals(t.GetData(), target));

        public void StopPlayback() => PlaybackInProgress = false;

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            if (_activePlayToy != null && ActivePlayToy == null)
                _activePlayToy = null;
            UpdateCanPlayNextPrevious();
        }

        private void OnSPCContextChanged(object sender, System.EventArgs e) => RaisePropertyChanged(nameof(TitleForActionPane));

        private void OnToyRenamed(Toy toy)
        {
            if (toy == ActivePlayList)
                RaisePropertyChanged(nameof(TitleForActionPane));
        }

        protected override void OnDispose()
        {
            _facade.SPCManager.SPCContextChanged -= OnSPCContextChanged;
            _toyRenamedToken.Dispose();
            _playbackInProgress = false;
            _activePlayToy = null;
            CurrentlyPlayingToy = null;
            base.OnDispose();
        }

        private PlayToy FirstUnskipped(IEnumerable<PlayToy> toys) =>
            toys.FirstOrDefault(t => (_facade.ViewModelManager.ViewModelForToy(t) as IPlayToyViewModel)?.Skip != true);

        private static Toy DataOf(PlayToy playToy) => playToy.GetPrescribedChild(PrescribedChild.Data)?.GetToy();
    }
}
