// Stand-in for Telerik's grid views (RadGridView, RadTreeListView and the GridView* types): DataGrid-based grids whose rows
// and cells are the Telerik row and cell types, with the events and members the views use.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.TreeListView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Data
{
    public interface IFilterDescriptor
    {
        bool Passes(object item);
    }

    public class FilterDescriptor<T> : IFilterDescriptor
    {
        /// <summary>
        /// FilteringExpression is a plain delegate in this stub, whereas in Telerik it is an
        /// expression tree of the same delegate type.
        /// </summary>
        public Func<T, bool> FilteringExpression { get; set; }

        public bool Passes(object item) => FilteringExpression == null || (item is T t && FilteringExpression(t));
    }

    /// <summary>The grid's items as a list whose changes can be observed.</summary>
    public class DataItemCollection : IList, System.Collections.Specialized.INotifyCollectionChanged
    {
        private readonly System.Windows.Controls.ItemCollection _items;

        public DataItemCollection(System.Windows.Controls.ItemCollection items) => _items = items;

        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged
        {
            add => ((System.Collections.Specialized.INotifyCollectionChanged)_items).CollectionChanged += value;
            remove => ((System.Collections.Specialized.INotifyCollectionChanged)_items).CollectionChanged -= value;
        }

        public int Count => _items.Count;

        public int IndexOf(object item) => _items.IndexOf(item);

        public IEnumerator GetEnumerator() => ((IEnumerable)_items).GetEnumerator();

        // The list side, so that XAML content can be added to the grid's items.
        public object this[int index] { get => _items[index]; set => _items[index] = value; }
        public bool IsReadOnly => ((IList)_items).IsReadOnly;
        public bool IsFixedSize => ((IList)_items).IsFixedSize;
        public int Add(object value) => _items.Add(value);
        public void Clear() => _items.Clear();
        public bool Contains(object value) => _items.Contains(value);
        public void Insert(int index, object value) => _items.Insert(index, value);
        public void Remove(object value) => _items.Remove(value);
        public void RemoveAt(int index) => _items.RemoveAt(index);
        public void CopyTo(Array array, int index) => _items.CopyTo(array, index);
        public object SyncRoot => ((ICollection)_items).SyncRoot;
        public bool IsSynchronized => ((ICollection)_items).IsSynchronized;
    }

}

namespace Telerik.Windows.Controls
{
    public enum TreeListViewDropPosition
    {
        Before,
        Inside,
        After
    }

    public class GridViewAutoGeneratingColumnEventArgs : RadRoutedEventArgs
    {
        public GridViewAutoGeneratingColumnEventArgs(RoutedEvent routedEvent, object source, GridViewColumn column) : base(routedEvent, source)
        {
            Column = column;
        }

        public GridViewColumn Column { get; set; }
        public bool Cancel { get; set; }
    }
    public enum SortingState
    {
        None,
        Ascending,
        Descending
    }

    public class SelectionChangeEventArgs : RadRoutedEventArgs
    {
        public SelectionChangeEventArgs(RoutedEvent routedEvent, IList<object> removedItems, IList<object> addedItems) : base(routedEvent)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList<object> AddedItems { get; }
        public IList<object> RemovedItems { get; }
    }

    public class SelectionChangingEventArgs : SelectionChangeEventArgs
    {
        public SelectionChangingEventArgs(RoutedEvent routedEvent, IList<object> removedItems, IList<object> addedItems) : base(routedEvent, removedItems, addedItems)
        {
        }

        public bool Cancel { get; set; }
    }

    public class GridViewColumn : DataGridTemplateColumn
    {
        public static readonly DependencyProperty SortingStateProperty = DependencyProperty.Register(nameof(SortingState), typeof(SortingState), typeof(GridViewColumn));

