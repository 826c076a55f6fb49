/*
 * Hosts a tree of cubby rows and handles its input: mouse, key and drag-drop handlers, file drops,
 * drag-and-drop moves and copies, context menus, in-place renaming and the eye-button visibility
 * toggles. Handlers are attached to the inner Tree in OnLoaded and removed in OnUnloaded, which
 * re-arms Loaded, so load and unload can repeat. FindInTree requests made before loading are
 * queued and replayed in OnLoaded. Drops become MoveCommand or CopyCommand runs on a worker
 * thread. Renaming is coordinated through _itemInEdit, _forceCancel and NameContext, with each
 * keystroke revalidated and invalid names blocking commit and ordinary cancel.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GARSALIA.Data.Framework;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Navigation.ViewModels.Tree;
using UI.WpfCore.Controls;
using UI.WpfCore.CoreLogic;
using UI.WpfCore.UIElements.Styles;
using IEnumerableExtensions = GARSALIA.Core.IEnumerableExtensions;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using DragDropEffects = System.Windows.DragDropEffects;
using DataObject = System.Windows.DataObject;
using Key = System.Windows.Input.Key;
using ModifierKeys = System.Windows.Input.ModifierKeys;

#endregion

namespace UI.Navigation.Wpf.Views.Tree
{
	/// <summary>
	/// Interaction logic for TreeView.xaml
	/// </summary>
	public partial class RTreeView : IEditableName
	{
		#region Fields

		/// <summary>
		/// True between OnLoaded and OnUnloaded; FindInTree reads it to choose between running now
		/// and queueing.
		/// </summary>
		private bool _loadedCompleted;
		/// <summary>
		/// Filled by FindInTree while unloaded; OnLoaded invokes each entry in order and then
		/// clears the list. The async lambdas run as Action, so each is started but not awaited.
		/// </summary>
		private readonly List<Action> _pendingOnLoadedActions = new List<Action>();

		/// <summary>
		/// Needed to unsubscribe the handler in the Unloaded event (and there are some edge cases for why it might not have been loaded first...)
		/// </summary>
		private readonly MouseButtonEventHandler _leftButtonEventHandler;
		/// <summary>
		/// RemoveHandler must receive the same delegate instance that AddHandler got, so the key
		/// handler is stored just like the mouse handler.
		/// </summary>
		private readonly KeyEventHandler _keyEventHandler;
		/// <summary>
		/// Turns eye-button press, drag-over and click into SetVisibilityCommands through the three
		/// lambdas set in the constructor.
		/// </summary>
		private readonly TreeVisibilityHelper _treeVisHelper;
		/// <summary>
		/// Row whose name is being edited; set in Tree_OnEditStarted, cleared in
		/// Tree_OnEditedEnded, and read by the key, preview and cancel handlers.
		/// </summary>
		private RadTreeViewItem _itemInEdit;
		/// <summary>
		/// Set just before this code calls CancelEdit itself, so OnPreviewEditCanceled lets that
		/// cancel through even while the name is invalid.
		/// </summary>
		private bool _forceCancel;
		private ICubbyViewModel _nameContext;
		/// <summary>
		/// Last row sent to PromptingManager.MouseEnter; repeated enters on the same row are not
		/// resent, and MouseLeave receives this value.
		/// </summary>
		private IToyViewModel _lastEnteredRow;

		#endregion

		#region Properties

		/// <summary>
		/// Casts DataContext on every read: a null DataContext gives null, and any other type
		/// throws InvalidCastException.
		/// </summary>
		private TreeViewModel _viewModel => (TreeViewModel)DataContext;

		#endregion

		#region Constructors

		public RTreeView()
		{
			InitializeComponent();

			Tree.PathSeparator = '/'.ToString();

			// Each method-group conversion creates one delegate that is stored, so OnUnloaded
			// removes exactly what OnLoaded added.
			_leftButtonEventHandler = DeselectIfNotInRow;
			_keyEventHandler = KeyEventHandler;

			// Only Loaded is hooked here; OnLoaded hooks Unloaded, and OnUnloaded hooks Loaded
			// again.
			Loaded += OnLoaded;

			_treeVisHelper = new TreeVisibilityHelper(this)
			{
				DownAction = (IToyViewModel tvm, out VisibilityState desiredVisState) =>
				{
					VisibilityState vis = tvm.VisibilityState;
					// A row the eye hid (Invisible, read back as VisibleAsInvisible) turns visible;
					// a visible row, or one grayed by a hidden ancestor, hides itself.
					desiredVisState = vis == VisibilityState.VisibleAsInvisible ||
					                  vis == VisibilityState.VisibleAsIndependent
						? VisibilityState.Visible
						: VisibilityState.Invisible; //unchecks straight from light-gray check

					// A press targets only the pressed row's toy, whatever the selection is.
					HashSet<Toy> hashSet = new() { tvm.GetToy() };

					return new SetVisibilityCommand(tvm.Facade, hashSet, desiredVisState);
				},
				MoveAction = (but, hoveredButton, desiredVis) =>
				{
					// Called for each button the drag passes over; returning null means no command
					// for that button.
					if (but.Tag as string != "visButton") return null;

					if (but.DataContext is not ICubbyViewModel cubVm) return null;
					IToyViewModel tvm = cubVm.ToyViewModel;

					// Rows already in the desired state yield no command, so dragging back over
					// them adds nothing.
					if (tvm.VisibilityState == desiredVis) return null;

					return new SetVisibilityCommand(cubVm.Facade, new HashSet<Toy>() { tvm.GetToy() }, desiredVis);
				},
				ClickAction = (cubVm, state) =>
				{
					IFacade facade = cubVm.Facade;
					// Only selected rows under the facade's DataNode count; other selected rows
					// are left out.
					HashSet<ICubbyViewModel> selectionWithoutPlaylists = facade.SelectionManager
						.SelectedCubbyViewModels
						.Where(cvm => cvm.IsDescendentOf(facade.DataNode)).ToHashSet();

					HashSet<Toy> toys;
					// A clicked row that is selected applies the state to the other selected rows
					// but not to itself. For example, with {A, B, C} selected, clicking B gives
					// toys {A, C}. An unselected row applies the state to itself alone.
					if (selectionWithoutPlaylists.Contains(cubVm))
					{
						selectionWithoutPlaylists.Remove(cubVm);
						toys = selectionWithoutPlaylists.Select(cvm => cvm.ToyViewModel.GetToy()).ToHashSet();
					}
					else
					{
						toys = new HashSet<Toy>() { cubVm.ToyViewModel.GetToy() };
					}

					return new SetVisibilityCommand(facade, toys, state);
				}
			};
		}

		#endregion

		#region key down handler

		private void KeyEventHandler(object sender, KeyEventArgs e)
		{
			// Outside edit mode keys are ignored; in edit mode every key reruns name validation.
			if (!Tree.IsEditing) return;

			ProcessKeyInEditMode(e);
		}

		#endregion

		#region Event handlers

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Swapping Loaded for Unloaded means each load subscribes once, even across repeated
			// load and unload cycles.
			Loaded -= OnLoaded;
			Unloaded += OnUnloaded;

			// Passing true makes these run even when the tree or a row has already marked the
			// event handled.
			Tree.AddHandler(MouseLeftButtonDownEvent, _leftButtonEventHandler, true);
			Tree.AddHandler(KeyDownEvent, _keyEventHandler, true);

			DragDropManager.AddDragInitializeHandler(Tree, OnDragInitialized, true);
			DragDropManager.AddDragOverHandler(Tree, OnDragOver, true);
			DragDropManager.AddDropHandler(Tree, OnDrop, true);
			DragDropManager.AddDragDropCompletedHandler(Tree, OnDragDropCompleted, true);

			// Set before the replay, so any FindInTree call made from now on runs directly instead
			// of being added to the list.
			_loadedCompleted = true;
			foreach (var loadedAction in _pendingOnLoadedActions)
			{
				loadedAction();
			}
			_pendingOnLoadedActions.Clear();
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			// Cleared first, so FindInTree calls made while unloaded are queued for the next
			// OnLoaded.
			_loadedCompleted = false;
			Unloaded -= OnUnloaded;
			Loaded += OnLoaded;
			Tree.RemoveHandler(MouseLeftButtonDownEvent, _leftButtonEventHandler);
			Tree.RemoveHandler(KeyDownEvent, _keyEventHandler);

			DragDropManager.RemoveDragInitializeHandler(Tree, OnDragInitialized);
			DragDropManager.RemoveDragOverHandler(Tree, OnDragOver);
			DragDropManager.RemoveDropHandler(Tree, OnDrop);
			DragDropManager.RemoveDragDropCompletedHandler(Tree, OnDragDropCompleted);
		}

		private void OnDragDropCompleted(object sender, DragDropCompletedEventArgs e)
		{
			// Asks the nearest ancestor implementing ITreeView to refresh its cursor; nothing
			// happens if there is none.
			VisualHelpers.FindInterfacedAncestor<ITreeView>(this)?.UpdateCursor();
		}

		private void PreventDrop(DragEventArgs e)
		{
			e.Effects = DragDropEffects.None;
			e.Handled = true;
		}

		private void OnDrop(object sender, DragEventArgs e)
		{
			DataObject dataObject = (DataObject)e.Data;

			// Files dropped from outside go to the view model and skip the tree-row logic.
			if (dataObject.GetDataPresent(DataFormats.FileDrop))
			{
				var files = (string[])dataObject.GetData(DataFormats.FileDrop);
				_viewModel.OnFilesDropped(files);
				e.Handled = true;
				return;
			}

			// Only Alt with no other modifier copies; any other combination moves.
			bool doCopy = Keyboard.Modifiers == ModifierKeys.Alt;
			if (e.AllowedEffects == DragDropEffects.None) return;

			TreeViewDragDropOptions options =
				DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;

			if (options is null) return;

			options.DropAction = DropAction.Set;

			List<ICubbyViewModel> droppedItems = options.DraggedItems.OfType<ICubbyViewModel>().ToList();

			if (droppedItems.Count > 0)
			{
				// A drop target that is missing or not a cubby row appends the items to the end of
				// the root.
				ICubbyViewModel targetItem = (((FrameworkElement)options.DropTargetItem)?.DataContext) as ICubbyViewModel;


				if (targetItem is not null)
				{
					DropPosition relativeDropPosition = options.DropPosition;

					MoveItems(droppedItems, targetItem, relativeDropPosition, doCopy);
				}
				else
				{
					MoveItemsToEnd(droppedItems, doCopy);
				}

				e.Handled = true;
			}
		}

		private void MoveItemsToEnd(IEnumerable<ICubbyViewModel> droppedItems, bool doCopy)
		{
			List<Cubby> droppedCubbies = droppedItems.Select(vm => vm.Cubby).ToList();
			// Index is the child count of the facade's DataNode, placing items after the last
			// child. The null parent makes DoMoveOrCopy use the root toy of Building.DataNode.
			int index = _viewModel.Facade.DataNode.Children.Count;

			DoMoveOrCopy(droppedCubbies, null, doCopy, index);
		}

		private void MoveItems(ICollection<ICubbyViewModel> droppedItems, ICubbyViewModel targetItem, DropPosition relativeDropPosition, bool doCopy)
		{
			IFacade facade = _viewModel.Facade;
			// Dropping onto one of the dragged rows does nothing.
			if (droppedItems.Contains(targetItem)) return;

			int index;

			Cubby dropCubby = targetItem.Cubby;
			Cubby newParentCub;
			// Inside appends as the target's last child (a target with 3 children gives index 3).
			// Before and After become a sibling at the target's index, plus one for After (target
			// at index 2 gives 2 or 3).
			switch (relativeDropPosition)
			{
				case DropPosition.Inside:
					newParentCub = dropCubby;
					index = newParentCub.GetChildren().Count;
					break;
				case DropPosition.Before:
				case DropPosition.After:
				default:
					// A target with no parent falls back to the first holder of the building's
					// root toy.
					newParentCub = dropCubby.Parent == null
						? facade.Building.DataNode.GetToy().GetFirstHolderOfMe()
						: dropCubby.FirstTreeNodeParent();
					index = newParentCub.GetChildren().IndexOf(dropCubby);
					if(relativeDropPosition == DropPosition.After) index++;
					break;
			}

			List<Cubby> droppedCubbies = droppedItems.Select(vm => vm.Cubby).ToList();

			DoMoveOrCopy(droppedCubbies, newParentCub, doCopy, index);
		}

		/// <summary>
		/// Everything inside runs on the thread pool, so the UI thread waits neither for the parent
		/// lookup nor for the command.
		/// </summary>
		private void DoMoveOrCopy(List<Cubby> cubbiesToMoveOrCopy, Cubby newParentCub, bool doCopy, int index = -1)
		{
			IFacade facade = _viewModel.Facade;
			Task.Run(() =>
			{
				Toy actualParentToy;
				if (newParentCub == null)
				{
					actualParentToy = facade.Building.DataNode.GetToy();
				}
				else
				{
					Toy toyToAddTo = newParentCub.GetToy();

					// .Result blocks the worker thread on the lookup; a null result drops the
					// whole operation without any message.
					actualParentToy = PasteFromClipboardCommand.GetTrueParentToy(cubbiesToMoveOrCopy, newParentCub, facade).Result;

					if (actualParentToy is null) return;

					if (actualParentToy != toyToAddTo)
					{
						index = -1;  //can't use actual index if sending to a different parent container
					}
				}

				CommandBase command;
				if (doCopy)
				{
					command = new CopyCommand(facade, cubbiesToMoveOrCopy, actualParentToy, false, index);
				}
				else
				{
					command = new MoveCommand(facade, cubbiesToMoveOrCopy, actualParentToy, false, index);
				}

				command.Run();
			});

		}

		/// <summary>
		/// Runs on each hover and rejects disallowed targets through PreventDrop; an allowed hover
		/// returns without setting effects.
		/// </summary>
		private void OnDragOver(object sender, DragEventArgs e)
		{
			if (e.Data is DataObject data && data.ContainsFileDropList())
			{
				// Files are accepted only if at least one is valid to embed, and the between-rows
				// feedback is hidden for them.
				List<string> validFilesList = EmbedFilesCommand.GetValidFilesToEmbed((string[])data.GetData(DataFormats.FileDrop)).ToList();

				if (validFilesList.Any())
				{
					FrameworkElement feedback = Tree.Template.FindName("DragBetweenItemsFeedback", Tree) as FrameworkElement;
					if (feedback != null)
					{
						feedback.Visibility = Visibility.Hidden;
					}
				}
				else
				{
					PreventDrop(e);
				}


				return;
			}


			TreeViewDragDropOptions options = DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
			if (options is null)
			{
				PreventDrop(e);
				return;
			}

			// Dragging any row that lies under the active playlist is refused.
			if (options.DraggedItems.OfType<ICubbyViewModel>().Any(cvm => cvm.IsDescendentOf(_viewModel.Facade.ActivePlayList)))
			{
				PreventDrop(e);
				return;
			}

			CubbyViewModel target = ((FrameworkElement)options.DropTargetItem)?.DataContext as CubbyViewModel;

			// Over empty space the drop is forced to After, and the feedback line is moved down by
			// the tree's desired height minus 8.
			if (target is null)
			{
				options.DropPosition = DropPosition.After;

				FrameworkElement group = Tree.Template.FindName("DragBetweenItemsFeedback", Tree) as FrameworkElement;
				if (group != null)
				{
					group.Visibility = Visibility.Visible;
					group.RenderTransform = new TranslateTransform(0, Tree.DesiredSize.Height - 8);
				}

				return;
			}

			// Dropping Inside is refused onto a dragged row, onto a reference, and onto a toy that
			// has no children and is not drillable. A null toy passes this last check because null
			// == false is false.
			if (options.DropPosition == DropPosition.Inside)
			{
				if (options.DraggedItems.OfType<CubbyViewModel>().Contains(options.DropTargetItem.DataContext))
				{
					PreventDrop(e);
					return;
				}

				if (target.IsReference)
				{
					PreventDrop(e);
					return;
				}

				Toy toy = target.GetToy();
				if (toy?.Children.Any() == false && toy is not IDrillableContainer) //allows drilling into populated containers only, or populated drillable containers
				{
					PreventDrop(e);
					return;
				}
			}

			// After on an expanded row is refused and its feedback line hidden.
			if (options.DropPosition == DropPosition.After && target.IsExpanded)
			{
				FrameworkElement group = Tree.Template.FindName("DragBetweenItemsFeedback", Tree) as FrameworkElement;
				if (group != null) group.Visibility = Visibility.Hidden;
				PreventDrop(e);
			}
		}

		private void OnDragInitialized(object sender, DragInitializeEventArgs e)
		{
			TreeViewDragDropOptions options = DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
			if (options is null) return;

			// The dragged items become the whole current selection, not just the row under the
			// pointer.
			options.SetDraggedItems(_viewModel.Facade.SelectionManager.SelectedCubbyViewModels);

			DragVisualViewModel dragVisualViewModel = new ();
			dragVisualViewModel.CurrentDraggedCubbies = options.DraggedItems.OfType<ICubbyViewModel>().ToList();

			e.DragVisual = new DragVisual() {
				Content = dragVisualViewModel,
				ContentTemplate = Resources["DraggedItemTemplate"] as DataTemplate,
				IsDraggingMultipleItems = dragVisualViewModel.CurrentDraggedCubbies.Count > 1};

			// The drag visual is drawn 12 units right of and below the start point.
			e.DragVisualOffset = new Point(e.RelativeStartPoint.X + 12, e.RelativeStartPoint.Y + 12);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Before loading, the request is queued and the returned task completes at once, without
		/// waiting for the find.
		/// </summary>
		public async Task FindInTree(ICubbyViewModel item, bool select)
		{

			if (_loadedCompleted)
			{
				await InnerFindInTree(item, select);
			}
			else
			{
				_pendingOnLoadedActions.Add(async  () => await InnerFindInTree(item, select));
			}
		}

		private async Task InnerFindInTree(ICubbyViewModel item, bool select)
		{
			// A toy with no first holder yields a null path.
			string path = item.GetToy().GetFirstHolderOfMe()?.GetPath(false);
			Tree.BringPathIntoView(path);

			if (select)
			{
				await _viewModel.Facade.SelectionManager.SetSelection(item, SelectionSource.Browser);
			}
		}

		#endregion

		#region  context menu opening event

		private async void TreeView_OnContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			// Opening the menu first cancels any rename in progress.
			if (Tree.IsEditing)
			{
				_itemInEdit.CancelEdit();
			}

			Tree.ContextMenu.PlacementTarget = sender as UIElement;

			ICubbyViewModel context = ((FrameworkElement)e.OriginalSource).DataContext as ICubbyViewModel;

			List<IUserAction> userActionsInMenu;

			// Right-clicking empty space offers only actions not tied to a row, with an empty
			// context list.
			if (context is null)
			{
				userActionsInMenu = new List<IUserAction>()
				{
					new PasteFromClipboardUserAction(_viewModel.Facade),
					new GroupUserAction(_viewModel.Facade, SelectionSource.Browser),
					new ImportUserActionBase(_viewModel.Facade, null, null),
					new EmbedFilesUserAction() {Facade =  _viewModel.Facade}
				};

				ContextMenuHelper.SetContextOnUserActions(userActionsInMenu, new List<ICubbyViewModel>());
			}
			else
			{
				// A selected row applies the actions to every selected row under DataNode; an
				// unselected row applies them to itself alone.
				List<ICubbyViewModel> selectedSubLogCubbies = _viewModel.Facade.SelectionManager.IsSelected(context)
					? _viewModel.Facade.SelectionManager.SelectedCubbyViewModels.Where(cvm => cvm.IsDescendentOf(_viewModel.Facade.DataNode))
						.ToList()
					: IEnumerableExtensions.YieldList(context);

				userActionsInMenu = UserAction.GetDistinctUserActionsFor(selectedSubLogCubbies, true).ToList();
				//add rename
				RenameToyUserAction renameAction = new RenameToyUserAction(this)
				{
					Facade = _viewModel.Facade,
					OverrideSelection = selectedSubLogCubbies
				};
				userActionsInMenu.Add(renameAction);
			}

			// SelectionManager.Context is set only when PopulateMenuItems returns true.
			// ContextMenu_Closed clears it, and DeselectIfNotInRow ignores clicks while it is set.
			bool buttonsOrGuidesOpen = ContextMenuHelper.PopulateMenuItems(userActionsInMenu, Tree.ContextMenu, null, null);
			if (buttonsOrGuidesOpen)
			{
				_viewModel.Facade.SelectionManager.Context = context;
			}
		}

		#endregion

		#region context menu closed

		private void ContextMenu_Closed(object sender, RoutedEventArgs e)
		{
			// On close the cursor is refreshed, the menu context is cleared, and the menu's user
			// items are disposed.
			VisualHelpers.FindAncestor<TreeView>(this)?.UpdateCursor();
			_viewModel.Facade.SelectionManager.Context = null;
			ContextMenuHelper.DisposeUserItemsInMenu(Tree.ContextMenu);
		}

		#endregion

		#region Renaming methods

		private void Tree_OnPreviewEditStarted(object sender, RadTreeViewItemEditedEventArgs e)
		{
			// Editing starts only on CubbyViewModel rows whose names are editable; marking the
			// event handled blocks all others.
			if (e.OriginalSource is RadTreeViewItem {DataContext: CubbyViewModel vm} && vm.ToyViewModel.IsNameEditable())
			{
				//allow edit to happen
			}
			else
			{
				e.Handled = true;
			}
		}
		private void Tree_OnEditStarted(object sender, RadTreeViewItemEditedEventArgs e)
		{
			_itemInEdit = (RadTreeViewItem)e.OriginalSource;
			_forceCancel = false; //starting an edit
		}
		private void Tree_OnEditedEnded(object sender, RadTreeViewItemEditedEventArgs e)
		{
			// A cancelled edit reads the name back, clearing invalid text the key checks left on it.
			if (e.RoutedEvent == RadTreeView.EditCanceledEvent)
			{
				(_itemInEdit?.DataContext as ICubbyViewModel)?.ToyViewModel.Name.ProcessorRefresh();
			}
			_itemInEdit = null; //no longer editing
			_forceCancel = false; //reset the force bool
			// Going through the setter with null skips the editability check and starts no new
			// edit.
			NameContext = null;
		}

		/// <summary>
		/// Checks the textbox text with the name's ValidChange. A non-null message marks the name
		/// invalid, and handling the event keeps the edit open.
		/// </summary>
		private void PreviewEditChanges(object sender, RadTreeViewItemEditedEventArgs e)
		{
			ITextValue replacedTextAttempt = (_itemInEdit.DataContext as CubbyViewModel)?.ToyViewModel.Name;
			string newText = _itemInEdit.FindChildByType<NTextBox>()?.Text;

			if (replacedTextAttempt is not TextValue textSpec || newText is null) return;

			textSpec.InvalidValueText = textSpec.ValidChange?.Invoke(newText);


			if (textSpec.InvalidValueText != null)
			{
				textSpec.DisplayValueIsInvalid = true;
				e.Handled = true;
			}
		}

		private void OnPreviewEditCanceled(object sender, RadTreeViewItemEditedEventArgs e)
		{
			// A forced cancel consumes the flag once and always proceeds.
			if (_forceCancel)
			{
				_forceCancel = false;
				return;
			}

			// Other cancels, such as Escape, are blocked while the name is invalid, so an invalid
			// edit ends only through a forced cancel.
			if((_itemInEdit.DataContext as CubbyViewModel)?.ToyViewModel.Name.DisplayValueIsInvalid == true)
			{
				e.Handled = true;
			}
		}

		private void ProcessKeyInEditMode(KeyEventArgs e)
		{
			// Rows without a toy view model cannot be validated, so their edit is cancelled at
			// once.
			IToyViewModel tvm = (_itemInEdit.DataContext as CubbyViewModel)?.ToyViewModel;  
			if (tvm is null)
			{
				_forceCancel = true;
				_itemInEdit.CancelEdit();
				return;
			}

			ITextValue replacedTextAttempt = tvm.Name;
			string newText = _itemInEdit.FindChildByType<NTextBox>()?.Text;

			if (replacedTextAttempt is TextValue textSpec && newText is not null)
			{
				textSpec.InvalidValueText = textSpec.ValidChange?.Invoke(newText);

				// Valid text lets the key through. For invalid text, Enter and Escape are
				// swallowed and Tab forces a cancel.
				if (replacedTextAttempt.InvalidValueText == null) return;

				replacedTextAttempt.DisplayValueIsInvalid = true;
				if (e.Key == Key.Enter || e.Key == Key.Escape)
				{
					e.Handled = true;
				}
				else if (e.Key == Key.Tab)
				{
				_forceCancel = true;
				_itemInEdit.CancelEdit();
				}
			}
		}

		/// <summary>
		/// Also called from DeselectIfNotInRow: an invalid name is force-cancelled and a valid one
		/// committed.
		/// </summary>
		public void AcceptOrCancelEdit()
		{
			if (!Tree.IsEditing || _itemInEdit.DataContext is not ICubbyViewModel invm)
			{
				return;
			}

			if (invm.ToyViewModel.Name.DisplayValueIsInvalid)
			{
				_forceCancel = true;
				_itemInEdit.CancelEdit();
				return;
			}

			_itemInEdit.CommitEdit();
		}
		#endregion


		public ICubbyViewModel NameContext
		{
			internal get => _nameContext;
			set

			{
				// A value whose name is not editable is ignored, and the previous context stays.
				if (value is not null && !value.ToyViewModel.IsNameEditable())
				{
					return;
				}

				_nameContext = value;

				if (_nameContext != null)
				{
					// Starts editing the row now if its container exists and is loaded; otherwise
					// TreeViewItem_Loaded starts it when the row loads.
					StartEditMode(null);
				}
			}
		}


		private void StartEditMode(RadTreeViewItem row = null)
		{
			if (row is null)
			{
				// ContainerFromItemRecursive finds no row for an item whose container has not been
				// created, and the edit is then skipped.
				row = Tree.ContainerFromItemRecursive(NameContext);
				if (row is null) return;
			}

			if (row.IsInEditMode) return;

			// A row that is not yet loaded is left to TreeViewItem_Loaded.
			if (row.IsLoaded)
			{
				row.IsInEditMode = true;
			}
		}

		/// <summary>
		/// Used so you can enter edit mode immediately after creating a cubby.
		/// </summary>
		private void TreeViewItem_Loaded(object sender, RoutedEventArgs e)
		{
			RadTreeViewItem row = (RadTreeViewItem)sender;
			if (NameContext?.Equals(row.DataContext) == true)
			{
				row.IsInEditMode = true;
			}

			//original delegate is only for this item.  unsubscribes
			row.Loaded -= TreeViewItem_Loaded;
		}

		private void DeselectIfNotInRow(object sender, MouseButtonEventArgs e)
		{
			// Acts only when the topmost hit is the ScrollViewer itself, meaning empty space below
			// or beside the rows.
			var result = VisualTreeHelper.HitTest(this, e.GetPosition(this));
			if (result?.VisualHit.GetType() == typeof(ScrollViewer) && _viewModel.Facade != null)
			{
				//when playlists are enabled, holding ctrl will add it to selection?  Doesn't inform selection manager until another item is clicked on.
				if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) return; 

				// No deselection while a context menu context is set.
				if (_viewModel.Facade.SelectionManager.Context != null) return;

				// Any pending rename is settled before everything is deselected.
				AcceptOrCancelEdit();
				_viewModel.DeselectAll();
			}
		}

		private void Tree_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Handled before the checks, so no double click reaches the tree's default handling,
			// including those on expander buttons.
			e.Handled = true;

			if (e.MouseDevice.DirectlyOver is Button)
			{
				//ignore the expander button clicks
				return;
			}

			// A double click on a row runs the push-to-properties-and-criteria action for the
			// current facade.
			PushToPropertiesAndCriteriaPanelUserAction action = new() { Facade = _viewModel.Facade };
			action.Execute(null);
		}

		private void Tree_OnPreviewExpanded(object sender, RadRoutedEventArgs e)
		{
			// Rows whose view model is not expandable are kept collapsed.
			if (e.OriginalSource is RadTreeViewItem {DataContext: CubbyViewModel vm} && !vm.IsExpandable)
			{
				e.Handled = true;
			}
		}

		private void TreeRow_MouseEnter(object sender, MouseEventArgs mouseEventArgs)
		{
			// Enter and leave are forwarded to the prompting manager only while prompting is
			// active.
			if (_viewModel.Facade.PromptingManager.PromptingActive)
			{
				IToyViewModel vvm = ((ICubbyViewModel)((FrameworkElement)sender).DataContext).ToyViewModel;

				if (_lastEnteredRow != vvm) // bug fix/hack.
				{
					_viewModel.Facade.PromptingManager.MouseEnter(vvm, SelectionSource.Browser);
					_lastEnteredRow = vvm;
				}
			}
		}

		private void TreeRow_MouseExit(object sender, MouseEventArgs mouseEventArgs)
		{
			if (_viewModel.Facade.PromptingManager.PromptingActive)
			{
				// MouseLeave receives the stored row, not the sender; the field is then cleared,
				// so the next enter is always forwarded.
				_viewModel.Facade.PromptingManager.MouseLeave(_lastEnteredRow);
				_lastEnteredRow = null;
			}
		}


		private void Eyeball_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Both eye-button handlers only forward to the helper, which owns the press, drag and
			// click logic.
			_treeVisHelper.Eyeball_OnPreviewMouseDown(sender, e);
		}

		private void Eyeball_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			_treeVisHelper.Eyeball_OnPreviewMouseUp(sender, e);
		}
	
	}
}
