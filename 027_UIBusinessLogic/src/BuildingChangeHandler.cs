using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Extensions;
using GARSALIA.Data.Metrology.GDT;
using static GARSALIA.Data.Metrology.ProviderStubHub;
using GARSALIA.Geometry;
using GARSALIA.GraphicsPanes;
using GARSALIA.Logging;
using Prism.Commands;
using Prism.Events;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Backplane;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;

namespace UI.BusinessLogic
{
    public class BuildingChangeHandler : IBuildingChangeHandler, INotifyPropertyChanged
    {
        private readonly IFacade                              _facade;
        private readonly ComputeEngine                        _computeEngine;
        private readonly HashSet<IToyViewModel> _vmsToGraphicallyUpdate = new HashSet<IToyViewModel>();              // VMs to update in the graphics pane
        private readonly HashSet<IToyViewModel> _vmsToRefresh           = new HashSet<IToyViewModel>();            // VMs to update celltemplate for DataGrid
        private readonly HashSet<IToyViewModel> _vmsDeleted             = new HashSet<IToyViewModel>();              // VMs to delete
        private readonly HashSet<Cubby> _cubbiesDeleted           = new HashSet<Cubby>();            // Cubbies for deleted VMs
        private          DelegateCommand                      _onRequestDirtSweep;
        private          bool                                 _wasSweepCancelled;

        public event ToyViewModelSwappedHandler OnToyViewModelSwapped;

        // subscribed to by DifferentViewerFeature.BalloonGenerateInteraction
        public event MeasurementTargetUpdatedHandler OnMeasurementTargetUpdated;

        public BuildingChangeHandler(IFacade facade)
        {
            _facade = facade;
            _computeEngine = _facade.Building.ComputeEngine;
        }

#region Events and Event Handlers
        public event PropertyChangedEventHandler PropertyChanged;
#endregion Events and Event Handlers

        private void RaisePropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

#region Methods: public
        public void SetQueueHandler(NQueue<BuildingNotification> queue)
        {
            queue.SetHandler(HandleBuildingChanges);
        }
#endregion Methods: public

#region Methods: private

        private static IEventAggregator Aggregator => IoC.Current.Container.GetInstance<IEventAggregator>();