        public SortingState SortingState { get => (SortingState)GetValue(SortingStateProperty); set => SetValue(SortingStateProperty, value); }
        public string UniqueName { get; set; }
        public bool IsVisibleColumn { get => Visibility == Visibility.Visible; set => Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        public bool IsFilterable { get; set; }
        public bool IsGroupable { get; set; }
        public bool IsResizable { get => CanUserResize; set => CanUserResize = value; }
        public bool IsSortable { get => CanUserSort; set => CanUserSort = value; }
        public new GridViewLength Width { get => new GridViewLength(base.Width); set => base.Width = value.Length; }
    }

    /// <summary>A column showing the value its DataMemberBinding reads, formatted by its DataFormatString, or its cell template.</summary>
    public class GridViewDataColumn : GridViewColumn
    {
        public BindingBase DataMemberBinding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public string DataFormatString { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            if (CellTemplate != null || DataMemberBinding == null) return base.GenerateElement(cell, dataItem);
            var text = new TextBlock { TextAlignment = TextAlignment };
            // The format ("F2" or "{0:F2}") goes on a copy, as a binding in use cannot change.
            text.SetBinding(TextBlock.TextProperty, string.IsNullOrEmpty(DataFormatString) || !(DataMemberBinding is Binding b) ? DataMemberBinding
                : new Binding { Path = b.Path, Converter = b.Converter, ConverterParameter = b.ConverterParameter, Mode = BindingMode.OneWay, StringFormat = DataFormatString });
            return text;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            if (CellEditingTemplate != null || DataMemberBinding == null) return base.GenerateEditingElement(cell, dataItem);
            var box = new TextBox();
            box.SetBinding(TextBox.TextProperty, DataMemberBinding);
            return box;
        }
    }

    public struct GridViewLength
    {
        public GridViewLength(DataGridLength length)
        {
            Length = length;
        }

        public GridViewLength(double pixels) : this(new DataGridLength(pixels))
        {
        }

        public DataGridLength Length { get; }
        public double Value => Length.Value;
        public static GridViewLength Auto => new(DataGridLength.Auto);
        public static GridViewLength SizeToCells => new(DataGridLength.SizeToCells);
        public static GridViewLength SizeToHeader => new(DataGridLength.SizeToHeader);
        public static implicit operator GridViewLength(double pixels) => new(pixels);
    }

    public static class RadGridViewCommands
    {
        public static RoutedUICommand BeginEdit => (RoutedUICommand)DataGrid.BeginEditCommand;
        public static RoutedUICommand CommitEdit => (RoutedUICommand)DataGrid.CommitEditCommand;
        public static RoutedUICommand CancelCellEdit => (RoutedUICommand)DataGrid.CancelEditCommand;
        public static RoutedUICommand Delete => (RoutedUICommand)DataGrid.DeleteCommand;
        public static RoutedUICommand MoveDown { get; } = new("MoveDown", nameof(MoveDown), typeof(RadGridViewCommands));
        public static RoutedUICommand MoveUp { get; } = new("MoveUp", nameof(MoveUp), typeof(RadGridViewCommands));
        public static RoutedUICommand MoveNext { get; } = new("MoveNext", nameof(MoveNext), typeof(RadGridViewCommands));
        public static RoutedUICommand MovePrevious { get; } = new("MovePrevious", nameof(MovePrevious), typeof(RadGridViewCommands));
        public static RoutedUICommand SelectCurrentUnit { get; } = new("SelectCurrentUnit", nameof(SelectCurrentUnit), typeof(RadGridViewCommands));
        public static RoutedUICommand ActivateRow { get; } = new("ActivateRow", nameof(ActivateRow), typeof(RadGridViewCommands));
    }

    public interface IKeyboardCommandProvider
    {
        IEnumerable<ICommand> ProvideCommandsForKey(Key key);
    }

    /// <summary>The commands a key runs in a grid: Enter and F2 edit, Escape cancels, arrows move.</summary>
    public class DefaultKeyboardCommandProvider : IKeyboardCommandProvider
    {
        private readonly GridViewDataControl _dataControl;

