namespace UI.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using GARSALIA.Backplane;
    using GARSALIA.Core;
    using GARSALIA.Core.Annotations;
    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology;
    using GARSALIA.Logging;
    using UI.BusinessLogic.ViewModels.Toys;
    using UI.Interfaces.Data;

    /// <summary>
    /// Second argument is the schema version written with saved data; SchemaCleanup runs its
    /// cleanup only when the version read back is below 2.
    /// </summary>
    [Blur("ViewModelManager", 2)]
    public class ViewModelManager : IManageThingViewModels, IDisposable, IBlurSerializable
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ManageThingViewModels");

        // Core lookups and state
        private Backplane _backplane;
        /// <summary>
        /// Active cubby view models by cubby. It is written to and read back by Serialize and the
        /// deserializing constructor, and FixCorruption checks it against the building tree.
        /// </summary>
        private readonly GarsaliaThreadSafeDictionary<Cubby, ICubbyViewModel> _cubbyLookup = new GarsaliaThreadSafeDictionary<Cubby, ICubbyViewModel>();
        private readonly GarsaliaThreadSafeDictionary<Toy, IToyViewModel> _toyLookup = new GarsaliaThreadSafeDictionary<Toy, IToyViewModel>();
        /// <summary>
        /// Actions queued for toys that have no view model yet. Each set runs once, when the view
        /// model is created or restored, and is then removed.
        /// </summary>
        private readonly GarsaliaThreadSafeDictionary<Toy, HashSet<Action<IToyViewModel>>> _toyViewModelActions = new GarsaliaThreadSafeDictionary<Toy, HashSet<Action<IToyViewModel>>>();
        private readonly GarsaliaThreadSafeDictionary<Cubby, HashSet<Action<ICubbyViewModel>>> _cubbyViewModelActions = new GarsaliaThreadSafeDictionary<Cubby, HashSet<Action<ICubbyViewModel>>>();
        /// <summary>
        /// Holds view models that are out of the active lookups: fossilized ones that were removed,
        /// and pre-made ones not yet taken into use. Lookups by the Find methods move them back
        /// into the active lookups.
        /// </summary>
        private readonly InactiveViewModels _inactiveViewModels = new InactiveViewModels();


        public ViewModelManager(Backplane backplane)
        {
            _backplane = backplane;
        }

        /// <summary>
        /// Lookups passed in here may come from an older layout, so schema-0 cleanup always runs on
        /// them and drops the GDT construction entries.
        /// </summary>
        public ViewModelManager(
            GarsaliaThreadSafeDictionary<Cubby, ICubbyViewModel> cubLookup,
            GarsaliaThreadSafeDictionary<Toy, IToyViewModel> toyLookup,
            Backplane backplane)
            : this(backplane)
        {
            // The field initializers run first, so these assignments replace the empty
            // dictionaries created there.
            _cubbyLookup = cubLookup;
            _toyLookup = toyLookup;
            SchemaCleanup(0);
        }

        public void SetBackplane(Backplane backplane)
        {
            _backplane = backplane;
        }

        /// <summary>
        /// Deserialize
        /// </summary>
        protected ViewModelManager(BlurSerializer s)
        {
            // Pending actions are never serialized, so every loaded manager starts with empty
            // action queues.
            this._toyViewModelActions = new GarsaliaThreadSafeDictionary<Toy, HashSet<Action<IToyViewModel>>>();
            this._cubbyViewModelActions = new GarsaliaThreadSafeDictionary<Cubby, HashSet<Action<ICubbyViewModel>>>();

            this._cubbyLookup = s.ReadGarsaliaThreadSafeDictionaryObOb<Cubby, ICubbyViewModel>();
            this._toyLookup = s.ReadGarsaliaThreadSafeDictionaryObOb<Toy, IToyViewModel>();

            // The schema stored with the saved data picks which cleanup runs. Data saved at schema
            // 2 or later is left as it is.
            var savedSchema = s.GetSavedSchema(typeof(ViewModelManager));
            SchemaCleanup(savedSchema);
        }

        /// <summary>
        /// Cleanup of objects that were incorrectly persisted in some previous schema version.
        /// </summary>
        /// <remarks>
        /// Current cleanup:
        ///     -Inside Schema 2: Remove Any CubbyViewModel's that contain GDT constructions as descendents, remove each GeometryConstructionGDTCheck and GDTMatModToy from any dictionaries
        /// </remarks>
        private void SchemaCleanup(int schema)
        {
            var cubbyVmsToRemove = new HashSet<ICubbyViewModel>();
            // Schema 0 and 1 data may still hold GDT construction toys and the cubbies under them;
            // these are removed so they get wrapped again from their parents.
            if (schema < 2)
            {
                // We need to find all the toys that are GDT constructions and are not connected to the interface.  
                // 1. Such toys cannot have any parents, so remove all toys of those types from the lookup.
                var toysToRemove = new HashSet<Toy>();
                toysToRemove.UnionWith(_toyLookup.Keys.OfType<GeometryConstructionGDTCheck>());
                toysToRemove.UnionWith(_toyLookup.Keys.OfType<GDTMatModToy>());

                cubbyVmsToRemove.UnionWith(_cubbyLookup.Values.Where(cvm => cvm.GetToy() is GeometryConstructionGDTCheck));
                cubbyVmsToRemove.UnionWith(_cubbyLookup.Values.Where(cvm => cvm.GetToy() is GDTMatModToy));

                // 2. We want to remove the CubbyVm's that might be in the lookup but contain GeometryConstructionGDTCheck's as some descendant. 
                foreach (var (cubKey, cubValue) in this._cubbyLookup)
                {
                    Cubby cubby = cubKey;
                    // The check looks only along the first path to the root, so a cubby that
                    // reaches a GDT type only by another path is kept.
                    var hasGDTCheckDescendent = cubby.GetFirstInstanceOfTypeInFirstPathToRoot<GeometryConstructionGDTCheck>() != null;
                    var hasGDTMatModDescendent = cubby.GetFirstInstanceOfTypeInFirstPathToRoot<GDTMatModToy>() != null;
                    if (hasGDTCheckDescendent)
                    {
                        cubbyVmsToRemove.Add(cubValue);
                    }
                    else if (hasGDTMatModDescendent)
                    {
                        cubbyVmsToRemove.Add(cubValue);
                    }
                }

                // 3. Look for toys whose parents are GeometryConstructionGDTCheck or GDTMatModToy toys.  
                //    Remove them so that they are regenerated correctly as their parents are generated.
                var toysWithCubbyParentsToRemove = new List<Toy>();
                foreach (var (toyKey, toyValue) in this._toyLookup)
                {
                    Toy toy = toyKey;
                    Thing? myParent = toy.GetParent();
                    if (myParent is GeometryConstructionGDTCheck)
                    {
                        toysWithCubbyParentsToRemove.Add(toy);
                    }
                    else if (myParent is GDTMatModToy)
                    {
                        toysWithCubbyParentsToRemove.Add(toy);
                    }
                }

                // Cubby view models are detached from their tree parents before their keys leave
                // the lookup, so no parent keeps a child the lookup no longer knows.
                foreach (var cubby in cubbyVmsToRemove)
                {
                    cubby.TreeNodeParent?.RemoveChild(cubby);
                }
                this._toyLookup.RemoveRange(toysToRemove);
                this._toyLookup.RemoveRange(toysWithCubbyParentsToRemove);
                // Keys are taken from each view model's Cubby, not from the lookup key. A view
                // model stored under a different key would leave that entry in place.
                this._cubbyLookup.RemoveRange(cubbyVmsToRemove.Select(cvm => cvm.Cubby));
                //Note: We can leave the mixed hierarchy (toy with no parent cubby or vice versa) in the viewmodels because FixCorruption _presumably_ will fix it.
            }
        }

        /// <summary>
        /// Only the two active lookups are written. Pending actions and inactive view models are
        /// not saved.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.WriteDictionaryObOb(this._cubbyLookup);
            s.WriteDictionaryObOb(this._toyLookup);
        }

        #region IThingManage<Toy, Cubby> Members

        public GarsaliaThreadSafeDictionary<Cubby, ICubbyViewModel> CubbyLookup => this._cubbyLookup;

        public GarsaliaThreadSafeDictionary<Toy, IToyViewModel> ToyLookup => this._toyLookup;

        public ICubbyViewModel? ViewModelForCubby(Cubby cubby)
        {
            if (cubby == null)
            {
                return null;
            }
            ICubbyViewModel? returnValue = null;
            if (this._cubbyLookup.TryGetValue(cubby, out returnValue))
            {
                return returnValue;
            }
            return null;
        }

        public IToyViewModel? ViewModelForToy(Toy toy)
        {
            if (toy == null)
            {
                return null;
            }
            IToyViewModel? returnValue = null;
            // This lock uses the dictionary instance itself as the monitor, which is not the
            // object GetLockObject returns in HandleToyWrapped.
            lock (this._toyLookup)
            {
                if (this._toyLookup.TryGetValue(toy, out returnValue))
                {
                    return returnValue;
                }
            }
            return null;
        }

        public IEnumerable<IToyViewModel> AllToyViewModels
        {
            // The root toy's view model is left out of this list.
            get { return this._toyLookup.Values.Where(tvm => tvm.GetToy() is not RootToy); } // don't give it the root toy
        }


        public IEnumerable<TToyViewModel> AllToyViewModelsOfType<TToyViewModel>()
            where TToyViewModel : IToyViewModel
        {
            // ToList makes a snapshot, so later changes to the lookup do not affect a caller who
            // is still enumerating.
            return this._toyLookup.Values.OfType<TToyViewModel>().ToList();
        }

        public IEnumerable<ICubbyViewModel> AllCubbyViewModels
        {
            get { return this._cubbyLookup.Values.Where(cvm => cvm.GetToy() is not RootToy); }
        }

        public void OnCubbyViewModelCreated(ICubbyViewModel cubbyViewModel)
        {
            Cubby cubby = cubbyViewModel.Cubby;
            // A duplicate keeps the view model that was already there; the new one is only logged.
            // The pending actions below still run with the new one.
            if (!this._cubbyLookup.SafeAdd(cubby, cubbyViewModel))
            {
                logger.Debug($"cubby {cubby}'s vm was not added to the Facade's lookup b/c it was already there!");
            }
            // Actions are taken out before they run, so each runs at most once. If one throws, the
            // rest of the set is skipped and the error is logged.
            if (this._cubbyViewModelActions.TryGetValueAndRemoveKey(cubby, out var actionSet))
            {
                try
                {
                    actionSet.ForEach(act => act(cubbyViewModel));
                }
                catch (Exception exc)
                {
                    logger.Error("Unable to execute action after " + cubby.GetToy().Name + "'s cubby was wrapped in a viewmodel.", exc);
                }
            }
        }


        public void OnToyViewModelCreated(IToyViewModel toyViewModel)
        {
            Toy toy = toyViewModel.GetToy();
            if (toy == null)
            {
                return;
            }

            if (!this.ToyLookup.SafeAdd(toy, toyViewModel))
            {
                logger.Warn("Added a toyVm for " + toy.Name + " which is already in the dictionary lookup!");
            }
            // The key is removed before running, so an action that throws is not run again later.
            // Any actions after it in the set are lost.
            if (this._toyViewModelActions.TryGetValueAndRemoveKey(toy, out var actionSet))
            {
                try
                {
                    actionSet.ForEach(ac => ac(toyViewModel));
                }
                catch (Exception exc)
                {
                    logger.Error("Unable to execute action after " + toy.Name + " was wrapped in a viewmodel.", exc);
                }
            }
            // Raised even when SafeAdd failed, so subscribers can see a view model that is not the
            // one stored in the lookup.
            this.OnToyViewModelAddedToFacade?.Invoke(toy, toyViewModel);
        }

        public void OnToyViewModelDeleted(IToyViewModel deletedToyViewModel)
        {
            Toy toy = deletedToyViewModel.GetToy();
            //remove from cleanup queue if it's in there; 
            this._toyViewModelActions.SafeRemove(toy);
            // Only a view model that was actually in the lookup is fossilized, so deleting it
            // twice does not add a duplicate fossil.
            if (this._toyLookup.SafeRemove(toy))
            {
                //Fossilize that vm's data:
                (this._inactiveViewModels.FossilizedLookup).Add(toy, deletedToyViewModel);
            }
            this.OnToyViewModelRemovedFromFacade?.Invoke(toy, deletedToyViewModel);
        }

        public void OnCubbyViewModelDeleted(ICubbyViewModel cubbyViewModel)
        {
            // The event is raised before the lookup is touched, so handlers still find the view
            // model through CubbyLookup.
            OnCubbyViewModelRemoved?.Invoke(cubbyViewModel);

            this.RemoveCubbyViewModels(new List<ICubbyViewModel> { cubbyViewModel });
        }

        public void RemoveCubbyViewModels(IEnumerable<ICubbyViewModel> cubbyViewModelsToRemove)
        {
            foreach (var cvm in cubbyViewModelsToRemove)
            {
                Cubby cubby = cvm.Cubby;
                //remove from cleanup queue if it's in there; 
                this._cubbyViewModelActions.SafeRemove(cubby);
                if (this._cubbyLookup.SafeRemove(cubby))
                {
                    //Fossilize that vm's data:
                    (this._inactiveViewModels.FossilizedLookup).Add(cubby, cvm);
                }
                else
                {
                    logger.Debug($"cubby {cubby}'s vm was not removed from the Facade's lookup b/c it wasn't there to begin with!");
                }
            }
        }

        public event ToyAndViewModelHandler OnToyViewModelAddedToFacade;
        public event ToyAndViewModelHandler OnToyViewModelRemovedFromFacade;
        public event CubbyViewModelRemoved OnCubbyViewModelRemoved;

        #endregion

        #region Pass Thru Builder Creation of View Models Action Handling

        public void OnToyWrapped(Toy toy, Action<IToyViewModel> action)
        {
            // Waiting is not handled here. The request goes through the backplane's building
            // change queue, and whoever handles it is expected to call HandleToyWrapped.
            _backplane.BuildingChangeQueueOut.Enqueue(new OnToyWrappedPacket
            {
                Toy = toy,
                ViewModelAction = action
            });
        }

        public void OnCubbyWrapped(Cubby cubby, Action<ICubbyViewModel> action)
        {
            _backplane.BuildingChangeQueueOut.Enqueue(new OnCubbyWrappedPacket
            {
                Cubby = cubby,
                ViewModelAction = action
            });
        }

        /// <summary>
        /// Provides a way for the UI to wait for a toy to be wrapped before continuing.  
        /// This should be used when the UI needs a Toy to be wrapped in a particular moment that needs to consider the wrapping of 
        /// a Toy that doesn't normally get wrapped or the wrapping will happen asynchronously.
        /// Presently, this is here for the Boxed Measurement slice rebuild triggering scenario.  
        /// Ideally, all of the analytic threads would support a thread to do such wrapping when needed, and that could be passed down to any Toy that needed it.
        /// </summary>
        public IToyViewModel? WaitForToyToBeWrapped(Toy toy)
        {
            if (toy == null)
            {
                return null;
            }
            IToyViewModel? viewModel;
            // A view model that is already active is returned at once, without a trip through the
            // queue.
            if (this._toyLookup.TryGetValue(toy, out viewModel))
            {
                return viewModel;
            }
            // We only care about this scenario where the toy viewmodel isn't wrapped if its one of the types that should actually get wrapped.  
            // We could restrict it further to only where it's actually connected to a global critical point, but we will keep this simple for now
            if (!ToyViewModelFactory.ShouldWrapToy(toy))
            {
                return null;
            }

            // The loop polls every 50 ms. A toy that gets disconnected while waiting ends the wait
            // with null; otherwise the thread blocks until the action runs.
            using (var allDone = new ManualResetEventSlim(false))
            {
                // The callback writes viewModel from another thread. Set() is the signal that the
                // value is ready to read.
                this.OnToyWrapped(toy, vm => { viewModel = vm; allDone.Set(); });
                while (!allDone.Wait(50))
                {
                    if (toy.IsDisconnected())
                    {
                        return null;
                    }
                }
                return viewModel;
            }
        }

        public ICubbyViewModel? WaitForCubbyToBeWrapped(Cubby cubby)
        {
            if (cubby == null)
            {
                return null;
            }
            ICubbyViewModel? viewModel;
            if (this._cubbyLookup.TryGetValue(cubby, out viewModel))
            {
                return viewModel;
            }

            // As in the toy version, a cubby that should never be wrapped is not waited for.
            if (!CubbyViewModel.ShouldWrapCubby(cubby, cubby.GetToy()))
            {
                return null;
            }
            using (var allDone = new ManualResetEventSlim(false))
            {
                this.OnCubbyWrapped(cubby, vm => { viewModel = vm; allDone.Set(); });
                while (!allDone.Wait(50))
                {
                    if (cubby.IsDisconnected())
                    {
                        return null;
                    }
                }
                return viewModel;
            }
        }

        public void HandleToyWrapped(Toy toy, Action<IToyViewModel> action)
        {
            // Disconnected toys are dropped without queuing, because their action could never
            // fire.
            if (toy == null || toy.IsDisconnected())
            {
                return;
            }
            // The lookup check and the queuing happen under the action dictionary's lock, so a
            // view model that arrives between the two steps does not strand the action.
            lock (this._toyViewModelActions.GetLockObject())
            {
                if (this._toyLookup.TryGetValue(toy, out var foundViewModel))
                {
                    // If the view model already exists, the action runs now, on the calling
                    // thread, while the lock is still held.
                    action(foundViewModel);
                    return;
                }
                if (this._toyViewModelActions.TryGetValue(toy, out HashSet<Action<IToyViewModel>>? actionSet))
                {
                    actionSet.Add(action);
                    return;
                }
                // The action is kept in a HashSet, so adding the same delegate instance twice runs
                // it only once.
                actionSet = new HashSet<Action<IToyViewModel>> { action };
                this._toyViewModelActions.Add(toy, actionSet);
            }
        }

        public void HandleCubbyWrapped(Cubby cub, Action<ICubbyViewModel> action)
        {
            if (cub == null || cub.IsDisconnected())
            {
                return;
            }
            // Same check-then-queue pattern as HandleToyWrapped, under the cubby action
            // dictionary's lock.
            lock (this._cubbyViewModelActions.GetLockObject())
            {
                if (this._cubbyLookup.TryGetValue(cub, out var foundCubbyVm))
                {
                    action(foundCubbyVm);
                    return;
                }
                if (this._cubbyViewModelActions.TryGetValue(cub, out HashSet<Action<ICubbyViewModel>>? actionSet))
                {
                    actionSet.Add(action);
                    return;
                }
                actionSet = new HashSet<Action<ICubbyViewModel>> { action };
                this._cubbyViewModelActions.Add(cub, actionSet);
            }
        }

        /// <summary>
        /// The toy is read from the old view model. If that toy is not in the lookup, nothing is
        /// replaced.
        /// </summary>
        public void ReplaceToyViewModels(IToyViewModel oldVm, IToyViewModel newVm)
        {
            Toy toy = oldVm.GetToy();
            if (this._toyLookup.ContainsKey(toy))
            {
                this._toyLookup[toy] = newVm;

                // Every cubby holding the toy that has a view model is pointed at the new view
                // model, so the cubby tree stays consistent with the toy lookup.
                toy.GetCubbiesWhoHoldMe().ForEach(cub =>
                {
                    if (this._cubbyLookup.TryGetValue(cub, out var cubVm))
                    {
                        ((CubbyViewModel)cubVm).ToyViewModel = newVm;
                    }
                });
            }
        }

        /// <summary>
        /// This is used to atomically swap a view model manager (IManageThingViewModels) out of a view model (a Facade for instance).  To do
        /// this it adds all the existing ViewModels to the provided ViewModelManagers lookups, and then the new VMM has all the VMs.  This is
        /// to boost performance of new Facade creation and memory usage, since either the old or new IManageThingViewModels reference(s) are
        /// abandoned after this is done.  This also ensures that the change from one to the other is atomic, since code should only ever be
        /// working against one IManageThingViewModels or the other based on the reference assignment.
        /// </summary>
        /// <param name="toMerge">The Object whos lookups need to be merged into this existing IManageThingViewModels object</param>
        /// <param name="building">The building</param>
        public void Merge(IManageThingViewModels toMerge, MetrologyBuilding building)
        {
            // Remove the Keys that are root
            Toy rootDataToy = building.Root.Data;
            // These four well-known building nodes already have view models in this manager, so
            // the copies in toMerge are dropped instead of overwriting them.
            RootCubby rootRoot = building.Root;
            ContextNode contextNodeToy = building.Context;
            Cubby contextNodeCub = building.Root.Data.GetPrescribedChild(PrescribedChild.ContextNode);
            Node dataNodeToy = building.DataNode;
            Cubby dataNodeCub = building.Context.GetPrescribedChild(PrescribedChild.DataNode);
            PlayList activePlayListToy = building.ActivePlayList;
            Cubby activePlayListCub = building.ActivePlayList.GetFirstHolderOfMe();
            // The indexer is used, so this assumes toMerge has view models for all four toys; any
            // of them missing would make the merge fail.
            IToyViewModel toDisposeRootDataToy = toMerge.ToyLookup[rootDataToy];
            IToyViewModel toDisposeContextNodeToy = toMerge.ToyLookup[contextNodeToy];
            IToyViewModel toDisposeDataNodeToy = toMerge.ToyLookup[dataNodeToy];
            IToyViewModel toDisposeActivePlaylist = toMerge.ToyLookup[activePlayListToy];
            // Each entry is removed before its view model is disposed, so the lookup never holds a
            // disposed view model.
            toMerge.ToyLookup.Remove(rootDataToy);
            (toDisposeRootDataToy as IDisposable)?.Dispose();
            toMerge.ToyLookup.Remove(contextNodeToy);
            (toDisposeContextNodeToy as IDisposable)?.Dispose();
            toMerge.ToyLookup.Remove(dataNodeToy);
            (toDisposeDataNodeToy as IDisposable)?.Dispose();
            toMerge.ToyLookup.Remove(activePlayListToy);
            (toDisposeActivePlaylist as IDisposable)?.Dispose();

            // This guarantees that we are NOT adding any Toys into the cubbys that are in that list.  It should only matter if user file has been changed to invalidate this list, but it is simple to implement.
            toMerge.CubbyLookup.Remove(rootRoot);
            toMerge.CubbyLookup.Remove(contextNodeCub);
            toMerge.CubbyLookup.Remove(dataNodeCub);
            toMerge.CubbyLookup.Remove(activePlayListCub);

            // Entries for the same key are joined by AddRange. toMerge should be thrown away
            // afterwards, because both managers now share these view models.
            this._toyLookup.AddRange(toMerge.ToyLookup);
            this._cubbyLookup.AddRange(toMerge.CubbyLookup);
        }

        public void AddNewViewModelsToPreMadeLookup(IDictionary<Toy, IToyViewModel> lookup)
        {
            // Pre-made view models are used only when neither an active nor a fossilized one
            // exists, in GetInactiveToyViewModel.
            this._inactiveViewModels.PreMadeToyViewModelLookup.AddRange(lookup);
        }

        #endregion

        [CanBeNull]
        public ICubbyViewModel? FindActiveOrInactiveCubbyViewModel(Cubby cubby)
        {
            // Order matters: the active lookup is checked first, and only on a miss is an inactive
            // view model restored into the active lookup.
            var result = this.ViewModelForCubby(cubby) ?? this.GetInactiveCubbyViewModel(cubby);
            return result;
        }

        [CanBeNull]
        public IToyViewModel? FindActiveOrInactiveToyViewModel(Toy toy)
        {
            return this.ViewModelForToy(toy) ?? this.GetInactiveToyViewModel(toy);
        }

        /// <summary>
        /// Recalls Data for Cubbies Which Are Currently Off Camera
        /// </summary>
        /// <param name="cubby"></param>
        [CanBeNull]
        private ICubbyViewModel? GetInactiveCubbyViewModel(Cubby? cubby)
        {
            if (cubby == null)
            {
                return null;
            }
            IExposeToy? cubbyViewModel = null;
            ICubbyViewModel? returnVm = null;
            // Restoring moves the view model from the fossil store back into the active lookup,
            // then runs any actions that were queued while it was inactive.
            if ((this._inactiveViewModels.FossilizedLookup).TryGetValue(cubby, out cubbyViewModel))
            {
                // The cast assumes only cubby view models are stored under Cubby keys. OnRestored
                // would fail with NullReferenceException if that did not hold.
                returnVm = cubbyViewModel as ICubbyViewModel;
                (this._inactiveViewModels.FossilizedLookup).Remove(cubby);
                this._cubbyLookup.Add(cubby, returnVm);
                returnVm.OnRestored();
                if (this._cubbyViewModelActions.TryGetValueAndRemoveKey(cubby, out var actionSet))
                {
                    try
                    {
                        actionSet.ForEach(act => act(returnVm));
                    }
                    catch (Exception exc)
                    {
                        logger.Error("Unable to execute action after " + cubby.GetToy().Name + "'s cubby was wrapped in a viewmodel.", exc);
                    }
                }
            }
            return returnVm;
        }

        /// <summary>
        /// Recalls Data for Toys Which Are Currently Off Camera
        /// </summary>
        /// <param name="toy"></param>
        [CanBeNull]
        private IToyViewModel? GetInactiveToyViewModel(Toy toy)
        {
            if (toy == null)
            {
                return null;
            }

            IToyViewModel? returnVm = null;

            // A fossilized view model is preferred over a pre-made one, so state kept from its
            // earlier use comes back.
            returnVm = this.GetAndRestoreToyViewModelFromFossilization(toy);
            if (returnVm == null)
            {
                returnVm = this.GetAndInitializePreMadeToyViewModel(toy);
            }

            if (returnVm != null)
            {
                // Raised for both restored and pre-made view models, the same way
                // OnToyViewModelCreated raises it.
                this.OnToyViewModelAddedToFacade?.Invoke(toy, returnVm);
                if (this._toyViewModelActions.TryGetValueAndRemoveKey(toy, out var actionSet))
                {
                    try
                    {
                        actionSet.ForEach(ac => ac(returnVm));
                    }
                    catch (Exception exc)
                    {
                        logger.Error("Unable to execute action after " + toy.Name + " was wrapped in a viewmodel.", exc);
                    }
                }
            }
            return returnVm;
        }

        [CanBeNull]
        private IToyViewModel? GetAndRestoreToyViewModelFromFossilization(Toy toy)
        {
            IToyViewModel? returnVm = null;
            if ((this._inactiveViewModels.FossilizedLookup).TryGetValue(toy, out var tvm))
            {
                returnVm = tvm as IToyViewModel;
                (this._inactiveViewModels.FossilizedLookup).Remove(toy);
                this._toyLookup.Add(toy, returnVm);
                returnVm.OnRestored();
            }
            return returnVm;
        }

        [CanBeNull]
        private IToyViewModel? GetAndInitializePreMadeToyViewModel(Toy toy)
        {
            // A pre-made view model is used once. It is removed from the pre-made store and then
            // gets its first facade setup, not OnRestored.
            if ((this._inactiveViewModels.PreMadeToyViewModelLookup).TryGetValue(toy, out var returnVm))
            {
                (this._inactiveViewModels.PreMadeToyViewModelLookup).Remove(toy);
                this._toyLookup.Add(toy, returnVm);
                returnVm.OnFacadeAssigned();
                returnVm.AddToMainGraphicsFilterIfAppropriate();
                return returnVm;
            }
            return null;
        }

        /// <summary>
        /// Both keys and values are disposed when they implement IDisposable. After this, removed
        /// view models can no longer be restored.
        /// </summary>
        public void ReleaseFossilizedLookups()
        {
            (this._inactiveViewModels.FossilizedLookup).ForEach(row =>
            {
                (row.Key as IDisposable)?.Dispose();
                (row.Value as IDisposable)?.Dispose();
            });
            (this._inactiveViewModels.FossilizedLookup).Clear();
        }

        public void Dispose()
        {
            this.ReleaseFossilizedLookups();

            // Active cubby view models are not disposed here; only toy view models and pre-made
            // ones are.
            this._inactiveViewModels.PreMadeToyViewModelLookup.Values.ForEach(t => (t as IDisposable)?.Dispose());
            this._toyLookup.Values.ForEach(t => (t as IDisposable)?.Dispose());
            this._cubbyViewModelActions.Clear();
            this._toyViewModelActions.Clear();
        }

        /// <summary>
        /// Returns true if any inconsistency was found and repaired. The checks run in order: bad
        /// toy entries, bad cubby entries, null children, unwrappable toys in the tree, missing
        /// wrappers, unreachable entries, then a hierarchy rebuild if anything was wrong.
        /// </summary>
        public bool FixCorruption(IFacade facade, bool clearFossils)
        {
            // A null value is removed outright. A real view model gets the facade first and then
            // goes through the normal delete path, so it is fossilized and its event is raised.
            void SafeCubCleanup(Cubby cub)
            {
                var cubbyVm = this.CubbyLookup[cub];
                if (cubbyVm != null)
                {
                    cubbyVm.Facade = facade;
                    this.OnCubbyViewModelDeleted(cubbyVm);
                }
                else
                {
                    this.CubbyLookup.Remove(cub);
                }
            }

            void SafeCleanup(Toy toy)
            {
                var toyVm = this.ToyLookup[toy];
                if (toyVm != null)
                {
                    toyVm.Facade = facade;
                    this.OnToyViewModelDeleted(toyVm);
                }
                else
                {
                    this.ToyLookup.Remove(toy);
                }
            }

            var foundCorruption = false;

            // Cleanup removes entries while this loops over Keys. That depends on the thread-safe
            // dictionary's Keys returning a snapshot.
            foreach (var toy in this.ToyLookup.Keys)
            {
                if (!ToyViewModelFactory.ShouldWrapToy(toy))
                {
                    foundCorruption = true;
                    logger.Error($"Found a toy in the lookup ({toy}) that shouldn't be wrapped!");
                    SafeCleanup(toy);
                }
                else if (this.ToyLookup[toy] == null)
                {
                    foundCorruption = true;
                    logger.Error($"Found a null toyVm for toy ({toy}) in the lookup!");
                    SafeCleanup(toy);
                }
                else if (toy.GetBuilding() == null)
                {
                    foundCorruption = true;
                    logger.Error($"Toy {toy} was disconnected but still in the toy lookup.");
                    SafeCleanup(toy);
                }
                else if (toy is RootToy && ((RootToy)toy).Children.Count == 0)
                {
                    foundCorruption = true;
                    logger.Error($"Toy {toy} was removed; extra root toy");
                    SafeCleanup(toy);
                }
                else if (toy.GetFirstHolderOfMe().Parent is Cubby parentCubby && parentCubby.Data == null)
                {
                    foundCorruption = true;
                    logger.Error($"Toy {toy} was removed; parent was Cubby (vs Toy) and Parent had No Toy (usually orphaned WeightToy)");
                    SafeCleanup(toy);
                }
                else if (!(toy is RootToy) && this.ToyLookup[toy].Facade == null)
                {
                    foundCorruption = true;
                    logger.Error($"Found a Toy ({toy}) whose toyVm had a null facade in the lookup!");
                    this.ToyLookup[toy].Facade = facade;
                }
                else if (!ToyViewModelFactory.ShouldWrapToy(this.ToyLookup[toy].GetToy()))
                {
                    foundCorruption = true;
                    logger.Error($"Found a toy ({toy}) whose toyVM shouldn't be wrapped!");
                    SafeCleanup(toy);
                }
            }

            foreach (var cub in this.CubbyLookup.Keys)
            {
                if (!CubbyViewModel.ShouldWrapCubby(cub, cub.GetToy()))
                {
                    foundCorruption = true;
                    logger.Error($"Found a cub ({cub}) in the lookup that shouldn't be wrapped!");
                    SafeCubCleanup(cub);
                }
                else if (this.CubbyLookup[cub] == null)
                {
                    foundCorruption = true;
                    logger.Error($"Found a cubby ({cub}) that should be wrapped but has a null value in the cubby lookup.");
                    SafeCubCleanup(cub);
                }
                else if (cub.GetBuilding() == null)
                {
                    foundCorruption = true;
                    logger.Error($"Cubby {cub} was removed; disconnected from building");
                    SafeCubCleanup(cub);
                }
                else if (cub is RootCubby && ((RootCubby)cub).Data.Children.Count == 0)
                {
                    foundCorruption = true;
                    logger.Error($"{cub} was removed; extra root cubby");
                    SafeCubCleanup(cub);
                }
                else if (this.CubbyLookup[cub].Cubby.GetToy() == null)
                {
                    foundCorruption = true;
                    logger.Error($"A cubbyVm exists in the lookup for cubby ({cub}) whose cubby's toy is null!");
                    SafeCubCleanup(cub);
                }
            }
            foreach (var cvm in this.CubbyLookup.Values)
            {
                // The loop runs backwards so RemoveAt does not shift entries that have not been
                // checked yet.
                for (var i = cvm.Children.Count - 1; i >= 0; i--)
                {
                    if (cvm.Children[i] == null)
                    {
                        cvm.Children.RemoveAt(i);
                    }
                }
            }

            foreach (var toyVm in facade.Root.GetWrappedDescendantToyViewModels())
            {
                void CheckChildren(ICubbyViewModel parent)
                {
                    foreach (var c in parent.Children)
                    {
                        if (c.ToyViewModel == toyVm)
                        {
                            parent.RemoveChild(c);
                            // Removing a child changes the collection being looped over. Returning
                            // at once means only the first match under each parent is removed.
                            return; //Potential modification of loop collections... return.
                        }
                        CheckChildren(c);
                    }
                }

                if (!ToyViewModelFactory.ShouldWrapToy(toyVm.GetToy()))
                {
                    foundCorruption = true;
                    logger.Info($"Looking at all wrapped descendentToyVMs from root, we found a toyVM in the CubbyVM structure that shouldn't be wrapped: {toyVm}. Removing it from the hierarchy.");
                    CheckChildren(facade.Root);
                }
            }

            // make sure all descendent thingVMs are actually wrapped
            #region Check all Cubbies in BuildingTree are wrapped

            var cubsMatchingVms = new HashSet<Toy> { facade.Building.Root.Data };
            var toyVmsMatchingCubs = new HashSet<IToyViewModel> { facade.Root.ToyViewModel };

            var cubsMatchingCubVms = new HashSet<Cubby> { facade.Building.Root };
            var cubsVmsMatchingCubs = new HashSet<ICubbyViewModel> { facade.Root };
            var allDescendents = facade.Building.Root.GetAllDescendents(false, false, false);
            foreach (var curCub in allDescendents)
            {
                var curCubVm = this.ViewModelForCubby(curCub);

                // wrap the cubby (and its toy) if they theoretically should be wrapped but aren't NO MATTER WHAT
                if (curCubVm == null)
                {
                    // Any cubby in the building tree that has no view model gets one now. The
                    // factory can still return null for cubbies it does not wrap.
                    curCubVm = CubbyViewModel.Factory(curCub, curCub.GetToy(), facade, curCub.AmIFirstHolderOfToy(), curCub.IndexInParent(), null);
                    if (curCubVm != null)
                    {
                        foundCorruption = true;
                        logger.Error($"We had to wrap a cubby ({curCub}) that wasn't wrapped!");
                    }
                }

                if (curCubVm != null)
                {
                    cubsMatchingCubVms.Add(curCub);// if this cub was (or now is) wrapped, add it to our "correct through this cub" cub lookup
                    cubsVmsMatchingCubs.Add(curCubVm); // if this cub was (or now is) wrapped, add it to our "correct through this cub" cubVm lookup
                }

                // Now take care of the Toy and potentially add it to our lookups when it's gets wrapped
                var curToy = curCub.Data;
                var curToyVm = this.ViewModelForToy(curToy);
                // A toy view model is only created when its cubby has a view model, so toys under
                // unwrapped cubbies stay unwrapped.
                if (curCubVm != null && curToyVm == null && ToyViewModelFactory.ShouldWrapToy(curToy)) // if the toy vm isnt there and should be; we need to create it
                {
                    logger.Error($"Found a toy ({curToy}) whose toyVm isn't in the lookup!");
                    foundCorruption = true;
                    curToyVm = ToyViewModelFactory.WrapToy(curToy, facade);
                }

                if (curToyVm != null) // validate the correspondence of the viewmodel and the cubby
                {
                    cubsMatchingVms.Add(curToy);// if this toy was (or now is) wrapped, add it to our "correct through this toy" lookup
                    toyVmsMatchingCubs.Add(curToyVm);
                    // Every cubby that holds this toy is pointed at the same toy view model,
                    // because a toy can be held by more than one cubby.
                    foreach (var holder in curToy.WhoHoldsMe)
                    {
                        var iterationCubVm = this.ViewModelForCubby(holder);
                        if (iterationCubVm != null && iterationCubVm.ToyViewModel != curToyVm)
                        {
                            foundCorruption = true;
                            ((CubbyViewModel)iterationCubVm).ToyViewModel = curToyVm;
                            logger.Error($"We have a cubbyVm (for cubby {curCub}) whose ToyVm's Toy ({curToy}) does not correspond to the cubby's toy!");
                        }
                    }
                }
            }

            #endregion

            #region Remove cubs/toys with wrapped viewmodels that aren't connected through the building

            foreach (var cub in this.CubbyLookup.Keys)
            {
                // An entry survives only if both its key and its view model were reached from the
                // building root in the pass above. Anything else is treated as orphaned.
                if (!cubsMatchingCubVms.Contains(cub) || !cubsVmsMatchingCubs.Contains(this.CubbyLookup[cub]))
                {
                    foundCorruption = true;
                    logger.Error($"Found a cubby key in the lookup {cub} that shouldn't be there!");
                    SafeCubCleanup(cub);
                }
                else
                {
                    var cubVmHierarchyErrorMessage = CubbyViewModel.EnforceHierarchy(this.CubbyLookup[cub], this);
                    if (!string.IsNullOrEmpty(cubVmHierarchyErrorMessage))
                    {
                        logger.Error(cubVmHierarchyErrorMessage);
                        foundCorruption = true;
                    }
                }
            }
            foreach (var toy in this.ToyLookup.Keys)
            {
                if (!cubsMatchingVms.Contains(toy) || !toyVmsMatchingCubs.Contains(this.ToyLookup[toy]))
                {
                    foundCorruption = true;
                    logger.Error($"Found a toy key in the lookup {toy} that shouldn't be there!");
                    SafeCleanup(toy);
                }
            }
            if (foundCorruption)
            {
                // This exists for the InteractiveFovAlignment slice
                // Wrapped cubbyvms/toyvms don't necessarily have the correct hierarchy under this scenario
                foreach (var cub in allDescendents)
                {
                    var cubVM = this.ViewModelForCubby(cub);
                    if (cubVM != null)
                    {
                        var toyOfCub = cub.GetToy();
                        if (toyOfCub != null)
                        {
                            // First correct the cubby to have the correct children
                            cubVM.Children.Clear();
                            if (cub.AmIFirstHolderOfToy())
                            {
                                foreach (Cubby cubChild in toyOfCub.Children)
                                {
                                    var cubChildVM = this.ViewModelForCubby(cubChild);
                                    if (cubChildVM != null)
                                    {
                                        ((CubbyViewModel)cubChildVM).SetParent(cubVM);
                                        cubVM.Children.Add(cubChildVM);
                                    }
                                }
                            }
                            // Now correct the toy(vm) to have its data point to the correct cubbies
                            ((CubbyViewModel)cubVM).RebuildOrderedSet();
                        }
                    }
                }
            }

            #endregion

            // Same disposal as ReleaseFossilizedLookups. Cleanup above may just have fossilized
            // view models, and this throws them away too.
            if (clearFossils)
            {
                (this._inactiveViewModels.FossilizedLookup).ForEach(row =>
                {
                    (row.Key as IDisposable)?.Dispose();
                    (row.Value as IDisposable)?.Dispose();
                });
                (this._inactiveViewModels.FossilizedLookup).Clear();
            }

            return foundCorruption;
        }


    }
}
