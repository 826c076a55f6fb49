// Stand-in for Telerik's docking (RadDocking, RadSplitContainer, RadPaneGroup, RadPane, ToolWindow): split containers are
// items controls, pane groups are tab controls, panes are tab items and floating panes live in tool windows.
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Xml.Linq;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls.Docking
{
    public enum DockState
    {
        DockedLeft,
        DockedBottom,
        DockedRight,
        DockedTop,
        FloatingDockable,
        FloatingOnly
    }

    public enum DockPosition
    {
        Center,
        Left,
        Top,
        Right,
        Bottom
    }

    public interface ISplitItem
    {
        FrameworkElement Control { get; }
        RadSplitContainer ParentContainer { get; }
        IEnumerable<RadPane> EnumeratePanes();
    }

    public class ElementCreatedEventArgs : RadRoutedEventArgs
    {
        public ElementCreatedEventArgs(DependencyObject sourceElement, DependencyObject createdElement)
        {
            SourceElement = sourceElement;
            CreatedElement = createdElement;
        }

        public DependencyObject SourceElement { get; }
        public DependencyObject CreatedElement { get; }
    }

    public class StateChangeEventArgs : RadRoutedEventArgs
    {
        public StateChangeEventArgs(RoutedEvent routedEvent, object source, IEnumerable<RadPane> panes) : base(routedEvent, source)
        {
            Panes = panes;
        }

        public IEnumerable<RadPane> Panes { get; }
    }

    public class ActivePangeChangedEventArgs : RadRoutedEventArgs
    {
        public ActivePangeChangedEventArgs(RadPane oldPane, RadPane newPane)
        {
            OldPane = oldPane;
            NewPane = newPane;
        }

        public RadPane OldPane { get; }
        public RadPane NewPane { get; }
    }

    /// <summary>Which dock indicators the compass offers.</summary>
    public class Compass : Control
    {
        public bool IsCenterIndicatorVisible { get; set; } = true;
        public bool IsLeftIndicatorVisible { get; set; } = true;
        public bool IsTopIndicatorVisible { get; set; } = true;
        public bool IsRightIndicatorVisible { get; set; } = true;
        public bool IsBottomIndicatorVisible { get; set; } = true;
    }

    public class PreviewShowCompassEventArgs : RadRoutedEventArgs
    {
        public PreviewShowCompassEventArgs(RadPaneGroup targetGroup, object draggedElement, Compass compass)
        {
            TargetGroup = targetGroup;
            DraggedElement = draggedElement;
            Compass = compass;
        }

        public RadPaneGroup TargetGroup { get; }
        public object DraggedElement { get; }
        public Compass Compass { get; }
        public bool Canceled { get; set; }
    }

    public static class DockingLogicalTreeHelper
    {
        public static ToolWindow GetParentToolWindow(DependencyObject element)
        {
            for (var p = element; p != null; p = LogicalTreeHelper.GetParent(p) ?? (p is FrameworkElement fe ? fe.TemplatedParent : null))
                if (p is ToolWindow window) return window;
            return null;
        }
    }

    /// <summary>Hosts floating panes; its parent is the window that shows it.</summary>
    public class ToolWindow : ContentControl
    {
        public RadDocking Docking { get; internal set; }
        private Window Host => Parent as Window;
        public double Left { get => Host?.Left ?? 0; set { if (Host != null) Host.Left = value; } }
        public double Top { get => Host?.Top ?? 0; set { if (Host != null) Host.Top = value; } }
        public WindowState WindowState { get => Host?.WindowState ?? WindowState.Normal; set { if (Host != null) Host.WindowState = value; } }

        /// <summary>Raised when the hosting window moves.</summary>
        public event EventHandler LocationChanged
        {
            add { if (Host != null) Host.LocationChanged += value; }
            remove { if (Host != null) Host.LocationChanged -= value; }
        }
    }
}

namespace Telerik.Windows.Controls
{
    public class LayoutSerializationEventArgs : EventArgs
    {
        public LayoutSerializationEventArgs(DependencyObject affectedElement, string affectedElementSerializationTag)
        {
            AffectedElement = affectedElement;
            AffectedElementSerializationTag = affectedElementSerializationTag;
        }

