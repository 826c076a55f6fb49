/*
 * Keeps a list of report inputs in step with the filtered children of the view model for the cubby
 * that holds a given toy. It also tracks which of those inputs are selected and feeds a sub panel
 * with items chosen by a derived class. Selection arrives through UpdateSelection or
 * SelectionChanged. When the constructor is told to, every change to SelectedItems reloads the sub
 * panel and asks the facade for a refresh. ProcessorRefresh re-syncs Inputs and reloads the sub
 * panel, while delete commands remove cubbies through the facade, either for all inputs or for one
 * row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Meshing;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Navigation;
using UI.Interfaces.Prompting;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.Bindables
{
    public abstract class ReportInputsBindableBase : RefreshableVmBase, ISelectionChanged
    {
        /// <summary>
        /// Evaluated on every read of Enabled and inside each button and command check, so its
        /// answer can change between refreshes.
        /// </summary>
        protected readonly Func<bool> _enabledCheck;
        private readonly Toy _toy;
        private readonly IDisposable _selectedItemsToken;
        /// <summary>
        /// Decides which child view models become Inputs; the constructor replaces a null argument
        /// with one that accepts every child.
        /// </summary>
        private readonly Func<ICubbyViewModel, bool> _filterPredeicate;

        private SafeObservableCollection<ICubbyViewModel> _selectedItems;
        private ObservableCollection<ICubbyViewModel> _inputs;
        private ButtonValue _removeInputs;
        private ISubPanel _subMap;

        /// <summary>
        /// Returns a list of toys that are to be loaded in the SubMap (ReportItemOptions List)
        /// </summary>
        protected abstract List<IToyViewModel> GetItemsToLoad();

        public IFacade Facade { get; }

        public bool Enabled => _enabledCheck();

        /// <summary>
        /// Created on first read; the constructor reads it before subscribing, so the subscription
        /// watches the same instance that later reads return.
        /// </summary>
        public SafeObservableCollection<ICubbyViewModel> SelectedItems => _selectedItems ?? (_selectedItems = new SafeObservableCollection<ICubbyViewModel> { NeverOnUiThread = false });
        public ReportInputsBindableBase([NotNull] IFacade facade,
            [NotNull] Toy toy,
            [NotNull] Func<bool> enabledCheck,
            bool updateWhenSelectionChanges = true,
            Func<ICubbyViewModel, bool> filterPredicate = null)
        {
            Facade = facade;
            _toy = toy;
            _filterPredeicate = filterPredicate ?? (_ => true);
            _enabledCheck = enabledCheck;
            if (updateWhenSelectionChanges)
            {
                // Only with this flag set does a selection change reload the sub panel and request
                // a refresh; the token is disposed in OnDispose.
                _selectedItemsToken = SelectedItems
                .ObserveCollectionChanged()
                .Subscribe(a =>
                {
                    UpdateReportItemOptionsVm();
                    Facade.RequestRefresh(this);
                });
            }
            // CubbyVm or its Children may be null, in which case Inputs starts empty until the
            // next ProcessorRefresh fills it.
            var cubVms = CubbyVm?.Children?.Where(cvm => _filterPredeicate(cvm));
            if (cubVms != null)
                Inputs.AddRange(cubVms);
        }

        /// <summary>
        /// Looked up anew on each access, so it follows whichever cubby currently holds the toy.
        /// </summary>
        private ICubbyViewModel CubbyVm => Facade.ViewModelManager.ViewModelForCubby(_toy.GetFirstHolderOfMe());
        public ObservableCollection<ICubbyViewModel> Inputs => _inputs ?? (_inputs = new ObservableCollection<ICubbyViewModel>());
        [Refreshable]
        public ButtonValue RemoveInputs
        {
            get
            {
                if (_removeInputs == null)
                {
                    // Built once and reused. It deletes the cubbies of all current inputs with a
                    // DeleteCommand made here rather than through GetRemoveCubbiesCommand, so
                    // overrides of that method do not change it.
                    _removeInputs = new ButtonValue
                    {
                        EnabledCheck = () => Inputs.Any() && _enabledCheck(),
                        OnUserClicked = () => new DeleteCommand(Facade, Inputs.Select(cubVm => cubVm.Cubby), DeletionMode.Default),
                    };
                }

                return _removeInputs;
            }
        }

        public Prism.Commands.DelegateCommand<ICubbyViewModel> RemoveThisRowCommand
        {
            get
            {
                // A new command object is made on each read of this property; its can-execute
                // check consults only the enabled delegate.
                return new Prism.Commands.DelegateCommand<ICubbyViewModel>(
                    async (cub) =>
               {
                   if (cub == null)
                       return;

                   var c = new GenericCommand(Facade);
                   var delCmd = GetRemoveCubbiesCommand(cub.Cubby.Yield());

                   ICubbyViewModel nextSelected = null;
                   // The next selection is chosen before the delete runs, while the row is still
                   // in Inputs. With Inputs A, B, C and only B selected, deleting B selects C;
                   // deleting C, the last row, wraps to A. When the row is the only input, the
                   // selection is cleared first.
                   c.OnDo = async () =>
                   {
                       if (SelectedItems.Count == 1 && SelectedItems.Contains(cub) && Inputs.Count > 1)
                       {
                           var delIndex = Inputs.IndexOf(cub);
                           if (Inputs.Count > delIndex + 1)
                               nextSelected = Inputs[delIndex + 1];
                           else
                               nextSelected = Inputs.FirstOrDefault();
                       }
                       else if (Inputs.Count == 1)
                       {
                           SelectedItems.Clear();
                       }

                       delCmd.Do();

                       if (nextSelected != null)
                       {
                           SelectedItems.Clear();
                           SelectedItems.Add(nextSelected);
                       }
                   };

                   // Undo restores the deleted cubby but does not restore the earlier selection.
                   c.OnUndo = async () =>
                   {
                       delCmd.Undo();
                   };

                   await c.Run();
               }, x => _enabledCheck()
                    );
            }
        }

        /// <summary>
        /// Used by RemoveThisRowCommand; derived classes may return another command to change how a
        /// single row is removed.
        /// </summary>
        public virtual CommandBase GetRemoveCubbiesCommand(IEnumerable<Cubby> cubbiesToRemove)
        {
            return new DeleteCommand(Facade, cubbiesToRemove, DeletionMode.Default);
        }

        /// <summary>
        /// Replaces the whole selection; items that are not cubby view models are dropped.
        /// </summary>
        public void UpdateSelection(IList reportItemsSelectedItems)
        {
            SelectedItems.Clear();
            if (reportItemsSelectedItems.Count > 0)
            {
                SelectedItems.AddRange(reportItemsSelectedItems.OfType<ICubbyViewModel>().ToList());
            }
        }

        protected void UpdateReportItemOptionsVm()
        {
            // Skipped under unit tests, so the injected sub panel is never created there.
            if (Globals.InUnitTest)
                return;

            SubMap.LoadItems(GetItemsToLoad());
        }

        public override void ProcessorRefresh()
        {
            RaisePropertyChanged("Enabled");
            // Synchronize brings Inputs in line with the filtered children; when CubbyVm is null
            // the current Inputs are kept as they are.
            if (CubbyVm != null)
                Inputs.Synchronize(CubbyVm.Children
                    .Where(cvm => _filterPredeicate(cvm))
                    .ToList());

            UpdateReportItemOptionsVm();
            base.ProcessorRefresh();
        }

        /// <summary>
        /// Resolved from the injector on first use; OnDispose sets it to null, so a later read
        /// would resolve a new panel.
        /// </summary>
        public ISubPanel SubMap => _subMap ?? (_subMap = Injector.GetInstance<ISubPanel>());

        protected override void OnDispose()
        {
            _subMap?.Dispose();
            _subMap = null;
            _selectedItemsToken?.Dispose();
            base.OnDispose();
        }

        public void SelectionChanged(List<ICubbyViewModel> addedNodes, List<ICubbyViewModel> removedNodes, SelectionSource selectionSource, bool controlKeyDown)
        {
            // Applies the delta to a copy, removing the removed nodes first and then appending the
            // added ones. The result then replaces SelectedItems in one synchronize step.
            var currentSelection = SelectedItems.ToList();
            removedNodes.ForEach(r => currentSelection.Remove(r));
            currentSelection.AddRange(addedNodes);

            SelectedItems.Synchronize(currentSelection);
        }
    }
}