        public DefaultKeyboardCommandProvider(GridViewDataControl dataControl)
        {
            _dataControl = dataControl;
        }

        public virtual IEnumerable<ICommand> ProvideCommandsForKey(Key key)
        {
            bool editing = _dataControl.CurrentCell?.IsInEditMode == true;
            switch (key)
            {
                case Key.F2: return new[] { RadGridViewCommands.BeginEdit };
                case Key.Enter: return new[] { editing ? RadGridViewCommands.CommitEdit : RadGridViewCommands.BeginEdit };
                case Key.Escape: return new[] { RadGridViewCommands.CancelCellEdit };
                case Key.Down: return new[] { RadGridViewCommands.MoveDown };
                case Key.Up: return new[] { RadGridViewCommands.MoveUp };
                case Key.Delete: return editing ? Array.Empty<ICommand>() : new[] { RadGridViewCommands.Delete };
                default: return Array.Empty<ICommand>();
            }
        }
    }

    /// <summary>Base of the data-bound grids: a DataGrid holding the items it is given.</summary>
    public class DataControl : DataGrid
    {
    }

    /// <summary>The grid: a DataGrid whose rows are GridViewRows and whose cells are GridViewCells.</summary>
    public class GridViewDataControl : DataControl
    {
        public static readonly RoutedEvent CellValidatingEvent = Reg<EventHandler<GridViewCellValidatingEventArgs>>("CellValidating");
        public static readonly RoutedEvent CellEditEndedEvent = Reg<EventHandler<GridViewCellEditEndedEventArgs>>("CellEditEnded");
        public static readonly RoutedEvent CurrentCellInfoChangedEvent = Reg<EventHandler<GridViewCurrentCellInfoChangedEventArgs>>("CurrentCellInfoChanged");
        public static readonly RoutedEvent SelectedCellsChangedEvent = Reg<EventHandler<GridViewSelectedCellsChangedEventArgs>>("SelectedCellsChanged");
        public static readonly RoutedEvent SortingEvent = Reg<EventHandler<GridViewSortingEventArgs>>("Sorting");
        public static readonly RoutedEvent AutoGeneratingColumnEvent = Reg<EventHandler<GridViewAutoGeneratingColumnEventArgs>>("AutoGeneratingColumn");
        public static readonly RoutedEvent SelectionChangingEvent = Reg<EventHandler<SelectionChangingEventArgs>>("SelectionChanging");
        public static readonly RoutedEvent GridSelectionChangedEvent = Reg<EventHandler<SelectionChangeEventArgs>>("GridSelectionChanged");

        private GridViewCell _currentCell;
        private ICollectionView _view;
        private readonly List<GridViewColumn> _keyColumns = new();

