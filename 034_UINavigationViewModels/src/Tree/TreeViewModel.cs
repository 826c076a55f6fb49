/*
 * Backs the tree pane. It exposes a root node and a title that appends the SPC manager's context
 * extension, provides expand-all and collapse-all commands, and forwards tree selection changes
 * and dropped files to the facade. The root falls back to Facade.DataNode while no explicit root
 * is set. Root and title are re-announced on SPC context changes. The title alone is re-announced
 * on culture change and processor refresh. The constructor subscribes to SPCContextChanged and
 * OnDispose unsubscribes.
 */
#nullable enable

using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Composition;
using System.Windows.Input;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.UI;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;


namespace UI.Navigation.ViewModels.Tree
{
    [Export]
    public class TreeViewModel : PaneViewModelBase, ITreeViewModel, ISelectionChanged
    {
        private ICubbyViewModel? _treeRoot;
        /// <summary>
        /// This is a direct cast and throws if View is not an ITreeView. ExpandItemIntoView uses a
        /// type pattern instead and does nothing in that case.
        /// </summary>
        public ITreeView TreeView => (ITreeView)View;

        #region Construction
        public TreeViewModel(IFacade facade) : base ( facade, false, false, false )
        {
            // Without a UI context this assigns null. The setter sees no change and stays silent,
            // and the getter returns Facade.DataNode.
            TreeRoot = facade.UIContext?.GetToy().GetFirstHolderOfMe().GetViewModel( facade );
            facade.SPCManager.SPCContextChanged += OnSPCContextChanged;
        }
        #endregion // Construction

        public void DeselectAll()
        {
            Facade?.SelectionManager.DeselectAll ( SelectionSource.TreeView );
        }

        public void OnFilesDropped( IEnumerable<string> files )
        {
            // The files are copied into a list before the embed command runs.
            new EmbedFilesCommand ( Facade, files.ToList (), null ).Run ();
        }

        public ICubbyViewModel TreeRoot 
        {
            // A null root is never exposed, because Facade.DataNode stands in until a root is
            // assigned.
            get { return _treeRoot ?? Facade.DataNode; }
            set
            {
                // Assigning the same instance again raises neither notification.
                if ( value == _treeRoot )
                    return;

                _treeRoot = value;
                RaisePropertyChanged(nameof( TreeRoot ));
                RaisePropertyChanged(nameof( TitleForTreePane ));
            }
        }

        public string TitleForTreePane => Strings.Tree + Facade.SPCManager.ExtensionForTreeTitleContext ();

        public ICommand ExpandAll => new DelegateCommand ( () => SetExpansionState ( true ) );

        public ICommand CollapseAll => new DelegateCommand ( () => SetExpansionState ( false ) );

        private void SetExpansionState(bool isExpanded)
        {
            // Takes a snapshot of every cubby view model, then changes expansion only on those
            // included in the tree.
            var all = Facade.ViewModelManager.AllCubbyViewModels ().ToList ();

            foreach ( var node in all.Where ( cubby => cubby.IsIncludedInTree ) )
            {
                node.IsExpanded = isExpanded;
            }
        }

        #region ISelectionChanged Implementation

        /// <summary>
        /// With Ctrl held during prompting, removedNodes is cleared in place, so the caller's list
        /// is emptied too and the selection manager only adds nodes.
        /// </summary>
        public void SelectionChanged( List<ICubbyViewModel> addedNodes, List<ICubbyViewModel> removedNodes, SelectionSource selectionSource, bool controlKeyDown )
        {
            // If control key is down and we are in prompt mode, just pretend they didn't deselect anything
            if(controlKeyDown && Facade.PromptingManager.PromptingActive)
                removedNodes.Clear();

            Facade.SelectionManager.SelectionChanged ( addedNodes, removedNodes, selectionSource );
        }

        public double HierarchicalIndent => 20.0;

        #endregion // ISelectionChanged Implemenation

        /// <summary>
        /// The expansion is sent to the dispatcher before the view is touched. If View is not an
        /// ITreeView, nothing happens.
        /// </summary>
        public async Task ExpandItemIntoView( ICubbyViewModel objects, bool selectItem )
        {
            // Dispatcher thread so as not to startle WPF
            await Dispatcher.BeginInvoke(async () =>
                                         {
                                             if ( View is ITreeView treeView )
                                             {
                                                 await treeView.ExpandItemIntoView( objects, selectItem );
                                             }
                                         } );
        }

        #region Culture Changed

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            RaisePropertyChanged( nameof( TitleForTreePane ) );
        }

        #endregion // Culture Changed


        /// <summary>
        /// Makes bindings re-read both the root, whose DataNode fallback is read again, and the
        /// context-dependent title.
        /// </summary>
        private void OnSPCContextChanged( object? sender, System.EventArgs e )
        {
            RaisePropertyChanged( nameof( TreeRoot ) );
            RaisePropertyChanged( nameof( TitleForTreePane ) );
        }

        #region Disposal

        protected override void OnDispose()
        {
            Facade.SPCManager.SPCContextChanged -= OnSPCContextChanged;

            base.OnDispose();
        }

        #endregion // Disposal

        #region Callbacks

        /// <summary>
        /// Only the title is re-announced here. TreeRoot is not.
        /// </summary>
        public override void ProcessorRefresh()
        {
            RaisePropertyChanged( nameof( TitleForTreePane ) );
        }
        #endregion
    }
}
