/*
 * Keeps an observable list of per-point wrapper view models in step with the auto-measure points
 * that the toy reports. The constructor gives a CollectionMirror the toy's GetAutoMeasurePoints
 * method and this object as its IMirrorCollection, and then fills the list once. Each
 * ProcessorRefresh repeats that update. Through the interface members, the mirror reads the
 * current wrappers (MirroredObjects), maps each wrapper back to its point (GetOriginal), and
 * applies changes (UpdateMirrored). UpdateMirrored rebuilds the whole list while
 * collection-changed events on the UI thread are switched off, and switches them back on
 * afterwards.
 */
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using System.Linq;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    public class AutoMeasurePointsCollectionViewModel : RefreshableVmBase, IMirrorCollection<AutoMeasurePoints, AutoMeasurePointsInCollectionViewModel>
    {
        private readonly IFacade _facade;
        private readonly PlayAutoMeasureToys _toy;
        private readonly SafeObservableCollection<AutoMeasurePointsInCollectionViewModel> _autoMeasurePointsVms;
        private readonly CollectionMirror<AutoMeasurePoints, AutoMeasurePointsInCollectionViewModel> _cm;

        public SafeObservableCollection<AutoMeasurePointsInCollectionViewModel> AutoMeasurePointsVms { get { return _autoMeasurePointsVms; } }

        public AutoMeasurePointsCollectionViewModel(IFacade facade, PlayAutoMeasureToys toy)
        {
            _facade = facade;
            _toy = toy;
            _autoMeasurePointsVms = new SafeObservableCollection<AutoMeasurePointsInCollectionViewModel> { NeverOnUiThread = false };

            // A method group is passed, not a list, so every update reads the toy's points as they
            // are at that moment.
            _cm = new CollectionMirror<AutoMeasurePoints, AutoMeasurePointsInCollectionViewModel>(toy.GetAutoMeasurePoints, this);
            // Filling the list here means it already has content before the first refresh.
            _cm.UpdateMirroredCollection();
        }

        public override void ProcessorRefresh()
        {
            _cm.UpdateMirroredCollection();
        }

        /// <summary>
        /// A wrapper is matched back to the point its inner view model was built for, through that
        /// view model's Toy.
        /// </summary>
        public AutoMeasurePoints GetOriginal(AutoMeasurePointsInCollectionViewModel mirrorObj)
        {
            return mirrorObj.ViewModel.Toy;
        }
        
        public void UpdateMirrored(List<AutoMeasurePoints> toMirror, IEnumerable<AutoMeasurePointsInCollectionViewModel> toRemove)
        {
            PauseCollectionChangedUpdates();
            // The merged list must be built before Clear, because GetCurrentViewModels reads the
            // existing wrappers through MirroredObjects. Clearing first would drop every wrapper
            // that is kept.
            List<AutoMeasurePointsInCollectionViewModel> newViewModelList = GetCurrentViewModels(toMirror, toRemove);
            _autoMeasurePointsVms.Clear();
            _autoMeasurePointsVms.AddRange(newViewModelList);
            ResumeCollectionChangedUpdates();
        }

        /// <summary>
        /// Each access returns a new snapshot list, so callers can enumerate it while the
        /// observable collection is being cleared and refilled.
        /// </summary>
        public IList<AutoMeasurePointsInCollectionViewModel> MirroredObjects => CreateCachedList();

        /// <summary>
        /// Takes the current wrappers, appends new wrappers for the points to add, and drops those
        /// listed in toRemove. List.Remove removes the first equal item and ignores items that are
        /// absent. The result is sorted by the position of each point's first holder in its parent.
        /// </summary>
        private List<AutoMeasurePointsInCollectionViewModel> GetCurrentViewModels(List<AutoMeasurePoints> toMirror, IEnumerable<AutoMeasurePointsInCollectionViewModel> toRemove)
        {
            var currentViewModels = MirroredObjects.ToList();
            currentViewModels.AddRange(GetViewModels(toMirror));
            foreach (var viewModelInCollectionViewModel in toRemove)
            {
                currentViewModels.Remove(viewModelInCollectionViewModel);
            }
            // OrderBy is stable, so ties keep existing-then-new order. For example, existing
            // holders at indexes 2 and 0 plus a new one at 1 come out as 0, 1, 2.
            return currentViewModels.OrderBy(vm => GetOriginal(vm).GetFirstHolderOfMe().IndexInParent()).ToList();
        }

        private List<AutoMeasurePointsInCollectionViewModel> GetViewModels(List<AutoMeasurePoints> toMirrorList)
        {
            var ret = new List<AutoMeasurePointsInCollectionViewModel>();
            foreach (var toPoint in toMirrorList)
            {
                // The cast throws InvalidCastException if GetViewModel returns any other view
                // model type.
                var viewModel = (AutoMeasurePointsViewModel)toPoint.GetViewModel(_facade);
                ret.Add(new AutoMeasurePointsInCollectionViewModel(_facade, viewModel, _toy));
            }
            return ret;
        }

        private List<AutoMeasurePointsInCollectionViewModel> CreateCachedList()
        {
            return _autoMeasurePointsVms.ToList();
        }

        private void ResumeCollectionChangedUpdates()
        {
            _autoMeasurePointsVms.ShutOffCollectionChangedEventsOnUiThread = false;
        }

        private void PauseCollectionChangedUpdates()
        {
            _autoMeasurePointsVms.ShutOffCollectionChangedEventsOnUiThread = true;
        }
    }
}