        public GridViewDataControl()
        {
            KeyboardCommandProvider = new DefaultKeyboardCommandProvider(this);
            FilterDescriptors.CollectionChanged += (s, e) => ApplyFilter();
            CurrentCellChanged += (s, e) =>
            {
                var old = _currentCell;
                _currentCell = CurrentCell;
                RaiseEvent(new GridViewCurrentCellInfoChangedEventArgs(CurrentCellInfoChangedEvent, this, old, _currentCell));
            };
            base.SelectedCellsChanged += (s, e) => RaiseEvent(new GridViewSelectedCellsChangedEventArgs(SelectedCellsChangedEvent, this,
                e.AddedCells.Select(c => new GridViewCellInfo(c.Item, c.Column)).ToList(), e.RemovedCells.Select(c => new GridViewCellInfo(c.Item, c.Column)).ToList()));
            base.AutoGeneratingColumn += (s, e) =>
            {
                var column = new GridViewDataColumn { Header = e.Column.Header, DataMemberBinding = new Binding(e.PropertyName), UniqueName = e.PropertyName };
                var args = new GridViewAutoGeneratingColumnEventArgs(AutoGeneratingColumnEvent, this, column);
                RaiseEvent(args);
                e.Column = args.Column;
                e.Cancel = args.Cancel;
            };
            base.Sorting += (s, e) =>
            {
                if (!(e.Column is GridViewColumn column)) return;
                var args = new GridViewSortingEventArgs(SortingEvent, this, column);
                RaiseEvent(args);
                // NewSortingState set by a handler is not applied in this stub, and the column's
                // SortingState is not updated by sorting; DataGrid sorts by its own SortDirection.
                // Telerik applies the new state to the column.
                e.Handled = args.Cancel || args.Handled;
            };
            CellEditEnding += (s, e) =>
            {
                var cell = e.EditingElement.ParentOfType<GridViewCell>();
                // The new value is read only from a TextBox editor, so a templated editor gives
                // null as NewValue and NewData here, whereas Telerik passes the value the editor
                // produced.
                object newValue = e.EditingElement is TextBox box ? box.Text : null;
                if (e.EditAction == DataGridEditAction.Commit)
                {
                    var validating = new GridViewCellValidatingEventArgs(CellValidatingEvent, this, cell, newValue, cell?.Value);
                    RaiseEvent(validating);
                    if (!validating.IsValid)
                    {
                        // Cancelling keeps the cell in edit mode, but an ErrorMessage set by the
                        // handler is not shown in this stub, whereas Telerik shows it on the cell.
                        e.Cancel = true;
                        return;
                    }
                }
                RaiseEvent(new GridViewCellEditEndedEventArgs(CellEditEndedEvent, this, cell, e.EditAction == DataGridEditAction.Commit ? GridViewEditAction.Commit : GridViewEditAction.Cancel, newValue));
            };
        }

        private static RoutedEvent Reg<T>(string name) => EventManager.RegisterRoutedEvent(name, RoutingStrategy.Bubble, typeof(T), typeof(GridViewDataControl));

        public event EventHandler<GridViewCellValidatingEventArgs> CellValidating { add => AddHandler(CellValidatingEvent, value); remove => RemoveHandler(CellValidatingEvent, value); }
        public event EventHandler<GridViewCellEditEndedEventArgs> CellEditEnded { add => AddHandler(CellEditEndedEvent, value); remove => RemoveHandler(CellEditEndedEvent, value); }
        public event EventHandler<GridViewCurrentCellInfoChangedEventArgs> CurrentCellInfoChanged { add => AddHandler(CurrentCellInfoChangedEvent, value); remove => RemoveHandler(CurrentCellInfoChangedEvent, value); }
        public new event EventHandler<GridViewSelectedCellsChangedEventArgs> SelectedCellsChanged { add => AddHandler(SelectedCellsChangedEvent, value); remove => RemoveHandler(SelectedCellsChangedEvent, value); }
        public new event EventHandler<GridViewSortingEventArgs> Sorting { add => AddHandler(SortingEvent, value); remove => RemoveHandler(SortingEvent, value); }
        public new event EventHandler<GridViewAutoGeneratingColumnEventArgs> AutoGeneratingColumn { add => AddHandler(AutoGeneratingColumnEvent, value); remove => RemoveHandler(AutoGeneratingColumnEvent, value); }
        public event EventHandler<SelectionChangingEventArgs> SelectionChanging { add => AddHandler(SelectionChangingEvent, value); remove => RemoveHandler(SelectionChangingEvent, value); }
        public new event EventHandler<SelectionChangeEventArgs> SelectionChanged { add => AddHandler(GridSelectionChangedEvent, value); remove => RemoveHandler(GridSelectionChangedEvent, value); }