        // called when building packets are queued on NQueue<BuildingNotification>
        private void HandleBuildingChanges(List<BuildingNotification> packets)
        {
            var needsGraphicsSelectionUpdated = false;
            var needsRefreshLock = false;

            foreach (var packet in packets)
            {
                // ----- insert/attach
                if (packet is CubbyInserted cubbyInserted)
                {
                    var toy    = cubbyInserted.InsertedCubbiesToy;
                    var cubby = cubbyInserted.InsertedCubby;

                    // when we insert a toy into a cubby that is in the tree, it wont have a viewmodel yet
                    // the wrapper call will see the hasviewmodel bit set, and call viewmodelmanager.handlecubbywrapped
                    // bringing that vm into the tree
                    if (ToyViewModelFactory.ShouldWrapToy(toy))
                        needsGraphicsSelectionUpdated = true;

                    ICubbyViewModel vm = CubbyViewModel.Factory(cubby, toy, _facade, cubbyInserted.IsCubbyFirstHolder, cubbyInserted.InsertedCubbyIndex);
                    if (vm != null)
                        vm.IsReference = !cubby.AmIFirstHolderOfToy(); // whenever toy becomes attached to cubby or attaches to a cubby, we need to update its reference or not
                }
                else if (packet is ToyAttachedToCubby ttcPacket)
                {
                    // we may already have addressed this in cubinserted above, check for existing vm before doing so
                    var cubby = ttcPacket.Cubby;
                    var existing = _facade.ViewModelManager.ViewModelForCubby(cubby);
                    if (existing != null)
                        continue;
                    
                    var toy    = ttcPacket.AttachedToy;
                    CubbyViewModel.Factory(cubby, toy, _facade, ttcPacket.IsCubbyFirstHolder, ttcPacket.IndexInNewParent);
                }
                else if (packet is ToyDetachedFromCubby tdfCubbyPacket)
                {
                    var toy               = tdfCubbyPacket.DetachedToy;
                    var remainingHolders = tdfCubbyPacket.RemainingHoldersOfDetachedToy;
                    // When other holders remain, the first remaining holder becomes the
                    // non-reference holder and all others are marked as references. For example,
                    // with holders A, B and C, A gets IsReference false and B and C get true.
                    var toyHasNoMoreHolders = !remainingHolders.Any();
                    if (!toyHasNoMoreHolders)
                    {
                        needsGraphicsSelectionUpdated = true;
                        var first = remainingHolders.FirstOrDefault();
                        foreach (var c in remainingHolders)
                        {
                            var r = _facade.ViewModelManager.ViewModelForCubby(c);
                            if (r != null)
                                r.IsReference = !ReferenceEquals(c, first);
                        }
                    }

                    var          cubby = tdfCubbyPacket.Cubby;
                    ICubbyViewModel cvm   = _facade.ViewModelManager.ViewModelForCubby(cubby); // IS it wrapped as nominal? Should only exist if wrapped
                    IToyViewModel  tvm   = null;
                    // The toy view model is deleted only when no holder is left. A toy still held
                    // elsewhere keeps its view model, and only the cubby view model goes.
                    if (cvm == null)
                    {
                        if (toyHasNoMoreHolders)
                            tvm = _facade.ViewModelManager.ViewModelForToy(toy);
                    }
                    else
                    {
                        if (toyHasNoMoreHolders)
                            tvm = cvm.ToyViewModel; // keep the toy ref for closed graphic/callout handling

                        cvm.Delete(); // REMEMBER kids. this is where the wand-vm comes to play/be cleared!
                    }

                    // this used to be set at the end in a blanket sweep, but now, we want 0 changes, and
                    // so this can be set/fired only if we deleted a ivtvm above
                    if (tvm == null)
                        continue;

                    _vmsDeleted.Add(tvm); // will get cleared at the top
                    // OnDeleted may need the facade. A view model found only through the manager
                    // may not have one set, so it is assigned first.
                    tvm.Facade ??= _facade;
                    tvm.OnDeleted();
                }
                else if (packet is CubbyRemoved cubbyRemoved)
                {
                    _cubbiesDeleted.Add(cubbyRemoved.RemovedCubby);
                }
                else if (packet is CubbyParentChanged cubbyParentChangedPacket)
                {
                    var cuvm = _facade.ViewModelManager.ViewModelForCubby(cubbyParentChangedPacket.cubbyBeingMoved);
                    if (cuvm == null)
                        continue;

                    // The same parent means a reorder within one node. A different parent requires
                    // removing the node and inserting it under the new parent's view model. When
                    // the new parent is a toy, the node goes under that toy's first holder.
                    if (ReferenceEquals(cubbyParentChangedPacket.newParent, cubbyParentChangedPacket.oldParent))
                    {
                        cuvm.TreeNodeParent.MoveChild(cuvm, cubbyParentChangedPacket.indexInNewParent);
                    }
                    else
                    {
                        cuvm.TreeNodeParent.RemoveChild(cuvm);
                        var parentCubby = cubbyParentChangedPacket.newParent is Toy toy ? toy.GetFirstHolderOfMe() : (Cubby) cubbyParentChangedPacket.newParent;
                        var parentVm = _facade.ViewModelManager.ViewModelForCubby(parentCubby);
                        int index    = cubbyParentChangedPacket.indexInNewParent;
                        parentVm.InsertCubbyVmInProperIndex(index, cuvm);

                        // Point view models are told of the reparent so they can update state that
                        // depends on their parent.
                        if (cubbyParentChangedPacket.toyBeingMoved is PointToy ptBeingMoved)
                            ((IsRespondToParentChanges)_facade.ViewModelManager.ViewModelForToy(ptBeingMoved)).OnParentChanged();
                    }
                }
                else if (packet is ToySwappedKeepingCubbiesThatHoldIt swapped)
                {
                    var oldToy = swapped.OldToy;
                    var newToy = swapped.NewToy;

                    // this is kind of misplaced...
                    if (oldToy is ICanBeDatum oldDatum)
                        _facade.WrappedDatumsMediator.RemoveAvailableDatum(oldDatum);

                    if (newToy is ICanBeDatum newDatum)
                        _facade.WrappedDatumsMediator.AddOrSetAvailableDatum(newDatum);


                    var newToyVm = _facade.ViewModelManager.ViewModelForToy(newToy);
                    var oldToyVm = _facade.ViewModelManager.ViewModelForToy(oldToy);

                    // Guarantee a Viewmodel for swaps to toys displayed anywhere in the Ingenia... even ones with no viewmodels yet.
                    // This is for cross-model and otherwise "same instance of toy that is not yet wrapped" scenarios
                    // which should no longer come up in multi-document mode.
                    if (ToyViewModelFactory.ShouldWrapToy(newToy))
                    {
                        // A view model can exist but be inactive, outside the tree. That one is
                        // reused before the factory creates a new one, to avoid two view models
                        // for one toy.
                        if (newToyVm == null)
                        {
                            // Check for viewmodels that are open but not in the tree:
                            newToyVm = _facade.ViewModelManager.FindActiveOrInactiveToyViewModel(newToy);

                            // New viewmodel with our factory if it still doesn't exist...
                            newToyVm ??= ToyViewModelFactory.WrapToy(newToy, _facade);

                            // Visibility is copied only when the packet asks for it and an old
                            // view model exists. Otherwise the factory default stays.
                            if (swapped.MatchVisibilityToOld && oldToyVm != null)
                                newToyVm.VisibilityState = oldToyVm.VisibilityState; // if showing/hidden, show/hide, else let the factory default visibility to what's right
                        }

                        // ToList snapshots the holders before the loop reassigns their
                        // ToyViewModel.
                        foreach (var c in swapped.NewToyHolders.Select(t => t.GetViewModel(_facade)).Where(c => !ReferenceEquals(c, null)).ToList())
                        {
                            c.ToyViewModel = newToyVm;
                            c.IsReference = !c.Cubby.AmIFirstHolderOfToy(); // whenever toys become swapped, we need to make sure the reference state gets updated
                        }

                        // The new callout takes the old one's expansion state and graphic settings
                        // slot. It is added before the old one is removed, so the settings are
                        // never left without the callout.
                        if (newToyVm is CalloutToyViewModelBase newCVm && oldToyVm is CalloutToyViewModelBase oldCVm)
                        {
                            newCVm.ExpansionState = oldCVm.ExpansionState;
                            oldCVm.GraphicSettings?.AddCallouts(newCVm.Yield());
                            oldCVm.GraphicSettings?.RemoveCallouts(oldCVm.Yield());
                        }
                    }

                    // The old view model is queued for deletion even when no new one was wrapped.
                    // Its graphics and panel entries are then removed at the end of the batch.
                    if (oldToyVm != null)
                    {
                        _vmsDeleted.Add(oldToyVm);
                        oldToyVm.OnDeleted(); // Clear/clean these up, probably.
                    }

                    // Subscribers are only told of a swap when both sides have a view model.
                    if (oldToyVm != null && newToyVm != null)
                        OnToyViewModelSwapped?.Invoke(oldToyVm, newToyVm);
                }

                // ----- graphics updates 
                else if (packet is BuildingDirtyChanged) // If the Dirtyness changes to all dirty, we are going to pop a Dirt Sweep Status Popup
                {
                    RaisePropertyChanged(nameof(IsBuildingDirty));
                }

                else if (packet is BuildingSweepingChanged buildingSweepingChanged) // If the Cleanliness changes to all clean, we are going to pop dismiss the Dirt Sweep Status Popup
                {
                    RaisePropertyChanged(nameof(IsBuildingSweeping));
                    // The cancelled flag is taken from every sweeping-state change. A later sweep
                    // that ends normally resets it to false.
                    WasSweepCancelled = buildingSweepingChanged.WasCancelled;
                }
                else if (packet is ToysCancelledComputing cancelPacket)
                {
                    UpdateComputingState(cancelPacket.CancelledToys, false);
                }
                else if (packet is ToysDirtied dirtPacket)
                {
                    UpdateComputingState(dirtPacket.DirtiedToys, true);
                }
                else if (packet is ToyCleaned cleanPacket)
                {
                    var cleanedIDF = (Toy) cleanPacket.CleanedToy;
                    var cleanVM    = _facade.ViewModelManager.ViewModelForToy(cleanedIDF);
                    // The OnCleaned hook runs before IsComputing is cleared and the icon is
                    // raised, so responders see the view model still marked as computing.
                    if (cleanVM == null)
                        continue;
                    
                     // Let anyone who is interested in this VM know that they should respond to it being clenaed
                     // Might be as simple as resetting a button state or pushing data out to a connected instrument..
                     (cleanVM as IRespondToCleaningViewModel)?.OnCleaned();

                     cleanVM.IsComputing = false;
                     cleanVM.RaisePropertyChanged(nameof(IToyViewModel.AdornmentIcon)); // STATUS ICON
                     cleanVM.RaisePropertyChanged(nameof(cleanVM.IsValid));             // MODULE TAB VALIDITY SIGN
                     _vmsToGraphicallyUpdate.Add(cleanVM);
                     _vmsToRefresh.Add(cleanVM);
                }
                else if (packet is ToyUpdated updatePacket)
                {
                    UpdateToy(updatePacket.UpdatedToy);
                }
                else if (packet is ToysUpdated multiUpdatePacket)
                {
                    foreach (var toy in multiUpdatePacket.UpdatedToys)
                    {
                        UpdateToy(toy);
                    }
                }
                else if (packet is GraphicsUpdate graphicsPacket)
                {
                    var tVM = _facade.ViewModelManager.ViewModelForToy(graphicsPacket.ToUpdate);
                    if (tVM == null)
                        continue;

                    // This badboy rearanges the tree on moves, so do it with the graphics. That should be simpler mentally and may actually work.
                    if (graphicsPacket.AffectsCalloutAnchorPosition)
                    {
                        _vmsToGraphicallyUpdate.Add(tVM);
                        continue;
                    }

                    _facade.GraphicsPaneMgr.UpdateGraphicsForObjects(tVM.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
                }
                else if (packet is ToyRenamed renamed)
                {
                    var toy = renamed.RenamedToy;
                    var vm = _facade.ViewModelManager.ViewModelForToy(toy);
                    if (vm != null)
                    {
                        _facade.RequestRefresh(vm.Name); // make it paint the Tabhot as renamed
                        _facade.EventAggregator.GetEvent<ToyRenamedEvent>().Publish(toy);
                    }

                    // Every cubby on every path from this toy to the root is refreshed, because
                    // their displayed content can include the renamed toy's name.
                    var referencingCubbies = toy.GetAllPathsToRoot().SelectMany(t => t).Select(c => c.GetToy()).ToList();
                    foreach (var c in referencingCubbies)
                    {
                        var affectedVm = c.GetViewModel(_facade);
                        if (affectedVm != null)
                            _vmsToRefresh.Add(affectedVm);
                    }
                }
                else if (packet is MetrologyBuildingGeometryConstructionNominalAutoExtracted nomAlert)
                {
                    var nc = nomAlert.NewNominalCubby;
                    new NominalAutoExtractedCommand(_facade, nc.Yield()).Run();
                }
                else if (packet is MetrologyBuildingTargetObservationReplaced)
                {
                }
                else if (packet is OnToyWrappedPacket toyPacket)
                {
                    _facade.ViewModelManager.HandleToyWrapped(toyPacket.Toy, toyPacket.ViewModelAction);
                }

                else if (packet is OnCubbyWrappedPacket cubbyPacket)
                {
                    _facade.ViewModelManager.HandleCubbyWrapped(cubbyPacket.Cubby, cubbyPacket.ViewModelAction);
                }

                else if (packet is MeshAppended meshChunk)
                {
                    var vm = _facade.ViewModelManager.ViewModelForToy(meshChunk.MeshToy);
                    var mgr = _facade.GraphicsPaneMgr;
                    mgr?.AppendMeshToGraphic(vm, meshChunk.NewMeshChunk);
                }
                else if (packet is QuickMeshRebuildStatusChanged alert)
                {
                    if (_facade.ViewModelManager.ViewModelForToy(alert.Output) is MeshToyViewModel mtvm)
                    {
                        mtvm.RaisePropertyChanged(nameof(mtvm.AdornmentIcon));
                        _vmsToRefresh.Add(mtvm);

                        if (alert.UpdateGraphics)
                            _vmsToGraphicallyUpdate.Add(mtvm);
                    }
                }
                else if (packet is FrozenStateChanged fsc)
                {
                    var dtf = _facade.ViewModelManager.ViewModelForToy(fsc.Computable as Toy);
                    if (dtf is null)
                        continue;

                    dtf.RaisePropertyChanged(nameof(dtf.IsFrozen));
                    dtf.RaisePropertyChanged(nameof(dtf.AdornmentIcon)); // ICON!
                    _vmsToRefresh.Add(dtf);
                }
                else if (packet is LockStateChanged lsc)
                {
                    var vm = _facade.ViewModelManager.ViewModelForToy(lsc.Toy);
                    if (vm != null)
                    {
                        vm.RaisePropertyChanged("LockedByUser");
                        vm.EventManager?.Fire(ToyVmEvent.LockStateChanged);
                    }

                    // This is set even when the toy has no view model, because the property and
                    // criteria panels may show the lock state anyway.
                    needsRefreshLock = true;
                }
                else if (packet is GeneralMessage gmp)
                {
                    // A kill message only dismisses the toast with this Id and shows nothing new.
                    if (gmp.KillMessage)
                    {
                        Aggregator?.GetEvent<KillToastEvent>().Publish(gmp.Id);
                        continue;
                    }

                    var toastMessage = gmp.Message;
                    // The message is translated only when the packet asks for it. Otherwise the
                    // text is shown as it arrived.
                    if (gmp.TranslateOnReceipt)
                        toastMessage = Translator.GetString(toastMessage);

                    var toast = new ShowToastPayload(toastMessage, ToastSeverity.Notification); // string may have been translated by derived class already
                    toast.ToastID       = gmp.Id;
                    toast.ToastDuration = gmp.Duration;
                    Aggregator?.GetEvent<ShowToastEvent>().Publish(toast);
                }
                else if (packet is MeasurementTargetUpdated updatedPacket)
                {
                    var i  = updatedPacket.Instrument;
                    var mt = updatedPacket.MeasurementTarget;
                    OnMeasurementTargetUpdated?.Invoke(i, mt); // subscribed to by DifferentViewerFeature.BalloonGenerateInteraction
                }
            }

            // remove the dead from Tree
            var liveVmsToRefresh = _vmsToRefresh.Where(vm => vm?.GetToy().GetBuilding() != null).ToList();
            if (liveVmsToRefresh.Any())
                _facade.RequestRefresh(liveVmsToRefresh);

            // Graphics and panel entries for deleted view models are removed once per batch, after
            // all packets are seen. A toy deleted and referenced by several packets is therefore
            // handled once.
            if (_vmsDeleted.Any())
            {
                _facade.GraphicsPaneMgr?.RemoveGraphicsForObjects(_vmsDeleted);
                _facade.PropertyPanelViewModel?.RemoveItemsFromPanel(_vmsDeleted);
                _facade.CriteriaPanelViewModel?.RemoveItemsFromPanel(_vmsDeleted);
            }

            if (needsRefreshLock)
            {
                _facade.PropertyPanelViewModel?.OnLockStateChanged();
                _facade.CriteriaPanelViewModel?.OnLockStateChanged();
            }

            // This is called even when no cubbies were removed, so the clipboard bucket must
            // accept an empty set.
            _facade.ClipboardBucket?.OnCubbiesRemoved(_cubbiesDeleted); // which ones did you delete, should I remove from my clipboard bucket?
            if (needsGraphicsSelectionUpdated)
                _facade.SelectionManager.UpdateGraphicsForNewSelection();

            // Deleted view models are excluded here, so the graphics pane never redraws an object
            // whose graphics were just removed above. Nulls are filtered because the sets can
            // receive null entries from lookups.
            var liveVmsToGraphicsUpdate =
                _vmsToGraphicallyUpdate.Where(vm => vm != null).Except(_vmsDeleted).ToList(); // Don't care about what's about to be nuked, unless it's been re-inserted? idk.
            void UpdateToy(Toy updatedToy)
            {
                var vm = _facade.ViewModelManager.ViewModelForToy(updatedToy);
                if (vm is null)
                    return;

                _vmsToRefresh.Add(vm);
                _vmsToGraphicallyUpdate.Add(vm);
            }

            void UpdateComputingState(HashSet<IDirtManagement> toys, bool isComputing)
            {
                foreach (var computable in toys)
                {
                    // Target toys are skipped and never get a computing state or icon change from
                    // dirty or cancel packets.
                    if (computable is TargetToy)
                        continue;

                    var toyVm = _facade.ViewModelManager.ViewModelForToy((Toy) computable);
                    if (toyVm != null)
                    {
                        toyVm.IsComputing = isComputing;
                        toyVm.RaisePropertyChanged(nameof(IToyViewModel.AdornmentIcon));
                    }
                }
            }

            if (liveVmsToGraphicsUpdate.Any())
            {
                foreach (var liveVm in liveVmsToGraphicsUpdate)
                {
                    var liveToy = liveVm.GetToy();
                    // Callouts anchored to a changed target cache their anchor positions. The
                    // caches of those callouts, and of the drawing callouts holding them, are
                    // invalidated before the graphics update below redraws them.
                    if (liveToy is ICalloutTarget ct)
                    {
                        var off = new HashSet<CalloutToy>();
                        liveToy.GetCalloutsThatMightDependOnMe(off);

                        var dot = new List<DrawingCallout>();
                        foreach (var cot in off)
                        {
                            foreach (var cb in cot.GetCubbiesWhoHoldMe())
                                if (cb.GetParent() is DrawingCallout dco)
                                    dot.Add(dco);
                        }

                        off.Select(co => (CalloutToyViewModelBase) _facade.ViewModelManager.ViewModelForToy(co))
                           .ForEach(coVm => { coVm?.InvalidateAnchorCache(); });

                        dot.Select(doc => (DrawingCalloutToyViewModel) _facade.ViewModelManager.ViewModelForToy(doc))
                           .ForEach(dcoVm => { dcoVm?.InvalidateAnchorCache(); });
                    }
                }

                _facade.GraphicsPaneMgr?.UpdateGraphicsForObjects(liveVmsToGraphicsUpdate, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
            }

            // The sets are cleared only after every consumer above has read them. A refresh or
            // graphics update started during this pass that re-enters this handler then finds
            // empty sets, so it cannot reprocess or double-delete the same view models.
            _vmsToGraphicallyUpdate.Clear(); // _vmsToRefresh MUST be last...
            _vmsToRefresh.Clear();   //  it causes new graphics and callout updates to occur that MUST 
            _vmsDeleted.Clear();       // see only empty lists
            _cubbiesDeleted.Clear();

            // All done with these; they can now check to see if everything
            // inside is processed and then disappear.
            GarsaliaQueue.ProcessQueueMarkers(packets);

        }

        #endregion Methods: private

        #region Interaction: Building Recalc
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("BuildingChangeHandler");

        /// <summary>
        /// Both this and IsBuildingDirty are read live from the compute engine. PropertyChanged is
        /// only raised when the matching packet arrives.
        /// </summary>
        public bool IsBuildingSweeping => _facade.Building.ComputeEngine.IsSweeping;

        /// <summary>
        /// A new command instance is returned on each get. Cancelling shows a toast at once,
        /// without waiting for the engine to report the cancellation.
        /// </summary>
        public ICommand OnCancelComputeCycle =>
            new DelegateCommand(() =>
            {
                this._computeEngine.CancelSweep();

                var toast = new ShowToastPayload(Strings.Computation_Cancelled, ToastSeverity.Notification);
                Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
            });

        public bool IsBuildingDirty => _facade.Building.ComputeEngine.IsBuildingDirty;

        /// <summary>
        /// The event is raised only on a real change, so repeated identical sweep packets do not
        /// notify bindings.
        /// </summary>
        public bool WasSweepCancelled
        {
            get => this._wasSweepCancelled;
            set
            {
                if (value == this._wasSweepCancelled) return;
                this._wasSweepCancelled = value;
                RaisePropertyChanged();
            }
        }

        public ICommand OnRequestDirtSweep
        {
            get
            {
                // The command is created once and cached. Only toys that are already dirty are
                // re-marked before the sweep is requested, so clean toys are not recomputed.
                return this._onRequestDirtSweep ??= new DelegateCommand(() =>
                {
                    var computables = _facade.Building.Root.GetDescendentToysOfType<IDirtManagement>().Where(dm => dm.Dirty).Cast<Thing>();
                    _computeEngine.MarkDirty(computables);
                    _computeEngine.RequestSweep();
                });
            }
        }
        #endregion
    }
}
