/*
 * Keeps the toasts shown over the graphics: HeadsUp toasts go in TopSlices and all others in
 * Slices. Show and kill requests arrive as aggregator events on background threads and are
 * serialized by _eventLocker. Each toast with a duration gets a timer that kills it, and killing
 * marks the toast Done and removes it 1.5 seconds later. Both lists are cleared when the facade is
 * regenerated, and under unit tests no events are subscribed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;
using Prism.Commands;
using Prism.Events;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Settings; using GARSALIA.Core;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Settings.Base;

namespace UI.Graphics3D.ViewModels
{
    public class ToastOverlayViewModel : GarsaliaLightVmBase, IToastOverlayViewModel
    {
        private static readonly GARSALIA.Logging.ILogIt logger = GARSALIA.Logging.LogItFactory.Instance.GetLogger("ToastOverlayViewModel");
        public SafeObservableCollection<ShowToastPayload> Slices { get; } = new SafeObservableCollection<ShowToastPayload> { NeverOnUiThread = false };
        public SafeObservableCollection<ShowToastPayload> TopSlices { get; } = new SafeObservableCollection<ShowToastPayload> { NeverOnUiThread = false };

        private readonly IDisposable _didGenerateFacadeEventToken;
        private readonly IDisposable _showToastEventToken;
        private readonly IDisposable _killToastEventToken;
        private readonly object _eventLocker = new object();

        public ToastOverlayViewModel()
        {
            // The dispose path checks the same flag, because the tokens stay null when running
            // under unit tests.
            if (!Globals.InUnitTest)
            {
                _showToastEventToken = Aggregator.GetEvent<ShowToastEvent>().Subscribe(ShowToast, ThreadOption.BackgroundThread);
                _killToastEventToken = Aggregator.GetEvent<KillToastEvent>().Subscribe(KillToastEvent, ThreadOption.BackgroundThread);
                _didGenerateFacadeEventToken = Notifier.RegisterAppEvent(AppProjectEvent.DidGenerateFacade, OnDidGenerateFacadeEvent);
            }
        }

        protected override void OnDispose()
        {
            if (!Globals.InUnitTest)
            {
                _showToastEventToken.Dispose();
                _killToastEventToken.Dispose();

                _didGenerateFacadeEventToken.Dispose();
            }

            base.OnDispose();
        }

        public bool ToastShownForObject(object toChk)
        {
            return Slices.Any(slice => slice.ToastID == toChk);
        }

        /// <summary>
        /// Searches only Slices. A status toast matches only when its StatusTypeId equals
        /// optionalParameter, and any other toast matches only when no parameter is given. So
        /// RemoveToast(id, 3) removes a status toast with that id and type 3, while RemoveToast(id)
        /// skips status toasts. Removal is immediate, without the delay KillToast uses.
        /// </summary>
        public void RemoveToast(object toastId, int? optionalParameter = default(int?))
        {
            var removeS = Slices.FirstOrDefault(slice =>
                (slice is IRemoveableStatusToast statusToast
                    ? statusToast.StatusTypeId == optionalParameter
                    : !optionalParameter.HasValue) &&
                slice.ToastID == toastId);

            if (removeS == null)
            {
                return;
            }

            removeS.Done = true;
            removeS.RaisePropertyChanged("Done");
            Slices.Remove(removeS);
        }

        /// <summary>
        /// Any severity other than these three is always shown.
        /// </summary>
        private bool IsToastWanted(IToast toast)
        {
            var settings = OverwriteSettingsProfile<ApplicationSettings>.Instance;
            switch (toast.Severity)
            {
                case ToastSeverity.Notification:
                    return settings.EnableToastNotification;
                case ToastSeverity.Status:
                    return settings.EnableToastStatus;
                case ToastSeverity.Warning:
                    return settings.EnableToastWarning;
                default:
                    return true;
            }
        }

        private void ShowToast(ShowToastPayload newModel)
        {
            if (newModel == null)
            {
                return;
            }

            lock (_eventLocker)
            {
                // HeadsUp toasts are shown regardless of the user's toast settings.
                if (!IsToastWanted(newModel) && newModel.Location != ToastLocation.HeadsUp)
                {
                    logger.Warn($"Toast suppressed: {newModel.Severity}, {newModel.ToastMessage}");
                    return;
                }

                var theToaster = Slices;
                if (newModel.Location == ToastLocation.HeadsUp)
                {
                    theToaster = TopSlices;
                }

                // A zero duration means the toast stays until it is killed, replaced or popped.
                // The timer starts before the duplicate check, so a replacing toast still expires
                // on its own duration.
                if (newModel.ToastDuration != TimeSpan.Zero)
                {
                    newModel.StartTimer = new Timer(newModel.ToastDuration.TotalMilliseconds);
                    newModel.StartTimer.Elapsed += (sender, args) => KillToast(newModel, theToaster);
                    newModel.StartTimer.Start();
                }

                var blotedOut = false;
                if (newModel.ToastID != null)
                {
                    // A toast with the same ID is replaced in place; when both toasts are status
                    // toasts, the StatusTypeId must match too. The old toast's pending timers are
                    // stopped, and the new toast takes its index and is flagged ShouldRefresh.
                    foreach (var toastSlice in theToaster)
                    {
                        var statusTypeCheck = true;
                        if (toastSlice is IRemoveableStatusToast && newModel is IRemoveableStatusToast)
                        {
                            statusTypeCheck = (toastSlice as IRemoveableStatusToast).StatusTypeId == (newModel as IRemoveableStatusToast).StatusTypeId;
                        }

                        if (toastSlice.ToastID == newModel.ToastID && statusTypeCheck)
                        {
                            toastSlice.StopTimer?.Stop();
                            toastSlice.StartTimer?.Stop();
                            theToaster[theToaster.IndexOf(toastSlice)] = newModel;
                            newModel.ShouldRefresh = true;
                            newModel.RaisePropertyChanged("ShouldRefresh");
                            blotedOut = true;
                            break;
                        }
                    }
                }

                if (!blotedOut)
                {
                    // HeadsUp toasts go to the top of their list so the newest is first, while
                    // normal toasts are appended.
                    if (theToaster != Slices)
                    {
                        theToaster.Insert(0, newModel);
                    }
                    else
                    {
                        theToaster.Add(newModel);
                    }
                }
            }
        }

        private void KillToastEvent(object toastID)
        {
            lock (_eventLocker)
            {
                // A null ID kills nothing; otherwise every toast with that ID in either list is
                // killed.
                if (toastID == null)
                {
                    return;
                }

                //const the .toList to avoid exceptions during enumeration
                var topKills = TopSlices.Where(s => s.ToastID == toastID).ToList();
                foreach (var slice in topKills)
                {
                    KillToast(slice, TopSlices);
                }

                var kills = Slices.Where(s => s.ToastID == toastID).ToList();
                foreach (var slice in kills)
                {
                    KillToast(slice, Slices);
                }
            }
        }

        private void KillToast(ShowToastPayload toast, SafeObservableCollection<ShowToastPayload> theToaster)
        {
            // Marking the toast Done first lets the view react, while removal waits 1.5 seconds on
            // a timer that stops itself on its first tick. When this is reached from a StartTimer,
            // it runs on a thread-pool thread.
            toast.StartTimer?.Stop();
            toast.Done = true;
            toast.RaisePropertyChanged("Done");

            toast.StopTimer = new Timer(TimeSpan.FromSeconds(1.5).TotalMilliseconds);
            toast.StopTimer.Elapsed += (s, e) =>
            {
                toast.StopTimer.Stop();
                theToaster.Remove(toast);
            };

            toast.StopTimer.Start();
        }

        /// <summary>
        /// Regenerating the facade discards every toast at once, without marking them Done.
        /// </summary>
        public async Task OnDidGenerateFacadeEvent(object param)
        {
            Slices.Clear();
            TopSlices.Clear();
        }

        public DelegateCommand<ShowToastPayload> OnPopToast
        {
            get

            {
                // Each read builds a new command. Popping removes the toast at once from whichever
                // list holds it, with no Done step.
                return new DelegateCommand<ShowToastPayload>(value =>
                {
                    if (Slices.Contains(value))
                    {
                        Slices.Remove(value);
                    }

                    if (TopSlices.Contains(value))
                    {
                        TopSlices.Remove(value);
                    }
                });
            }
        }
    }

}