        public new GridViewCell CurrentCell => (base.CurrentCell.Column?.GetCellContent(base.CurrentCell.Item))?.ParentOfType<GridViewCell>();
        public IKeyboardCommandProvider KeyboardCommandProvider { get; set; }
        public ObservableCollection<IFilterDescriptor> FilterDescriptors { get; } = new();
        /// <summary>
        /// ShowGroupPanel, IsFilteringAllowed and RowIndicatorVisibility are only stored in this
        /// stub and change nothing on screen, whereas in Telerik they show or hide the group panel,
        /// the header filter buttons and the row indicator column.
        /// </summary>
        public bool ShowGroupPanel { get; set; }
        /// <summary>
        /// Setting this to true also hides the row headers, because HeadersVisibility becomes
        /// Column alone. In Telerik the property touches only the column headers.
        /// </summary>
        public bool ShowColumnHeaders { get => HeadersVisibility.HasFlag(DataGridHeadersVisibility.Column); set => HeadersVisibility = value ? DataGridHeadersVisibility.Column : DataGridHeadersVisibility.None; }
        public bool IsFilteringAllowed { get; set; }
        public Visibility RowIndicatorVisibility { get; set; }
        public bool IsInEditMode => CurrentCell?.IsInEditMode == true;
        public GridViewRow RowInEditMode => this.ChildrenOfType<GridViewRow>().FirstOrDefault(r => r.IsEditing);

        private void ApplyFilter()
        {
            _view = CollectionViewSource.GetDefaultView(ItemsSource ?? Items);
            if (_view != null) _view.Filter = item => FilterDescriptors.All(f => f.Passes(item));
        }

        protected override DependencyObject GetContainerForItemOverride() => new GridViewRow();

        /// <summary>
        /// Rows that are dictionaries (such as ExpandoObjects) have no properties to make columns from: they get one column
        /// for each key of the first row, in key order, each raised through AutoGeneratingColumn.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            foreach (var old in _keyColumns) Columns.Remove(old);
            _keyColumns.Clear();
            if (!AutoGenerateColumns || !(newValue?.Cast<object>().FirstOrDefault() is IDictionary<string, object> row)) return;
            foreach (var key in row.Keys)
            {
                var column = new GridViewDataColumn { Header = key, UniqueName = key, DataMemberBinding = new Binding { Converter = DictionaryValue.Instance, ConverterParameter = key } };
                var args = new GridViewAutoGeneratingColumnEventArgs(AutoGeneratingColumnEvent, this, column);
                RaiseEvent(args);
                if (args.Cancel || args.Column == null) continue;
                _keyColumns.Add(args.Column);
                Columns.Add(args.Column);
            }
        }

        /// <summary>Reads the value a dictionary row holds under the key given as parameter.</summary>
        private sealed class DictionaryValue : IValueConverter
        {
            public static readonly DictionaryValue Instance = new();

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
                value is IDictionary<string, object> row && row.TryGetValue((string)parameter, out var cell) ? cell : null;

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => Binding.DoNothing;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            foreach (var command in KeyboardCommandProvider?.ProvideCommandsForKey(e.Key) ?? Enumerable.Empty<ICommand>())
            {
                if (command is RoutedCommand routed && routed.CanExecute(null, this))
                {
                    routed.Execute(null, this);
                    e.Handled = true;
                }
                else if (command is RoutedCommand move && (move == RadGridViewCommands.MoveDown || move == RadGridViewCommands.MoveUp))
                    break;
            }
            if (!e.Handled) base.OnKeyDown(e);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            var changing = new SelectionChangingEventArgs(SelectionChangingEvent, e.RemovedItems.Cast<object>().ToList(), e.AddedItems.Cast<object>().ToList());
            RaiseEvent(changing);
            // WPF calls OnSelectionChanged after the selection has already changed. So cancelling
            // here only stops the events, and the new selection stays, whereas in Telerik a
            // cancelled SelectionChanging keeps the old selection.
            if (changing.Cancel) return;
            base.OnSelectionChanged(e);
            RaiseEvent(new SelectionChangeEventArgs(GridSelectionChangedEvent, changing.RemovedItems, changing.AddedItems));
        }

