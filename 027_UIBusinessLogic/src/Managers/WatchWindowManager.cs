/*
 * Keeps a process-wide registry of watch window view models, grouped by the WatchWindowToy each
 * one shows, and routes instrument events to them. Show opens a pane through the workspace manager
 * and registers the view model only when the pane was added. The close methods close the pane and
 * drop the entry, removing a toy's key once its list is empty. Lookups by toy or by instrument
 * compare references, and the instrument-based methods work on a copied list so windows can be
 * closed while iterating.
 */
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.BusinessLogic.ViewModels.Toys;

namespace UI.BusinessLogic.Managers
{
    public static class WatchWindowManager
    {
        /// <summary>
        /// One toy can map to several view models. Compound check-and-change steps lock the
        /// dictionary itself.
        /// </summary>
        private static readonly GarsaliaThreadSafeDictionary<WatchWindowToy, List<WatchWindowViewModel>> WatchWindowLookup = new GarsaliaThreadSafeDictionary<WatchWindowToy, List<WatchWindowViewModel>>();

        public static async void Show(WatchWindowToy toy, IFacade facade)
        {
            // A toy with no instrument opens no window.
            if (toy?.GetInstrument() == null)
                return;

            var wwViewModel = new WatchWindowViewModel(facade, toy);

            var wm = IoC.Current.Container.GetInstance<IWorkspaceManager>();
            // When the workspace manager declines the pane, the view model is neither registered
            // nor updated.
            if (wm.AddPane(PaneType.WatchWindow, wwViewModel, toy))
            {
                PositionAndShowWindow(wwViewModel);
            }
        }

        private static void PositionAndShowWindow(WatchWindowViewModel wwViewModel)
        {
            lock(WatchWindowLookup)
            {
                if(WatchWindowLookup.ContainsKey(wwViewModel.Toy))
                    WatchWindowLookup[wwViewModel.Toy].Add(wwViewModel);
                else
                    WatchWindowLookup.Add(wwViewModel.Toy, new List<WatchWindowViewModel> { wwViewModel });
            }
            // The first probe update is pushed once the view model is registered, outside the
            // lock.
            wwViewModel.ReceiveProbeUpdate();
        }

        public static void CloseWatchWindows(Instrument toy)
        {
            var myWindows = MyWatchWindows(toy);
            foreach (var wwvm in myWindows)
            {
                CloseWatchWindow(wwvm);
            }
        }

        public static void CloseWatchWindow(WatchWindowToy toy)
        {
            CloseWatchWindow(FindMyWindowModel(toy));
        }

        public static void CloseWatchWindow(WatchWindowViewModel vm)
        {
            if (vm != null)
            {
                var wm = IoC.Current.Container.GetInstance<IWorkspaceManager>();
                // The pane is closed even when the view model is not in the registry.
                wm.CloseTransientPane(vm);

                lock (WatchWindowLookup)
                {
                    if (WatchWindowLookup.ContainsKey(vm.Toy))
                    {
                        var removeMe = WatchWindowLookup[vm.Toy].FirstOrDefault(wwvm => wwvm == vm);
                        if (removeMe != null)
                        {
                            WatchWindowLookup[vm.Toy].Remove(removeMe);
                            // An emptied list drops the toy's key, so a present key means the toy
                            // has at least one window.
                            if (WatchWindowLookup[vm.Toy].Count == 0)
                                WatchWindowLookup.Remove(vm.Toy);
                        }
                    }
                }
            }
        }

        public static void NotifyWindowThatToyHasChanged(WatchWindowToy wwToy)
        {
            var toUpdate = FindMyWindowModel(wwToy);
            // Only the first view model found for the toy gets the refresh, and none found means
            // no call.
            toUpdate?.Facade.RequestRefresh(toUpdate);
        }

        public static double? GetCurrentDeltaInDisplayButWithoutOffsets(WatchWindowToy toy, WatchWindowComponent component)
        {
            var watchWindow = FindMyWindowModel(toy);
            // Null means there is no window for this toy. An unknown component value throws
            // InvalidOperationException.
            if (watchWindow == null)
                return null;

            switch (component)
            {
                case WatchWindowComponent.X:
                    return watchWindow.DeltaXDisplay;
                case WatchWindowComponent.Y:
                    return watchWindow.DeltaYDisplay;
                case WatchWindowComponent.Z:
                    return watchWindow.DeltaZDisplay;
                case WatchWindowComponent.Mag:
                    return watchWindow.DeltaMagDisplay;
                case WatchWindowComponent.R:
                    return watchWindow.DeltaRDisplay;
                case WatchWindowComponent.Theta:
                    return watchWindow.DeltaThetaDisplay;
                default:
                    throw new System.InvalidOperationException();
            }
        }

        public static void RefreshInstrumentName(Instrument inst)
        {
            var toUpdateWindows = MyWatchWindows(inst);
            foreach(var watchWindow in toUpdateWindows)
            {
                // Each window of the instrument re-reads its header and then reprocesses its probe
                // data.
                watchWindow.RaisePropertyChanged("WindowHeaderString");
                watchWindow.ProcessProbeUpdate();
            }
        }

        public static void ReceiveProbeUpdate(Instrument inst)
        {
            var toUpdateWindows = MyWatchWindows(inst);
            foreach (var watchWindow in toUpdateWindows)
            {
                watchWindow.ReceiveProbeUpdate();
            }
        }

        public static void SetValid(Instrument instrument, bool isValid, bool minimize=false)
        {
            var toUpdateWindows = MyWatchWindows(instrument);
            if (toUpdateWindows.Any())
            {
                foreach (var wwvm in toUpdateWindows)
                {
                    wwvm.SetValid(isValid);
                }
            }
        }

        private static WatchWindowViewModel FindMyWindowModel(WatchWindowToy toy)
        {
            // Flattens all lists and returns the first view model whose Toy is this exact object,
            // or null.
            return WatchWindowLookup.Values.SelectMany(w=>w).FirstOrDefault(vm => ReferenceEquals(vm.Toy, toy));
        }

        private static List<WatchWindowViewModel> MyWatchWindows(Instrument inst)
        {
            if (inst == null)
                return new List<WatchWindowViewModel>();

            // Matches toys whose instrument is the same object. ToList copies the result so
            // callers can close windows, which edits the registry, while iterating.
            return WatchWindowLookup.Where(k => ReferenceEquals(k.Key.GetInstrument(), inst)).SelectMany(k => k.Value).ToList();
        }

        private static void RemoveAllWatchWindows()
        {
            // Close all windows
            var removalList = WatchWindowLookup.Keys.ToList();
            foreach (var watchWindowToy in removalList)
            {
                // Each toy's list is copied before closing, because closing removes view models
                // from that list.
                var wwWinList = WatchWindowLookup[watchWindowToy].ToList();
                foreach (var watchWindowVm in wwWinList)
                {
                    CloseWatchWindow(watchWindowVm.Toy);
                }
            }
            // Make sure done
            WatchWindowLookup.Clear();
        }
    }
}
