/*
 * Shows the active play list as a Telerik tree and handles item expansion and selection, context
 * menus, double-clicks, drag-and-drop and in-place renaming. Mouse, key and drag handlers are
 * attached in OnLoaded and removed in OnUnloaded, and ExpandItemIntoView requests that arrive
 * while the view is not loaded are queued and replayed on the next load. A drag takes the whole
 * current selection; OnDragOver decides whether a drop is allowed, and OnDrop works out a parent
 * and index and then runs either a MoveCommand, for items already in the active play list, or an
 * AddManyPlayToysFromDataCommand, for items from elsewhere. Renaming starts through NameContext,
 * and the edit handlers check the typed text with the name's ValidChange, block commit while it is
 * invalid, and use _forceCancel so the view can cancel its own edit past that block.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Logging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Navigation.ViewModels.Tree;
using UI.WpfCore.Controls;
using UI.WpfCore.UIElements.Styles;
using UI.WpfCore.Views;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using Key = System.Windows.Input.Key;

namespace UI.Navigation.Wpf.Views.Tree
{
    [Export]
    public partial class PlayListView : DockableViewBase, IPlayListView, IView, IEditableName
    {
        #region Public Methods
                
        /// <summary>
        /// True only between OnLoaded and OnUnloaded; ExpandItemIntoView reads it to decide whether
        /// to search now or queue the request.
        /// </summary>
        bool _loadedCompleted;

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PlayListView");

        public PlayListView()
        {
            this.InitializeComponent();

            // BringPathIntoView in InnerFindInTree splits the path string it receives on this
            // separator.
            this.PlayList.PathSeparator = '/'.ToString();
            // The handlers are kept in readonly fields so that the same delegate instances given
            // to AddHandler can later be given to RemoveHandler.
            _leftButtonEventHandler = OnMouseLeftButtonDown;
            _keyEventHandler = KeyEventHandler;
            // Only Loaded is subscribed here; OnLoaded swaps it for Unloaded and OnUnloaded swaps
            // back, so each load cycle attaches the handlers once, even if the view is loaded and
            // unloaded repeatedly.
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Called when [loaded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removing Loaded before adding Unloaded keeps exactly one of the two lifecycle
            // handlers subscribed at any time.
            Loaded -= OnLoaded;
            Unloaded += OnUnloaded;
            // The third argument is handledEventsToo, so clicks and key presses already handled by
            // the tree's own items still reach this view.
            PlayList.AddHandler(MouseLeftButtonDownEvent, _leftButtonEventHandler, true);
            PlayList.AddHandler(KeyDownEvent, _keyEventHandler, true);

            // These drag handlers are also registered with handledEventsToo set to true, so they
            // run even after the tree has handled the drag events.
            DragDropManager.AddDragInitializeHandler(this, OnDragInitialized, true);
            DragDropManager.AddDragOverHandler(this, OnDragOver, true);
            DragDropManager.AddDropHandler(this, OnDrop, true);
            DragDropManager.AddDragDropCompletedHandler(this, OnDragDropCompleted, true);

            // The flag is set before the queue is drained, so calls made from now on run at once
            // instead of queueing; the list is cleared afterwards so each queued search starts
            // only once.
            _loadedCompleted = true;
            foreach (var f in _pendingOnLoadedActions)
                f();
            _pendingOnLoadedActions.Clear();
        }

        /// <summary>
        /// Called when [unloaded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Once this is cleared, ExpandItemIntoView queues requests again until the next
            // OnLoaded.
            _loadedCompleted = false;
            Unloaded -= OnUnloaded;
            Loaded += OnLoaded;
            PlayList.RemoveHandler(MouseLeftButtonDownEvent, _leftButtonEventHandler);
            PlayList.RemoveHandler(KeyDownEvent, _keyEventHandler);

            DragDropManager.RemoveDragInitializeHandler(this, OnDragInitialized);
            DragDropManager.RemoveDragOverHandler(this, OnDragOver);
            DragDropManager.RemoveDropHandler(this, OnDrop);
            DragDropManager.RemoveDragDropCompletedHandler(this, OnDragDropCompleted);
        }

        /// <summary>
        /// The pending on loaded actions
        /// </summary>
        readonly List<Action> _pendingOnLoadedActions = new List<Action>();

        /// <summary>
        /// Expands the item into view.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="selectItem">if set to <c>true</c> [select item].</param>
        public async Task ExpandItemIntoView(ICubbyViewModel item, bool selectItem)
        {
            // When the view is not loaded, the request is stored and replayed in OnLoaded, and the
            // returned task completes at once, before the item has been shown.
            if (_loadedCompleted)
                await InnerFindInTree(item, selectItem);
            else
                _pendingOnLoadedActions.Add(async () => await InnerFindInTree(item, selectItem));
        }

        /// <summary>
        /// Inners the find in tree.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="select">if set to <c>true</c> [select].</param>
        private async Task InnerFindInTree(ICubbyViewModel item, bool select)
        {
            // The tree path is that of the first holder of the item's toy; if there is no holder,
            // the null-conditional operator makes the path null.
            var path = item.GetToy().GetFirstHolderOfMe()?.GetPath(false);
            PlayList.BringPathIntoView(path);
            // Selection goes through the shared SelectionManager with Tree as its source, and only
            // when the caller asks for it.
            if (select)
                await ViewModel.Facade.SelectionManager.SetSelection(item, SelectionSource.Tree);
        }
      
        /// <summary>
        /// A direct cast, so a DataContext of any other type throws InvalidCastException when a
        /// handler reads ViewModel.
        /// </summary>
        private PlayListViewModel ViewModel => (PlayListViewModel)DataContext;

        /// <summary>
        /// Clicks directly on a Button are ignored. Otherwise the toy view model comes from the
        /// clicked element's DataContext, which is either a cubby, whose ToyViewModel is taken, or
        /// a toy view model itself; when one is found its properties are pushed to the properties
        /// and criteria panel.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            var buttonTest = e.MouseDevice.DirectlyOver as Button;
            if (buttonTest != null) return;
            IToyViewModel toyVm = null;
            var cubbyVm = (e.OriginalSource as FrameworkElement)?.DataContext as ICubbyViewModel;
            if (cubbyVm != null)
                toyVm = cubbyVm.ToyViewModel;

            var tModel = (e.OriginalSource as FrameworkElement)?.DataContext as IToyViewModel;
            if (tModel != null)
                toyVm = tModel;

            if (toyVm != null)
                new PushToPropertiesAndCriteriaPanelUserAction{Facade = toyVm.Facade}.Execute(null);
        }
        
        private async void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var toyVM = ((e.OriginalSource as FrameworkElement)?.DataContext as ICubbyViewModel)?.ToyViewModel;
            if (toyVM == null)
            {
                // With no cubby under the pointer, the menu offers only a group action on an empty
                // target list, with Background as its source.
                var emptyUserActions = new List<IUserAction>{new GroupUserAction(ViewModel.Facade, SelectionSource.Background)};
                ContextMenuHelper.SetContextOnUserActions(emptyUserActions, new List<ICubbyViewModel>());
                ContextMenuHelper.PopulateMenuItems(emptyUserActions, PlayList.ContextMenu, null);
                return;
            }

            var facade = ViewModel.Facade;
            var cubbyVm = facade.ViewModelManager.ViewModelForCubby(toyVM.GetToy().GetFirstHolderOfMe());
            // If the right-clicked cubby is selected, the actions cover every selected cubby under
            // the active play list; otherwise they cover just that cubby. Example: with three
            // items selected, right-clicking one of them gives three targets, while right-clicking
            // an unselected item gives one.
            var targets = facade.SelectionManager.IsSelected(cubbyVm) ? facade.SelectionManager.SelectedCubbyViewModels.Where(cvm => cvm.IsDescendentOf(ViewModel.Facade.ActivePlayList)).ToList() : cubbyVm.YieldList();
            var actions = UserAction.GetDistinctUserActionsFor(targets, true).ToList();
            actions.Add(new RenameToyUserAction(this){ Facade = ViewModel.Facade, OverrideSelection = targets });
            // Context is set only when the menu got items. OnMouseLeftButtonDown checks it so that
            // it does not deselect while a menu is open, and OnContextMenuClosing clears it.
            if (ContextMenuHelper.PopulateMenuItems(actions, PlayList.ContextMenu, null))
                ViewModel.Facade.SelectionManager.Context = cubbyVm;
        }

        private void OnContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            ViewModel.Facade.SelectionManager.Context = null;
            ContextMenuHelper.DisposeUserItemsInMenu(PlayList.ContextMenu);
        }

        private async void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click on the tree background, whose DataContext is the PlayListViewModel rather
            // than an item, finishes any rename and then clears the selection. It does nothing
            // while a context menu has set Context.
            if ((e.OriginalSource as FrameworkElement)?.DataContext is PlayListViewModel && ViewModel.Facade.SelectionManager.Context == null)
            {
                AcceptOrCancelEdit();
                await ViewModel.Facade.SelectionManager.DeselectAll(SelectionSource.PlayList);
            }
        }

        #region CrudDragDrop
        
        private void OnDragInitialized(object sender, DragInitializeEventArgs e)
        {
            // Each new drag re-arms OnDrop, which clears this flag when it handles a drop.
            _canRespondToValidDrop = true;
            if (!(DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) is TreeViewDragDropOptions options))
                return;

            // The dragged items are replaced with the whole current selection, so dragging one of
            // several selected items drags them all.
            options.SetDraggedItems(ViewModel.Facade.SelectionManager.SelectedCubbyViewModels);


            var dragVisualViewModel = new DragVisualViewModel();
            dragVisualViewModel.CurrentDraggedCubbies = options.DraggedItems.OfType<ICubbyViewModel>().ToList();
            foreach(var c in dragVisualViewModel.CurrentDraggedCubbies)
                logger.Trace($"Dragging {c}");
            e.DragVisual = new DragVisual
            {
                Content = dragVisualViewModel,
                ContentTemplate = Resources["DraggedItemTemplate"] as DataTemplate,
                IsDraggingMultipleItems = dragVisualViewModel.CurrentDraggedCubbies.Count > 1,
            };

            // The drag visual sits 12 pixels right of and below the point where the drag started.
            e.DragVisualOffset = new Point(e.RelativeStartPoint.X + 12, e.RelativeStartPoint.Y + 12);
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            // The dragged items must be non-empty and either all inside the active play list (a
            // reorder) or all outside it (an add); a mix is refused. A reorder into an item needs
            // a target that is not itself dragged and whose toy is an IDrillableContainer. An add
            // needs every item to offer a PlayToyUserActionBase action and to be unlocked.
            if (e.Data == null) return;
            _canRespondToValidDrop = true;
            if (DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) is TreeViewDragDropOptions options)
            {
                var items = options.DraggedItems?.OfType<ICubbyViewModel>().ToList();
                if (items == null || !items.Any())
                {
                    PreventDrop(e);
                    return;
                }

                // Example: two items from the active play list and one from elsewhere give
                // purePlaylist true from the first item, the third item differs, and the drop is
                // refused.
                var purePlaylist = items.First().IsDescendentOf(ViewModel.Facade.ActivePlayList);

                if ( items.Any(cvm => (cvm.IsDescendentOf(ViewModel.Facade.ActivePlayList) != purePlaylist)) )
                {
                    PreventDrop(e);
                    return;
                }

                if (purePlaylist)
                {
                    var cub = (options.DropTargetItem as FrameworkElement)?.DataContext as CubbyViewModel;
                    if (cub != null)
                    {
                        if (options.DropPosition == DropPosition.Inside)
                        {
                            if (items.Contains(options.DropTargetItem.DataContext))
                            {
                                PreventDrop(e);
                                return;
                            } 
                            else if (!(cub.GetToy() is IDrillableContainer))
                            {
                               PreventDrop(e);
                               return;
                            }
                        }
                        // A drop after an expanded item is refused and the between-items line is
                        // hidden.
                        if (options.DropPosition == DropPosition.After && cub.IsExpanded)
                        {
                            if (PlayList.Template.FindName("DragBetweenItemsFeedback", PlayList) is FrameworkElement feedback)
                                feedback.Visibility = Visibility.Collapsed;                            
                            PreventDrop(e);
                        }
                        return;
                    }
                    // With no item under the pointer, the drop counts as an append, which matches
                    // OnDrop calling MoveItemsToEnd when it finds no target item.
                    options.DropPosition = DropPosition.After;
                    if (PlayList.Template.FindName("DragBetweenItemsFeedback", PlayList) is FrameworkElement feedback2)
                    {
                        feedback2.Visibility   = Visibility.Visible;
                        // The between-items line is moved to 8 pixels above the tree's desired
                        // height, which marks the end of the list.
                        feedback2.RenderTransform = new TranslateTransform(0,PlayList.DesiredSize.Height-8);
                    }
                }
                else
                {
                    // An outside item is accepted only if at least one of its distinct user
                    // actions is a PlayToyUserActionBase and its toy is not locked.
                    if (items.Any(cvm => !UserAction.GetDistinctUserActionsFor(cvm.YieldList(), false).Any(m => m is PlayToyUserActionBase))
                        || items.Any(c => c.GetToy().Locked))
                        PreventDrop(e);
                }
            }
            else
                PreventDrop(e);
        }

        private async void OnDrop(object sender, DragEventArgs e)
        {
            // This flag stops a drop from being handled twice for one drag. It is cleared below
            // and set again by OnDragInitialized, OnDragOver and OnDragDropCompleted.
            if (!_canRespondToValidDrop)
            {
                PreventDrop(e);
                return;
            }
            
            _canRespondToValidDrop = false;
            if (e.Data == null)
            {
                PreventDrop(e);
                return;
            }

            if (e.AllowedEffects != DragDropEffects.None)
            {
                if (DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) is TreeViewDragDropOptions options)
                {
                    var items = options.DraggedItems?.OfType<ICubbyViewModel>().ToList();
                    // The drop action is set to Copy, and the model is changed by the commands
                    // below rather than by the tree.
                    options.DropAction = DropAction.Copy;
                    if (items != null && items.Any())
                    {
                        var isPurePlaylist = items.First().IsDescendentOf(ViewModel.Facade.ActivePlayList);
                        var targetItem = (options.DropTargetItem as FrameworkElement)?.DataContext as ICubbyViewModel;
                        if (targetItem != null)
                        {
                            var relativeDropPosition = options.DropPosition;
                            await MoveItems(items, targetItem, relativeDropPosition, isPurePlaylist);
                        }
                        else
                            await MoveItemsToEnd(items, isPurePlaylist);
                    }
                }
            }

            // The event is marked handled whenever this point is reached, even if no items were
            // moved.
            e.Handled = true;
        }

        private void OnDragDropCompleted(object sender, DragDropCompletedEventArgs e)
        {
            _canRespondToValidDrop = true;
        }

        private async Task MoveItemsToEnd(List<ICubbyViewModel> vms, bool reorder)
        {
            // The child count of the active play list is the insert index for an append: with 5
            // children the items go in at index 5, after the last one.
            var chilLn = ViewModel.Facade.PlayToysManager.ActivePlayList.Children.Count;
            if (reorder)
            {
                // A null parent is resolved to the active play list in DoMoveOrCopy.
                await DoMoveOrCopy(vms.Select(vm => vm.Cubby), null, chilLn);
            }
            else
            {
                await new AddManyPlayToysFromDataCommand(ViewModel.Facade, vms.Select(cvm => cvm.GetToy()).ToList(), null, chilLn).Run();
            }
        }

        private async Task MoveItems(List<ICubbyViewModel> vms, ICubbyViewModel targetItem, DropPosition relativeDropPosition, bool reorder)
        {
            var facade = ViewModel.Facade;
            // Dropping onto one of the dragged items does nothing.
            if (vms.Contains(targetItem))
                return;
            var facadeAsContainer = ((Toy)facade.PlayToysManager.ActivePlayList);
            Cubby newParentCub;
            int index;
           var targetCubby = targetItem.Cubby;
            switch (relativeDropPosition)
            {
                // Inside appends the items as the last children of the target.
                case DropPosition.Inside:
                    newParentCub = targetCubby;
                    index = newParentCub.GetChildren().Count;
                    break;
                case DropPosition.Before:
                case DropPosition.After:
                default:
                    // Before and After use the target's tree parent, or the holder of the active
                    // play list when the target has no parent. Example: a target at index 2 gives
                    // index 2 for Before and 3 for After.
                    newParentCub = targetCubby.Parent == null ? facadeAsContainer.GetFirstHolderOfMe() : targetCubby.FirstTreeNodeParent();
                    index = newParentCub.GetChildren().IndexOf(targetCubby);
                    if (relativeDropPosition == DropPosition.After)
                        index++;
                   break;
            }
            // Items from the play list are moved; items from elsewhere are added as new play toys
            // under the parent's toy at the same index.
            if (reorder)
            {
               await DoMoveOrCopy(vms.Select(cvm => cvm.Cubby), newParentCub, index);
            }
            else
            {
                await new AddManyPlayToysFromDataCommand(ViewModel.Facade, vms.Select(cvm => cvm.GetToy()).ToList(), newParentCub.GetToy(), index).Run();
            }
        }

        private async Task DoMoveOrCopy(IEnumerable<Cubby> cubbies, Cubby newParentCub, int index = -1)
        {
            var facade = ViewModel.Facade;
            // A null parent means the active play list itself.
            var targetToy = ((Thing)newParentCub)?.GetToy() ?? facade.PlayToysManager.ActivePlayList;
            await new MoveCommand(facade, cubbies, targetToy, false, index).Run();
        }

        private bool _canRespondToValidDrop;

        private void PreventDrop(DragEventArgs e)
        {
            // Effects None shows the no-drop feedback, and Handled keeps other handlers from
            // acting on the event.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        #endregion

        #region curent edited row

        #region Fields
        /// <summary>
        /// The row being renamed: set in Tree_OnEditStarted and cleared in Tree_OnEditedEnded.
        /// </summary>
        private RadTreeViewItem _itemInEdit;
        /// <summary>
        /// Set just before the view calls CancelEdit itself, so that OnPreviewEditCanceled lets
        /// that cancel through even while the name is invalid; that handler then resets it.
        /// </summary>
        private bool _forceCancel;
        #endregion
        private readonly MouseButtonEventHandler _leftButtonEventHandler;
        private readonly KeyEventHandler _keyEventHandler;

        private void KeyEventHandler(object sender, KeyEventArgs e)
        {
            // Keys are checked only while the tree is editing a row.
            if (!PlayList.IsEditing)
                return;
            ProcessKeyInEditMode(e);
        }

        #region Overriden functionality
        private void Tree_OnPreviewEditStarted(object sender, RadTreeViewItemEditedEventArgs e)
        {
            var itemBeingEdited = e.OriginalSource as RadTreeViewItem;
            // Marking the event handled keeps a row whose toy is locked by the user from entering
            // edit mode.
            if (itemBeingEdited?.DataContext is CubbyViewModel cub &&  cub.ToyViewModel.LockedByUser)
                e.Handled = true;
        }

        void Tree_OnEditStarted(object sender, RadTreeViewItemEditedEventArgs e)
        {
            _itemInEdit = (RadTreeViewItem)e.OriginalSource;
            _forceCancel = false;
        }

        async void Tree_OnEditedEnded(object sender, RadTreeViewItemEditedEventArgs e)
        {
            // The edit box writes the typed text into the name's DisplayValue, which sends nothing:
            // a commit sends the name's command, a cancel reads the name back.
            var name = (_itemInEdit?.DataContext as ICubbyViewModel)?.ToyViewModel.Name;
            // The edit state is cleared before the command is awaited, so a new edit can begin
            // meanwhile; setting NameContext to null starts no edit.
            _itemInEdit = null;
            _forceCancel = false;
            NameContext = null;
            if (e.RoutedEvent == RadTreeView.EditCanceledEvent)
                name?.ProcessorRefresh();
            else if (name?.OnUserChanged?.Invoke() is { } command)
                await command.Run();
        }

        private void PreviewEditChanges(object sender, RadTreeViewItemEditedEventArgs e)
        {
            //prevent saving invalid state
            var cub = _itemInEdit.DataContext as CubbyViewModel;
            if (cub == null) return;
            var pName = cub.ToyViewModel as IPlayToyViewModel;
            // Play toys are validated through their DisplayName, and other toys through Name; the
            // same choice is made in every edit handler.
            var name = pName?.DisplayName ?? cub.ToyViewModel.Name;
            var textbox = _itemInEdit.FindChildByType<NTextBox>();
            var text = textbox?.Text;

            var textValue = name as TextValue;
            if (textValue == null || text == null)
                return;
            // ValidChange returns an error text for invalid input and null for valid input; a
            // non-null result marks the name invalid, and handling the event stops the commit.
            textValue.InvalidValueText = textValue.ValidChange?.Invoke(text);
            if (textValue.InvalidValueText != null)
            {
                ((ITextValue)textValue).DisplayValueIsInvalid = true;
                e.Handled = true;
            }
        }

        private void OnPreviewEditCanceled(object sender, RadTreeViewItemEditedEventArgs e)
        {
            if (_forceCancel)
            {
                _forceCancel = false;
                return;
            }

            var cub = _itemInEdit.DataContext as CubbyViewModel;
            if (cub == null) return;
            var pName = cub.ToyViewModel as IPlayToyViewModel;
            var name = pName?.DisplayName ?? cub.ToyViewModel.Name;

            // While the name is invalid, a cancel not started by the view is blocked, so the user
            // must correct the text or press Escape, which forces the cancel in
            // ProcessKeyInEditMode.
            if (name.DisplayValueIsInvalid)
                e.Handled = true;
        }

        #endregion


        #region Changes not carried to collection
        private void ProcessKeyInEditMode(KeyEventArgs e)
        {

            // A row with no cubby view model has nothing to rename, so its edit is forcibly
            // cancelled at once.
            var toy = (_itemInEdit.DataContext as CubbyViewModel)?.ToyViewModel;
            if (toy == null)
            {
                _forceCancel = true;
                _itemInEdit.CancelEdit();
                return;
            }
            var pName = toy as IPlayToyViewModel;
            var name = pName?.DisplayName ?? toy.Name;
            var textbox = _itemInEdit.FindChildByType<NTextBox>();
            var text = textbox?.Text;
            var textValue = name as TextValue;
            if (textValue != null && text != null)
            {
                // On KeyDown the text box still holds the text as it was before this key, and that
                // text is what gets checked.
                textValue.InvalidValueText = textValue.ValidChange?.Invoke(text);
                if (name.InvalidValueText != null)
                {
                    name.DisplayValueIsInvalid = true;
                    //prevent saving invalid state
                    if (e.Key == Key.Return || e.Key == Key.Enter)
                        e.Handled = true;
                    else if (e.Key == Key.Escape)
                    {
                        // Escape with invalid text forces the cancel through
                        // OnPreviewEditCanceled.
                        _forceCancel = true;
                        _itemInEdit.CancelEdit();
                    }
                }
            }
        }
    
        #endregion


        #region IPlaylistView

        /// <summary>
        /// Called on a background click: a valid name is committed, and an invalid one is forcibly
        /// cancelled so the tree does not stay stuck in edit mode.
        /// </summary>
        public void AcceptOrCancelEdit()
        {
            if (!PlayList.IsEditing || !(_itemInEdit.DataContext is ICubbyViewModel cub))
                return;

            var pName = cub.ToyViewModel as IPlayToyViewModel;
            var name = pName?.DisplayName ??  cub.ToyViewModel.Name;
            if (name.DisplayValueIsInvalid)
            {
                _forceCancel = true;
                _itemInEdit.CancelEdit();
            }
            else
                _itemInEdit.CommitEdit();
        }

        #endregion
        #endregion


        private ICubbyViewModel _nameContext;
        public ICubbyViewModel NameContext
        {
            internal get { return _nameContext;}
            set
            {

                // Toys locked by the user are ignored and the previous value is kept; any other
                // non-null value starts editing its row.
                if (value != null && value.ToyViewModel.LockedByUser) return;

                _nameContext = value;
                if (_nameContext != null)
                    StartEditMode();
            }
        } 

        private void StartEditMode(RadTreeViewItem row = null)
        {
            if (row == null)
            {
                // If the row for NameContext has no container yet, or the container is not loaded
                // yet, editing is left to TreeViewItem_Loaded, which starts it when the row loads.
                row = PlayList.ContainerFromItemRecursive(NameContext);

                if (row == null)
                    return;
            }

            if (row.IsInEditMode)
                return;

            if (row.IsLoaded)
                row.IsInEditMode = true;
        }

        private void TreeViewItem_Loaded(object sender, RoutedEventArgs e)
        {
            var row = (RadTreeViewItem) sender;

            // A row enters edit mode on load only when it shows the current NameContext; the
            // handler then removes itself, so it runs once per subscription.
            if (NameContext?.Equals(row.DataContext) == true)
                row.IsInEditMode = true;

            row.Loaded -= TreeViewItem_Loaded;
        }

       private void EditTextBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            var textbox = sender as NTextBox;

            if (textbox == null)
                return;

            // Focusing and selecting all text means typing replaces the whole name.
            textbox.Focus();
            textbox.SelectAll();
        }
        /// <summary>
        /// The IView member forwards to the element's own DataContext, the same value that
        /// ViewModel casts.
        /// </summary>
        object IView.DataContext
        {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }

        #endregion

    }
}