        public void ScrollIntoViewAsync(object dataItem) => ScrollIntoViewAsync(dataItem, null);

        /// <summary>Scrolls the item into view once layout is done and then calls back with its row.</summary>
        public void ScrollIntoViewAsync(object dataItem, Action<FrameworkElement> scrollFinishedCallback)
        {
            ScrollIntoView(dataItem);
            Dispatcher.BeginInvoke(new Action(() => scrollFinishedCallback?.Invoke(ItemContainerGenerator.ContainerFromItem(dataItem) as FrameworkElement)),
                System.Windows.Threading.DispatcherPriority.Loaded);
        }
    }

    public class RadGridView : GridViewDataControl
    {
    }

    /// <summary>A grid whose rows can be expanded; rows are TreeListViewRows.</summary>
    public class RadTreeListView : GridViewDataControl
    {
        public static readonly DependencyProperty DropPositionProperty = DependencyProperty.RegisterAttached("DropPosition", typeof(TreeListViewDropPosition), typeof(RadTreeListView));

        public new DataItemCollection Items => new(base.Items);

        protected override DependencyObject GetContainerForItemOverride() => new TreeListViewRow();

        public void ExpandHierarchyItem(object item)
        {
            if (ItemContainerGenerator.ContainerFromItem(item) is TreeListViewRow row) row.IsExpanded = true;
        }

        public void CollapseHierarchyItem(object item)
        {
            if (ItemContainerGenerator.ContainerFromItem(item) is TreeListViewRow row) row.IsExpanded = false;
        }
    }

    /// <summary>Cells presenter that makes GridViewCells.</summary>
    internal sealed class GridViewCellsPresenter : DataGridCellsPresenter
    {
        protected override DependencyObject GetContainerForItemOverride() => new GridViewCell();
    }

    public class GridViewRow : DataGridRow
    {
        private static readonly ControlTemplate RowTemplate = CreateTemplate();

        public GridViewRow()
        {
            Template = RowTemplate;
        }

        public IEnumerable<GridViewCell> Cells => this.ChildrenOfType<GridViewCell>();
        public GridViewDataControl GridViewDataControl => this.ParentOfType<GridViewDataControl>();