        public DependencyObject AffectedElement { get; }
        public string AffectedElementSerializationTag { get; }
    }

    public class LayoutSerializationCleaningEventArgs : LayoutSerializationEventArgs
    {
        public LayoutSerializationCleaningEventArgs(DependencyObject affectedElement, string tag) : base(affectedElement, tag)
        {
        }

        public bool Cancel { get; set; }
    }

    public static class SplitItemExtensions
    {
        public static IEnumerable<RadPane> EnumeratePanes(this ItemsControl items) => items.Items.OfType<DependencyObject>()
            .SelectMany(i => i is RadPane p ? new[] { p } : i is ItemsControl c ? EnumeratePanes(c) : Enumerable.Empty<RadPane>());
    }

    /// <summary>Makes and places the panes of a docking control bound to a PanesSource.</summary>
    public class DockingPanesFactory
    {
        protected internal virtual RadPane CreatePaneForItem(RadDocking radDocking, object item) => new RadPane { DataContext = item, Content = item };

        protected internal virtual RadPane GetPaneFromItem(RadDocking docking, object item) => item as RadPane ?? CreatePaneForItem(docking, item);

        protected internal virtual void AddPane(RadDocking radDocking, RadPane pane)
        {
            var group = radDocking.SplitItems.OfType<RadPaneGroup>().FirstOrDefault();
            if (group == null)
            {
                group = new RadPaneGroup();
                radDocking.Items.Add(new RadSplitContainer { Items = { group } });
            }
            group.Items.Add(pane);
        }

        protected internal virtual void RemovePane(RadPane pane) => pane.RemoveFromParent();
    }

    public class RadDocking : ItemsControl
    {
        public static readonly DependencyProperty SerializationTagProperty = DependencyProperty.RegisterAttached("SerializationTag", typeof(string), typeof(RadDocking));
        public static readonly DependencyProperty ExcludedFromLayoutSaveProperty = DependencyProperty.RegisterAttached("ExcludedFromLayoutSave", typeof(bool), typeof(RadDocking));
        public static readonly DependencyProperty FloatingLocationProperty = DependencyProperty.RegisterAttached("FloatingLocation", typeof(Point), typeof(RadDocking));
        public static readonly DependencyProperty FloatingSizeProperty = DependencyProperty.RegisterAttached("FloatingSize", typeof(Size), typeof(RadDocking), new PropertyMetadata(new Size(300, 200)));
        public static readonly DependencyProperty DocumentHostProperty = DependencyProperty.Register(nameof(DocumentHost), typeof(object), typeof(RadDocking),
            new PropertyMetadata(null, (d, e) => ((RadDocking)d).OnDocumentHostChanged(e.OldValue, e.NewValue)));
        public static readonly DependencyProperty PanesSourceProperty = DependencyProperty.Register(nameof(PanesSource), typeof(IEnumerable), typeof(RadDocking),
            new PropertyMetadata(null, (d, e) => ((RadDocking)d).OnPanesSourceChanged(e.OldValue as IEnumerable, e.NewValue as IEnumerable)));
        public static readonly RoutedEvent PaneStateChangeEvent = EventManager.RegisterRoutedEvent("PaneStateChange", RoutingStrategy.Bubble, typeof(EventHandler<RadRoutedEventArgs>), typeof(RadDocking));
        public static readonly RoutedEvent CloseEvent = EventManager.RegisterRoutedEvent("Close", RoutingStrategy.Bubble, typeof(EventHandler<StateChangeEventArgs>), typeof(RadDocking));
        public static readonly RoutedEvent ShowEvent = EventManager.RegisterRoutedEvent("Show", RoutingStrategy.Bubble, typeof(EventHandler<StateChangeEventArgs>), typeof(RadDocking));

        private RadPane _activePane;
        private readonly Dictionary<object, RadPane> _sourcePanes = new();

