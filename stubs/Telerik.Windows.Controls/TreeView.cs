// Stand-in for Telerik's RadTreeView (Telerik.Windows.Controls, .TreeView): a WPF TreeView with multi-selection, in-place
// editing of items, drag-and-drop options and path navigation.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;

namespace Telerik.Windows.Controls
{
    public enum DropPosition
    {
        Before,
        Inside,
        After
    }

    public enum DropAction
    {
        None,
        Move,
        Copy,
        Set,
        Delete
    }

    public class RadTreeViewItemEditedEventArgs : RadRoutedEventArgs
    {
        public RadTreeViewItemEditedEventArgs(RoutedEvent routedEvent, object source, object newValue, object oldValue) : base(routedEvent, source)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }

        public object NewValue { get; set; }
        public object OldValue { get; }
    }

    public class RadTreeView : System.Windows.Controls.TreeView
    {
        public static readonly RoutedEvent PreviewEditStartedEvent = Reg("PreviewEditStarted");
        public static readonly RoutedEvent EditStartedEvent = Reg("EditStarted");
        public static readonly RoutedEvent PreviewEditedEvent = Reg("PreviewEdited");
        public static readonly RoutedEvent EditedEvent = Reg("Edited");
        public static readonly RoutedEvent PreviewEditCanceledEvent = Reg("PreviewEditCanceled");
        public static readonly RoutedEvent EditCanceledEvent = Reg("EditCanceled");
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(RadTreeView));
        public static readonly RoutedEvent PreviewSelectionChangedEvent = EventManager.RegisterRoutedEvent("PreviewSelectionChanged", RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(RadTreeView));
        public static readonly RoutedEvent ExpandedEvent = EventManager.RegisterRoutedEvent("Expanded", RoutingStrategy.Bubble, typeof(EventHandler<RadRoutedEventArgs>), typeof(RadTreeView));
        public static readonly RoutedEvent PreviewExpandedEvent = EventManager.RegisterRoutedEvent("PreviewExpanded", RoutingStrategy.Bubble, typeof(EventHandler<RadRoutedEventArgs>), typeof(RadTreeView));
        public static readonly RoutedEvent CollapsedEvent = EventManager.RegisterRoutedEvent("Collapsed", RoutingStrategy.Bubble, typeof(EventHandler<RadRoutedEventArgs>), typeof(RadTreeView));
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register(nameof(IsEditable), typeof(bool), typeof(RadTreeView));
        public static readonly DependencyProperty IsDragDropEnabledProperty = DependencyProperty.Register(nameof(IsDragDropEnabled), typeof(bool), typeof(RadTreeView),
            new PropertyMetadata(false, (d, e) => ((RadTreeView)d).OnDragDropEnabled((bool)e.NewValue)));
        public static readonly DependencyProperty ItemEditTemplateProperty = DependencyProperty.Register(nameof(ItemEditTemplate), typeof(DataTemplate), typeof(RadTreeView));
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(nameof(SelectionMode), typeof(SelectionMode), typeof(RadTreeView));

        public RadTreeView()
        {
            SelectedItemChanged += (s, e) =>
            {
                var removed = SelectedItems.Cast<object>().ToList();
                // Only Ctrl extends the selection here. Both PreviewSelectionChanged and
                // SelectionChanged are raised after SelectedItems has already changed, so handling
                // the preview event cancels nothing. In Telerik's tree, Shift also selects ranges
                // in Extended mode, and a handled PreviewSelectionChanged stops the change.
                bool extend = SelectionMode != SelectionMode.Single && (Keyboard.Modifiers & ModifierKeys.Control) != 0;
                if (!extend) SelectedItems.Clear();
                if (e.NewValue != null && !SelectedItems.Contains(e.NewValue)) SelectedItems.Add(e.NewValue);
                if (extend) removed.Clear();
                else removed.Remove(e.NewValue);
                var added = e.NewValue == null ? new List<object>() : new List<object> { e.NewValue };
                RaiseEvent(new SelectionChangedEventArgs(PreviewSelectionChangedEvent, removed, added));
                RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent, removed, added));
            };
        }

        private static RoutedEvent Reg(string name) => EventManager.RegisterRoutedEvent(name, RoutingStrategy.Bubble, typeof(EventHandler<RadTreeViewItemEditedEventArgs>), typeof(RadTreeView));

        public event EventHandler<RadTreeViewItemEditedEventArgs> PreviewEditStarted { add => AddHandler(PreviewEditStartedEvent, value); remove => RemoveHandler(PreviewEditStartedEvent, value); }
        public event EventHandler<RadTreeViewItemEditedEventArgs> EditStarted { add => AddHandler(EditStartedEvent, value); remove => RemoveHandler(EditStartedEvent, value); }
        public event EventHandler<RadTreeViewItemEditedEventArgs> PreviewEdited { add => AddHandler(PreviewEditedEvent, value); remove => RemoveHandler(PreviewEditedEvent, value); }
        public event EventHandler<RadTreeViewItemEditedEventArgs> Edited { add => AddHandler(EditedEvent, value); remove => RemoveHandler(EditedEvent, value); }
        public event EventHandler<RadTreeViewItemEditedEventArgs> PreviewEditCanceled { add => AddHandler(PreviewEditCanceledEvent, value); remove => RemoveHandler(PreviewEditCanceledEvent, value); }
        public event EventHandler<RadTreeViewItemEditedEventArgs> EditCanceled { add => AddHandler(EditCanceledEvent, value); remove => RemoveHandler(EditCanceledEvent, value); }
        public event SelectionChangedEventHandler SelectionChanged { add => AddHandler(SelectionChangedEvent, value); remove => RemoveHandler(SelectionChangedEvent, value); }
        public event SelectionChangedEventHandler PreviewSelectionChanged { add => AddHandler(PreviewSelectionChangedEvent, value); remove => RemoveHandler(PreviewSelectionChangedEvent, value); }
        public event EventHandler<RadRoutedEventArgs> Expanded { add => AddHandler(ExpandedEvent, value); remove => RemoveHandler(ExpandedEvent, value); }
        public event EventHandler<RadRoutedEventArgs> PreviewExpanded { add => AddHandler(PreviewExpandedEvent, value); remove => RemoveHandler(PreviewExpandedEvent, value); }
        public event EventHandler<RadRoutedEventArgs> Collapsed { add => AddHandler(CollapsedEvent, value); remove => RemoveHandler(CollapsedEvent, value); }

        public bool IsEditable { get => (bool)GetValue(IsEditableProperty); set => SetValue(IsEditableProperty, value); }
        public bool IsDragDropEnabled { get => (bool)GetValue(IsDragDropEnabledProperty); set => SetValue(IsDragDropEnabledProperty, value); }
        public DataTemplate ItemEditTemplate { get => (DataTemplate)GetValue(ItemEditTemplateProperty); set => SetValue(ItemEditTemplateProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public ObservableCollection<object> SelectedItems { get; } = new();
        public string PathSeparator { get; set; } = "|";
        public bool IsEditing => this.ChildrenOfType<RadTreeViewItem>().Any(i => i.IsInEditMode);
        /// <summary>
        /// IsExpandOnSingleClickEnabled and IsLineEnabled are stored but nothing in this stub reads
        /// them, whereas in Telerik's tree they make one click expand an item and draw connecting
        /// lines between items.
        /// </summary>
        public bool IsExpandOnSingleClickEnabled { get; set; }
        public bool IsLineEnabled { get; set; }

        protected override DependencyObject GetContainerForItemOverride() => new RadTreeViewItem();
        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadTreeViewItem;

        /// <summary>The container of an item anywhere in the tree (expanded parts only), or null.</summary>
        public RadTreeViewItem ContainerFromItemRecursive(object item) => FindContainer(this, item);

        private static RadTreeViewItem FindContainer(ItemsControl parent, object item)
        {
            if (parent.ItemContainerGenerator.ContainerFromItem(item) is RadTreeViewItem direct) return direct;
            foreach (var child in parent.Items)
                if (parent.ItemContainerGenerator.ContainerFromItem(child) is RadTreeViewItem container && FindContainer(container, item) is { } found)
                    return found;
            return null;
        }

        /// <summary>Expands the items along a path of item texts joined by PathSeparator and brings the last into view.</summary>
        public RadTreeViewItem BringPathIntoView(string path)
        {
            ItemsControl current = this;
            RadTreeViewItem container = null;
            foreach (var part in (path ?? string.Empty).Split(PathSeparator, StringSplitOptions.RemoveEmptyEntries))
            {
                current.UpdateLayout();
                container = current.Items.Cast<object>().Select(i => current.ItemContainerGenerator.ContainerFromItem(i) as RadTreeViewItem)
                    .FirstOrDefault(c => c != null && (TextSearch.GetText(c) == part || c.DataContext?.ToString() == part || c.Header?.ToString() == part));
                if (container == null) return null;
                container.IsExpanded = true;
                current = container;
            }
            container?.BringIntoView();
            return container;
        }

        internal bool RaiseEdit(RoutedEvent routedEvent, RadTreeViewItem item, object newValue, object oldValue)
        {
            var args = new RadTreeViewItemEditedEventArgs(routedEvent, item, newValue, oldValue);
            item.RaiseEvent(args);
            return !args.Handled;
        }

        private void OnDragDropEnabled(bool enabled)
        {
            AllowDrop = enabled;
            DragDropManager.SetAllowDrag(this, enabled);
            if (!enabled) return;
            // Only drag-initialize and drag-over handlers are added, and they fill in the payload,
            // target and drop position. No drop handler exists, so dropping moves or copies
            // nothing in this stub, whereas Telerik's tree moves the dragged items between bound
            // collections itself.
            DragDropManager.AddDragInitializeHandler(this, (s, e) =>
            {
                var options = new TreeViewDragDropOptions { DragSourceTree = this };
                options.SetDraggedItems(SelectedItems);
                var data = DragDropPayloadManager.GeneratePayload(null);
                data.SetData(TreeViewDragDropOptions.Key, options);
                e.Data = data;
                e.AllowedEffects = DragDropEffects.Move | DragDropEffects.Copy;
            });
            DragDropManager.AddDragOverHandler(this, (s, e) =>
            {
                if (!(DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) is TreeViewDragDropOptions options)) return;
                var target = (e.OriginalSource as DependencyObject)?.ParentOfType<RadTreeViewItem>();
                options.DropTargetTree = this;
                options.DropTargetItem = target;
                if (target == null) return;
                // Worked example: for a target 20 high, y below 5 gives Before, y above 15 gives
                // After, and anything from 5 to 15 gives Inside.
                double y = e.GetPosition(target).Y, h = target.ActualHeight;
                options.DropPosition = y < h / 4 ? DropPosition.Before : y > h * 3 / 4 ? DropPosition.After : DropPosition.Inside;
            }, true);
        }
    }

    /// <summary>A tree item that swaps to the tree's ItemEditTemplate while it is being edited.</summary>
    public class RadTreeViewItem : TreeViewItem
    {
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register(nameof(IsInEditMode), typeof(bool), typeof(RadTreeViewItem));

        private DataTemplate _viewTemplate;
        private object _oldValue;

        public bool IsInEditMode
        {
            get => (bool)GetValue(IsInEditModeProperty);
            set
            {
                if (value == IsInEditMode) return;
                if (value) BeginEdit();
                else CommitEdit();
            }
        }
        public RadTreeView ParentTreeView => this.ParentOfType<RadTreeView>();
        public RadTreeViewItem ParentItem => ItemsControl.ItemsControlFromItemContainer(this) as RadTreeViewItem;
        public object Item => DataContext;
        public int Level => ParentItem == null ? 0 : ParentItem.Level + 1;
        /// <summary>
        /// The drag-over handler never checks IsDropAllowed and never sets IsDragOver, so every
        /// item accepts a drop here, whereas Telerik's tree refuses drops on an item whose
        /// IsDropAllowed is false.
        /// </summary>
        public bool IsDropAllowed { get; set; } = true;
        public bool IsDragOver { get; set; }

        protected override DependencyObject GetContainerForItemOverride() => new RadTreeViewItem();
        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadTreeViewItem;

        public bool BeginEdit()
        {
            var tree = ParentTreeView;
            if (tree == null || !tree.IsEditable || IsInEditMode || !tree.RaiseEdit(RadTreeView.PreviewEditStartedEvent, this, null, Header)) return false;
            _oldValue = Header;
            _viewTemplate = HeaderTemplate;
            if (tree.ItemEditTemplate != null) HeaderTemplate = tree.ItemEditTemplate;
            SetValue(IsInEditModeProperty, true);
            tree.RaiseEdit(RadTreeView.EditStartedEvent, this, null, _oldValue);
            return true;
        }

        public bool CommitEdit()
        {
            var tree = ParentTreeView;
            if (!IsInEditMode || tree == null) return false;
            var editor = this.ChildrenOfType<TextBox>().FirstOrDefault();
            object newValue = editor?.Text ?? Header;
            if (!tree.RaiseEdit(RadTreeView.PreviewEditedEvent, this, newValue, _oldValue)) return false;
            editor?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            EndEdit();
            tree.RaiseEdit(RadTreeView.EditedEvent, this, newValue, _oldValue);
            return true;
        }

        public bool CancelEdit()
        {
            var tree = ParentTreeView;
            if (!IsInEditMode || tree == null || !tree.RaiseEdit(RadTreeView.PreviewEditCanceledEvent, this, null, _oldValue)) return false;
            EndEdit();
            tree.RaiseEdit(RadTreeView.EditCanceledEvent, this, null, _oldValue);
            return true;
        }

        private void EndEdit()
        {
            HeaderTemplate = _viewTemplate;
            SetValue(IsInEditModeProperty, false);
        }

        protected override void OnExpanded(RoutedEventArgs e)
        {
            // A handled PreviewExpanded keeps the item closed.
            var preview = new RadRoutedEventArgs(RadTreeView.PreviewExpandedEvent, this);
            RaiseEvent(preview);
            if (preview.Handled)
            {
                IsExpanded = false;
                return;
            }
            base.OnExpanded(e);
            RaiseEvent(new RadRoutedEventArgs(RadTreeView.ExpandedEvent, this));
        }

        protected override void OnCollapsed(RoutedEventArgs e)
        {
            base.OnCollapsed(e);
            RaiseEvent(new RadRoutedEventArgs(RadTreeView.CollapsedEvent, this));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.F2) e.Handled = BeginEdit();
            else if (e.Key == Key.Enter && IsInEditMode) e.Handled = CommitEdit();
            else if (e.Key == Key.Escape && IsInEditMode) e.Handled = CancelEdit();
            if (!e.Handled) base.OnKeyDown(e);
        }
    }
}

namespace Telerik.Windows.Controls.TreeView
{
    /// <summary>The drag payload of a tree: dragged items and where they would drop.</summary>
    public class TreeViewDragDropOptions
    {
        public const string Key = "TreeViewDragDropOptions";
        private IEnumerable _draggedItems = Array.Empty<object>();

        public IEnumerable DraggedItems => _draggedItems;
        public RadTreeViewItem DropTargetItem { get; set; }
        public RadTreeView DropTargetTree { get; set; }
        public RadTreeView DragSourceTree { get; set; }
        public DropPosition DropPosition { get; set; }
        public DropAction DropAction { get; set; } = DropAction.Move;
        public object DragVisual { get; set; }

        public void SetDraggedItems(IEnumerable draggedItems) => _draggedItems = draggedItems?.Cast<object>().ToList() ?? new List<object>();
    }
}