        private static ControlTemplate CreateTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            var cells = new FrameworkElementFactory(typeof(GridViewCellsPresenter));
            var details = new FrameworkElementFactory(typeof(DataGridDetailsPresenter));
            panel.AppendChild(cells);
            panel.AppendChild(details);
            border.AppendChild(panel);
            return new ControlTemplate(typeof(DataGridRow)) { VisualTree = border };
        }
    }

    public class GridViewCell : DataGridCell
    {
        public GridViewRow ParentRow => this.ParentOfType<GridViewRow>();
        public bool IsValid => !Validation.GetHasError(this);

        public bool IsInEditMode
        {
            get => IsEditing;
            set
            {
                if (value == IsEditing) return;
                if (value) BeginEdit();
                else CommitEdit();
            }
        }
        /// <summary>
        /// The value is read by reflection on the binding path's text as one property name of the
        /// row. So nested paths such as "A.B", converters and dictionary rows give null in this
        /// stub, whereas Telerik gives the bound value.
        /// </summary>
        public object Value => (Column as GridViewDataColumn)?.DataMemberBinding is Binding b && b.Path != null && DataContext != null
            ? DataContext.GetType().GetProperty(b.Path.Path)?.GetValue(DataContext) : null;

        public void BeginEdit()
        {
            IsSelected = true;
            Focus();
            DataGrid.BeginEditCommand.Execute(null, this);
        }

        public void CommitEdit() => DataGrid.CommitEditCommand.Execute(null, this);
        public void CancelEdit() => DataGrid.CancelEditCommand.Execute(null, this);
    }

    public class GridViewHeaderCell : DataGridColumnHeader
    {
    }

    public sealed class GridViewCellInfo
    {
        public GridViewCellInfo(object item, DataGridColumn column)
        {
            Item = item;
            Column = column as GridViewColumn;
        }

        public object Item { get; }
        public GridViewColumn Column { get; }
    }

    public static class RadContextMenuExtensions
    {
        /// <summary>The element of type T under the point where the context menu was opened, or null.</summary>
        public static T GetClickedElement<T>(this ContextMenu menu) where T : DependencyObject
        {
            if (!(menu.PlacementTarget is UIElement target)) return null;
            var hit = target.InputHitTest(Mouse.GetPosition(target)) as DependencyObject;
            return hit as T ?? hit?.ParentOfType<T>();
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public enum GridViewEditAction
    {
        Commit,
        Cancel
    }

    public class GridViewCellValidatingEventArgs : RadRoutedEventArgs
    {
        public GridViewCellValidatingEventArgs(RoutedEvent routedEvent, object source, GridViewCell cell, object newValue, object oldValue) : base(routedEvent, source)
        {
            Cell = cell;
            NewValue = newValue;
            OldValue = oldValue;
        }

        public GridViewCell Cell { get; }
        public GridViewRow Row => Cell?.ParentRow;
        public object NewValue { get; set; }
        public object OldValue { get; }
        public bool IsValid { get; set; } = true;
        public string ErrorMessage { get; set; }
    }

    public class GridViewCellEditEndedEventArgs : RadRoutedEventArgs
    {
        public GridViewCellEditEndedEventArgs(RoutedEvent routedEvent, object source, GridViewCell cell, GridViewEditAction editAction, object newData) : base(routedEvent, source)
        {
            Cell = cell;
            EditAction = editAction;
            NewData = newData;
        }

        public GridViewCell Cell { get; }
        public GridViewEditAction EditAction { get; }
        public object NewData { get; }
    }

    public class GridViewCurrentCellInfoChangedEventArgs : RadRoutedEventArgs
    {
        public GridViewCurrentCellInfoChangedEventArgs(RoutedEvent routedEvent, object source, GridViewCell oldCell, GridViewCell newCell) : base(routedEvent, source)
        {
            OldCell = oldCell;
            NewCell = newCell;
        }

        public GridViewCell OldCell { get; }
        public GridViewCell NewCell { get; }
    }

    public class GridViewSelectedCellsChangedEventArgs : RadRoutedEventArgs
    {
        public GridViewSelectedCellsChangedEventArgs(RoutedEvent routedEvent, object source, IList<GridViewCellInfo> addedCells, IList<GridViewCellInfo> removedCells) : base(routedEvent, source)
        {
            AddedCells = addedCells;
            RemovedCells = removedCells;
        }

        public IList<GridViewCellInfo> AddedCells { get; }
        public IList<GridViewCellInfo> RemovedCells { get; }
    }

    public class GridViewSortingEventArgs : RadRoutedEventArgs
    {
        public GridViewSortingEventArgs(RoutedEvent routedEvent, object source, GridViewColumn column) : base(routedEvent, source)
        {
            Column = column;
            OldSortingState = column.SortingState;
            NewSortingState = (SortingState)(((int)column.SortingState + 1) % 3);
        }

        public GridViewColumn Column { get; }
        public SortingState OldSortingState { get; }
        public SortingState NewSortingState { get; set; }
        public bool Cancel { get; set; }
    }
}

namespace Telerik.Windows.Controls.TreeListView
{
    public class TreeListViewRow : GridViewRow
    {
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(TreeListViewRow));

        /// <summary>
        /// Expanding a row shows no child rows in this stub, as it has no hierarchy, whereas in
        /// Telerik it shows the item's children beneath it.
        /// </summary>
        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }
        public bool IsExpandable { get; set; }
        public int Level { get; set; }
    }
}