        public static string GetSerializationTag(DependencyObject d) => (string)d.GetValue(SerializationTagProperty);
        public static void SetSerializationTag(DependencyObject d, string value) => d.SetValue(SerializationTagProperty, value);
        public static bool GetExcludedFromLayoutSave(DependencyObject d) => (bool)d.GetValue(ExcludedFromLayoutSaveProperty);
        public static void SetExcludedFromLayoutSave(DependencyObject d, bool value) => d.SetValue(ExcludedFromLayoutSaveProperty, value);
        public static Point GetFloatingLocation(DependencyObject d) => (Point)d.GetValue(FloatingLocationProperty);
        public static void SetFloatingLocation(DependencyObject d, Point value) => d.SetValue(FloatingLocationProperty, value);
        public static Size GetFloatingSize(DependencyObject d) => (Size)d.GetValue(FloatingSizeProperty);
        public static void SetFloatingSize(DependencyObject d, Size value) => d.SetValue(FloatingSizeProperty, value);

        /// <summary>The split containers are laid out at the side their InitialPosition names; the last one fills the rest.</summary>
        public RadDocking()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(DockPanel)));
        }

        public event EventHandler<ElementCreatedEventArgs> ToolWindowCreated;
        public event EventHandler<PreviewShowCompassEventArgs> PreviewShowCompass;
        public event EventHandler<ActivePangeChangedEventArgs> ActivePaneChanged;
        public event EventHandler<LayoutSerializationEventArgs> ElementLoaded;
        public event EventHandler<LayoutSerializationCleaningEventArgs> ElementLayoutCleaning;
        public event EventHandler<RadRoutedEventArgs> PaneStateChange { add => AddHandler(PaneStateChangeEvent, value); remove => RemoveHandler(PaneStateChangeEvent, value); }
        public event EventHandler<StateChangeEventArgs> Close { add => AddHandler(CloseEvent, value); remove => RemoveHandler(CloseEvent, value); }
        public event EventHandler<StateChangeEventArgs> Show { add => AddHandler(ShowEvent, value); remove => RemoveHandler(ShowEvent, value); }

        public object DocumentHost { get => GetValue(DocumentHostProperty); set => SetValue(DocumentHostProperty, value); }
        public IEnumerable PanesSource { get => (IEnumerable)GetValue(PanesSourceProperty); set => SetValue(PanesSourceProperty, value); }
        public DockingPanesFactory DockingPanesFactory { get; set; } = new();
        public bool HasDocumentHost { get; set; } = true;
        internal List<ToolWindow> ToolWindows { get; } = new();

        /// <summary>Every split container and pane group, docked or floating.</summary>
        public IEnumerable<ISplitItem> SplitItems => Items.OfType<DependencyObject>().Concat(ToolWindows.Select(w => w.Content as DependencyObject))
            .SelectMany(SplitItemsOf);

        public IEnumerable<RadPane> Panes => SplitItems.OfType<RadPaneGroup>().SelectMany(g => g.Items.OfType<RadPane>());

        public RadPane ActivePane
        {
            get => _activePane;
            set
            {
                if (_activePane == value) return;
                var old = _activePane;
                _activePane = value;
                if (old != null) old.IsActive = false;
                if (value != null)
                {
                    value.IsActive = true;
                    value.IsSelected = true;
                }
                ActivePaneChanged?.Invoke(this, new ActivePangeChangedEventArgs(old, value));
            }
        }

        private static IEnumerable<ISplitItem> SplitItemsOf(DependencyObject element)
        {
            if (element is ISplitItem item) yield return item;
            if (element is RadSplitContainer container)
                foreach (var child in container.Items.OfType<DependencyObject>().SelectMany(SplitItemsOf))
                    yield return child;
        }

        private void OnDocumentHostChanged(object oldValue, object newValue)
        {
            if (oldValue != null) Items.Remove(oldValue);
            if (newValue != null) Items.Insert(0, newValue);
        }

        private void OnPanesSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged oldNotify) oldNotify.CollectionChanged -= OnPanesSourceCollectionChanged;
            foreach (var pane in _sourcePanes.Values.ToList()) DockingPanesFactory.RemovePane(pane);
            _sourcePanes.Clear();
            if (newSource == null) return;
            foreach (var item in newSource) AddSourceItem(item);
            if (newSource is INotifyCollectionChanged notify) notify.CollectionChanged += OnPanesSourceCollectionChanged;
        }

        private void OnPanesSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var item in e.OldItems ?? Array.Empty<object>())
                if (_sourcePanes.Remove(item, out var pane)) DockingPanesFactory.RemovePane(pane);
            foreach (var item in e.NewItems ?? Array.Empty<object>())
                AddSourceItem(item);
            if (e.Action == NotifyCollectionChangedAction.Reset)
                OnPanesSourceChanged(null, PanesSource);
        }

        private void AddSourceItem(object item)
        {
            var pane = DockingPanesFactory.GetPaneFromItem(this, item);
            _sourcePanes[item] = pane;
            // A pane made for a source item holds its own data context (none until its content is made),
            // not the docking's.
            if (pane.ReadLocalValue(DataContextProperty) == DependencyProperty.UnsetValue)
                pane.DataContext = null;
            if (pane.Parent == null && ItemsControl.ItemsControlFromItemContainer(pane) == null)
                DockingPanesFactory.AddPane(this, pane);
        }

        /// <summary>A split container added as floating is moved into a tool window at its floating location and size.</summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            foreach (var container in (e.NewItems ?? Array.Empty<object>()).OfType<RadSplitContainer>()
                         .Where(c => c.InitialPosition == DockState.FloatingDockable || c.InitialPosition == DockState.FloatingOnly))
                Dispatcher.BeginInvoke(() => Float(container));
        }

        private void Float(RadSplitContainer container)
        {
            Items.Remove(container);
            var window = new ToolWindow { Docking = this, Content = container };
            var size = GetFloatingSize(container);
            var location = GetFloatingLocation(container);
            var host = new Window { Content = window, Width = size.Width, Height = size.Height, Left = location.X, Top = location.Y,
                WindowStartupLocation = WindowStartupLocation.Manual, Owner = Window.GetWindow(this), ShowInTaskbar = false,
                Title = container.EnumeratePanes().FirstOrDefault()?.Title?.ToString() };
            OnToolWindowCreated(window);
            host.Show();
        }

        internal void RaisePaneState(RadPane pane, bool shown)
        {
            RaiseEvent(new StateChangeEventArgs(shown ? ShowEvent : CloseEvent, pane, new[] { pane }));
            RaiseEvent(new RadRoutedEventArgs(PaneStateChangeEvent, pane));
        }

        internal void OnToolWindowCreated(ToolWindow window)
        {
            ToolWindows.Add(window);
            ToolWindowCreated?.Invoke(this, new ElementCreatedEventArgs(this, window));
        }

        internal bool OnPreviewShowCompass(RadPaneGroup target, ISplitItem dragged, Compass compass)
        {
            var args = new PreviewShowCompassEventArgs(target, dragged, compass);
            PreviewShowCompass?.Invoke(this, args);
            return !args.Canceled;
        }

        /// <summary>Writes the serialization tag and visibility of every pane that is not excluded.</summary>
        public void SaveLayout(Stream destination)
        {
            // Telerik's SaveLayout writes the whole layout tree, with split containers, pane
            // groups, sizes and floating windows; this stub writes only a flat list of panes, each
            // with its tag, hidden flag and group name.
            var root = new XElement("RadDocking");
            foreach (var pane in Panes)
            {
                string tag = GetSerializationTag(pane);
                if (GetExcludedFromLayoutSave(pane)) continue;
                var args = new LayoutSerializationCleaningEventArgs(pane, tag);
                ElementLayoutCleaning?.Invoke(this, args);
                if (args.Cancel || tag == null) continue;
                root.Add(new XElement("RadPane", new XAttribute("SerializationTag", tag), new XAttribute("IsHidden", pane.IsHidden),
                    new XAttribute("Group", (pane.PaneGroup?.Name) ?? string.Empty)));
            }
            root.Save(destination);
        }

        public void LoadLayout(Stream source) => LoadLayout(source, false);

        /// <summary>Reads a saved layout: each saved pane is found by its tag, put into its group and shown or hidden.</summary>
        public void LoadLayout(Stream source, bool raiseEventsIfNoSerializationTag)
        {
            // The raiseEventsIfNoSerializationTag argument is ignored in this stub. Telerik's
            // LoadLayout rebuilds the saved split containers, groups and floating windows, but
            // this stub only moves existing tagged panes into existing named groups and sets
            // IsHidden.
            var root = XElement.Load(source);
            foreach (var element in root.Elements("RadPane"))
            {
                string tag = (string)element.Attribute("SerializationTag");
                var pane = Panes.FirstOrDefault(p => GetSerializationTag(p) == tag);
                if (pane == null) continue;
                string groupName = (string)element.Attribute("Group");
                var group = SplitItems.OfType<RadPaneGroup>().FirstOrDefault(g => g.Name == groupName && groupName != string.Empty);
                if (group != null && pane.PaneGroup != group)
                {
                    pane.RemoveFromParent();
                    group.Items.Add(pane);
                }
                pane.IsHidden = (bool)element.Attribute("IsHidden");
                ElementLoaded?.Invoke(this, new LayoutSerializationEventArgs(pane, tag));
            }
        }
    }

    public class RadSplitContainer : ItemsControl, ISplitItem
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(RadSplitContainer),
            new PropertyMetadata(Orientation.Horizontal, (d, e) => ((RadSplitContainer)d).ItemsPanel = PanelFor((Orientation)e.NewValue)));
        public static readonly DependencyProperty InitialPositionProperty = DependencyProperty.Register(nameof(InitialPosition), typeof(DockState), typeof(RadSplitContainer),
            new PropertyMetadata(DockState.DockedLeft, (d, e) => DockPanel.SetDock((UIElement)d, DockFor((DockState)e.NewValue))));

        public RadSplitContainer()
        {
            ItemsPanel = PanelFor(Orientation);
            DockPanel.SetDock(this, DockFor(InitialPosition));
        }

        private static Dock DockFor(DockState state) => state switch
        {
            DockState.DockedBottom => Dock.Bottom,
            DockState.DockedRight => Dock.Right,
            DockState.DockedTop => Dock.Top,
            _ => Dock.Left
        };

        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public DockState InitialPosition { get => (DockState)GetValue(InitialPositionProperty); set => SetValue(InitialPositionProperty, value); }
        public bool IsInToolWindow => DockingLogicalTreeHelper.GetParentToolWindow(this) != null;
        public FrameworkElement Control => this;
        public RadSplitContainer ParentContainer => Parent as RadSplitContainer;
        public IEnumerable<RadPane> EnumeratePanes() => SplitItemExtensions.EnumeratePanes(this);

        private static ItemsPanelTemplate PanelFor(Orientation orientation)
        {
            var factory = new FrameworkElementFactory(typeof(UniformGrid));
            factory.SetValue(orientation == Orientation.Horizontal ? UniformGrid.RowsProperty : UniformGrid.ColumnsProperty, 1);
            return new ItemsPanelTemplate(factory);
        }
    }

    public class RadPaneGroup : TabControl, ISplitItem
    {
        public FrameworkElement Control => this;
        public RadSplitContainer ParentContainer => Parent as RadSplitContainer;
        public IEnumerable<RadPane> EnumeratePanes() => Items.OfType<RadPane>();
        public RadPane SelectedPane => SelectedItem as RadPane;

        /// <summary>
        /// The dockPosition argument is ignored in this stub, so the pane always becomes another
        /// tab of this group; in Telerik, Left, Top, Right or Bottom docks it beside the group in a
        /// new group, and only Center adds it as a tab.
        /// </summary>
        public void AddItem(RadPane pane, DockPosition dockPosition)
        {
            pane.RemoveFromParent();
            Items.Add(pane);
        }

        /// <summary>The group shows while one of its panes is not hidden, with a shown pane selected.</summary>
        internal void UpdateShownPanes()
        {
            var shown = Items.OfType<RadPane>().Where(p => !p.IsHidden).ToList();
            Visibility = shown.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (shown.Count > 0 && !shown.Contains(SelectedPane))
                SelectedItem = shown[0];
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            UpdateShownPanes();
        }

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadPane;
        protected override DependencyObject GetContainerForItemOverride() => new RadPane();
    }

    /// <summary>A pane: a tab of a pane group that can be hidden, activated or floated into a tool window.</summary>
    public class RadPane : TabItem
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(object), typeof(RadPane));
        public static readonly DependencyProperty IsHiddenProperty = DependencyProperty.Register(nameof(IsHidden), typeof(bool), typeof(RadPane),
            new PropertyMetadata(false, (d, e) => ((RadPane)d).OnIsHiddenChanged((bool)e.NewValue)));
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(RadPane),
            new PropertyMetadata(false, (d, e) => ((RadPane)d).OnIsActiveChanged((bool)e.NewValue)));
        public static readonly DependencyProperty IsPinnedProperty = DependencyProperty.Register(nameof(IsPinned), typeof(bool), typeof(RadPane), new PropertyMetadata(true));

        public object Title { get => GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public bool IsHidden { get => (bool)GetValue(IsHiddenProperty); set => SetValue(IsHiddenProperty, value); }
        public bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }
        public bool IsPinned { get => (bool)GetValue(IsPinnedProperty); set => SetValue(IsPinnedProperty, value); }
        public bool CanUserPin { get; set; } = true;
        public bool CanUserClose { get; set; } = true;
        public bool CanFloat { get; set; } = true;
        public bool CanDockInDocumentHost { get; set; } = true;
        public bool IsDockable { get; set; } = true;
        public DataTemplate ContextMenuTemplate { get; set; }
        public RadPaneGroup PaneGroup => ItemsControl.ItemsControlFromItemContainer(this) as RadPaneGroup ?? Parent as RadPaneGroup;
        public bool IsFloating => DockingLogicalTreeHelper.GetParentToolWindow(this) != null;
        public bool IsInDocumentHost { get; set; }

        private RadDocking Docking => (RadDocking)this.ParentOfType<RadDocking>() ?? DockingLogicalTreeHelper.GetParentToolWindow(this)?.Docking;

        protected virtual void OnStateChange(RadRoutedEventArgs routedEventArgs)
        {
        }

        /// <summary>An activated pane is selected in its group and becomes the docking's active pane.</summary>
        private void OnIsActiveChanged(bool active)
        {
            if (!active) return;
            IsSelected = true;
            var docking = Docking;
            if (docking != null) docking.ActivePane = this;
        }

        private void OnIsHiddenChanged(bool hidden)
        {
            Visibility = hidden ? Visibility.Collapsed : Visibility.Visible;
            PaneGroup?.UpdateShownPanes();
            var docking = Docking;
            OnStateChange(new RadRoutedEventArgs(RadDocking.PaneStateChangeEvent, this));
            docking?.RaisePaneState(this, !hidden);
        }

        public void RemoveFromParent()
        {
            if (ItemsControl.ItemsControlFromItemContainer(this) is ItemsControl owner) owner.Items.Remove(this);
            else if (Parent is ItemsControl parent) parent.Items.Remove(this);
        }

        /// <summary>Moves the pane into a new tool window over its docking control.</summary>
        public void MakeFloatingDockable()
        {
            // A pane not yet placed floats when it is: a floating split container added to the docking floats.
            if (Parent == null && ItemsControl.ItemsControlFromItemContainer(this) == null) return;
            var docking = Docking;
            RemoveFromParent();
            var window = new ToolWindow { Docking = docking, Content = new RadSplitContainer { InitialPosition = DockState.FloatingDockable, Items = { new RadPaneGroup { Items = { this } } } } };
            var size = RadDocking.GetFloatingSize(this);
            var host = new Window { Content = window, Width = size.Width, Height = size.Height, Owner = docking == null ? null : Window.GetWindow(docking), ShowInTaskbar = false, Title = Title?.ToString() ?? Header?.ToString() };
            docking?.OnToolWindowCreated(window);
            OnStateChange(new RadRoutedEventArgs(RadDocking.PaneStateChangeEvent, this));
            host.Show();
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            var docking = Docking;
            if (docking != null) docking.ActivePane = this;
        }
    }
}
