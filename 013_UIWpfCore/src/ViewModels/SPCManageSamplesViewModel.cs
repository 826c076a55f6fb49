/*
 * Keeps a list of view models for the SPC sample nodes and offers commands to add, edit and delete
 * samples. The constructor fills the list once and then rebuilds it whenever the manager's
 * AvailableOptions collection changes; OnDispose ends that subscription. The view reports
 * selection deltas through SelectionChanged, which updates SelectedItems and re-queries the edit
 * and delete commands. Delete empties SelectedItems before its node deletion runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Windows;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands.SPC;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings;


namespace UI.WpfCore.ViewModels
{
    [System.Composition.Export, System.Composition.Export(typeof(ISPCManageSamplesViewModel))]
    public class SPCManageSamplesViewModel : ViewBoss, ISPCManageSamplesViewModel
    {
        #region Fields

        private IDisposable _updateToken;
        private BusinessLogic.ViewModels.Base.AsyncDelegateCommand _editSampleCommand;
        private BusinessLogic.ViewModels.Base.AsyncDelegateCommand _deleteSampleCommand;
        private SafeObservableCollection<ICubbyViewModel> _selectedItems;
        #endregion

        #region Properties
        public SafeObservableCollection<ICubbyViewModel> SelectedItems
        {
            // SelectedItems is created on first access, so every reader and SelectionChanged share
            // one collection.
            get { return _selectedItems ?? (_selectedItems = new SafeObservableCollection<ICubbyViewModel>() { NeverOnUiThread = false }); }
        }

        public ObservableCollection<ICubbyViewModel> Samples { get; private set; } = new ObservableCollection<ICubbyViewModel>();

        #endregion

        #region Constructors

        public SPCManageSamplesViewModel()
            : base(new WindowParameters(null, true, null, true, true), null, true, true, true, true, null)
        {
            // The list is filled once up front; the subscription then rebuilds it on each
            // collection-changed notification.
            UpdateSampleList();
            _updateToken = Facade.SPCManager.SPCNodesValue
                .AvailableOptions
                .ObserveCollectionChanged()
                .Subscribe((EventPattern<System.Collections.Specialized.NotifyCollectionChangedEventArgs> z) =>
                {
                    UpdateSampleList();
                });
        }

        #endregion

        #region Commands

        public ICommand OkCommand
        {
            get
            {
                // OkCommand, AddSampleCommand and RemoveThisRowCommand each build a new command on
                // every read. None of them has a CanExecute, unlike the cached edit and delete
                // commands.
                return new AsyncDelegateCommand(async _ =>
                {
                    ForceClose();
                });
            }
        }

        public ICommand AddSampleCommand
        {
            get
            {
                return new AsyncDelegateCommand(async _ =>
                {
                    // add new sample
                    new SPCAddEditSampleViewModel(new WindowParameters(null, true, GetWindow, true, true), null).ShowAndForget();
                });
            }
        }

        public AsyncDelegateCommand EditSampleCommand
        {
            get
            {
                // The command is cached so that RaiseCanExecuteChanged, called from
                // SelectionChanged and the delete command, reaches the instance returned earlier.
                // It runs only with exactly one selected row, whose node is cast to SPCSampleNode
                // and opened in the add/edit window.
                return _editSampleCommand ?? (_editSampleCommand = new AsyncDelegateCommand(async _ =>
                {
                    // edit existing sample selected item is node to edit
                    new SPCAddEditSampleViewModel(new WindowParameters(null, true, GetWindow, true, true), (SPCSampleNode)SelectedItems.First().GetToy()).ShowAndForget();
                }, _ => SelectedItems.Count == 1));
            }
        }

        public AsyncDelegateCommand DeleteSampleCommand
        {
            get
            {
                return _deleteSampleCommand ?? (_deleteSampleCommand = new AsyncDelegateCommand(async _ =>
                {
                    // The node list is materialised with ToList before the selection is cleared,
                    // so the delete command still receives every selected node.
                    var cmd = new DeleteSPCSampleCommand(Facade, SelectedItems.Select(cvm => cvm.Cubby.GetToy() as SPCSampleNode).ToList());
                    SelectedItems.Clear();
                    await cmd.Run();
                    // The selection is now empty, so the edit command becomes unavailable.
                    EditSampleCommand.RaiseCanExecuteChanged();
                }, _ => SelectedItems.Count >= 1));
            }
        }

        private void UpdateSampleList()
        {
            // Maps each node from GetSPCNodes to the view model of its first holder and hands that
            // list to Synchronize on the bound collection.
            Samples.Synchronize(Facade.SPCManager.GetSPCNodes(false)
                .Select(n => Facade.ViewModelManager.ViewModelForCubby(n.GetFirstHolderOfMe())).ToList());
        }

        public AsyncDelegateCommand<ICubbyViewModel> RemoveThisRowCommand
        {
            get
            {
                return new AsyncDelegateCommand<ICubbyViewModel>(async cub =>
                {
                    // A null row does nothing. Otherwise that single node goes to the delete
                    // command in a one-item list, and SelectedItems is left untouched.
                    if (cub == null) { return; }
                    var cmd = new DeleteSPCSampleCommand(Facade, ((SPCSampleNode)cub.Cubby.GetToy()).YieldList());
                    await cmd.Run();
                });
            }
        }

        #endregion

        #region ISPCManageSamplesViewModel Implementation

        public override string Title => Strings.Manage_SPC_Samples;

        #endregion

        protected override void OnDispose()
        {
            // Ends the constructor's subscription so the options collection stops triggering
            // UpdateSampleList.
            _updateToken.Dispose();
            base.OnDispose();
        }

        public void SelectionChanged(List<ICubbyViewModel> addedNodes, List<ICubbyViewModel> removedNodes, SelectionSource selectionSource, bool controlKeyDown)
        {
            // Applies the delta to a copy of the current selection: [A, B] with A removed and C
            // added becomes [B, C]. Removals run before additions, so a row that is both removed
            // and added ends up selected.
            List<ICubbyViewModel> currentSelection = SelectedItems.ToList();
            removedNodes.ForEach(r => currentSelection.Remove(r));
            currentSelection.AddRange(addedNodes);
            SelectedItems.Synchronize(currentSelection);

            EditSampleCommand.RaiseCanExecuteChanged();
            DeleteSampleCommand.RaiseCanExecuteChanged();
        }
    }
}
