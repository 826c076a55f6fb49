// Stand-in for Telerik's basic WPF controls, themes and routed-event helpers (Telerik.Windows, Telerik.Windows.Controls).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.ChartView")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.Docking")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.GridView")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.TreeView")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.DragDrop")]
[assembly: XmlnsPrefix("http://schemas.telerik.com/2008/xaml/presentation", "telerik")]

namespace Telerik.Windows
{
    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs()
        {
        }

        public RadRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent)
        {
        }

        public RadRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }

    public class RadToggleButton : ToggleButton
    {
    }

    /// <summary>A button that opens its drop-down content in a popup.</summary>
    public class RadDropDownButton : Button
    {
        public static readonly DependencyProperty DropDownContentProperty = DependencyProperty.Register(nameof(DropDownContent), typeof(object), typeof(RadDropDownButton));
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(RadDropDownButton),
            new PropertyMetadata(false, (d, e) => ((RadDropDownButton)d).OnIsOpenChanged((bool)e.NewValue)));
        public static readonly RoutedEvent DropDownOpenedEvent = EventManager.RegisterRoutedEvent(nameof(DropDownOpened), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RadDropDownButton));
        public static readonly RoutedEvent DropDownClosedEvent = EventManager.RegisterRoutedEvent(nameof(DropDownClosed), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RadDropDownButton));

        public event RoutedEventHandler DropDownOpened { add => AddHandler(DropDownOpenedEvent, value); remove => RemoveHandler(DropDownOpenedEvent, value); }
        public event RoutedEventHandler DropDownClosed { add => AddHandler(DropDownClosedEvent, value); remove => RemoveHandler(DropDownClosedEvent, value); }

        private Popup _popup;

        public object DropDownContent { get => GetValue(DropDownContentProperty); set => SetValue(DropDownContentProperty, value); }
        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        /// <summary>
        /// CloseOnEscape and KeepOpen are stored but never read in this stub; the popup always
        /// closes on a click outside it. In the library these properties control when the drop-down
        /// closes.
        /// </summary>
        public bool CloseOnEscape { get; set; } = true;
        public bool KeepOpen { get; set; }

        private Popup Popup => _popup ??= CreatePopup();

        private Popup CreatePopup()
        {
            var popup = new Popup { PlacementTarget = this, StaysOpen = false, Child = new ContentPresenter() };
            ((ContentPresenter)popup.Child).SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding(nameof(DropDownContent)) { Source = this });
            // The drop-down content binds against the button's data context, as in the library.
            popup.SetBinding(FrameworkElement.DataContextProperty, new System.Windows.Data.Binding(nameof(DataContext)) { Source = this });
            popup.Closed += (s, e) => IsOpen = false;
            return popup;
        }

        protected override void OnClick()
        {
            base.OnClick();
            IsOpen = !IsOpen;
        }

        private void OnIsOpenChanged(bool isOpen)
        {
            Popup.IsOpen = isOpen;
            RaiseEvent(new RoutedEventArgs(isOpen ? DropDownOpenedEvent : DropDownClosedEvent, this));
        }
    }

    /// <summary>
    /// In this stub any click toggles the drop-down, whereas the library's split button opens it
    /// from a separate part, and clicking the main part only raises Click.
    /// </summary>
    public class RadSplitButton : RadDropDownButton
    {
    }

    public class RadComboBox : ComboBox
    {
    }

    /// <summary>A list box; with a DragDropBehavior its items can be dragged out of it and dropped into it.</summary>
    public class RadListBox : ListBox
    {
        private const string Format = "RadListBoxDragState";
        private Telerik.Windows.DragDrop.Behaviors.ListBoxDragDropBehavior _dragDropBehavior;

        public Telerik.Windows.DragDrop.Behaviors.ListBoxDragDropBehavior DragDropBehavior
        {
            get => _dragDropBehavior;
            set
            {
                if (_dragDropBehavior == null && value != null)
                {
                    Telerik.Windows.DragDrop.DragDropManager.SetAllowDrag(this, true);
                    Telerik.Windows.DragDrop.DragDropManager.AddDragInitializeHandler(this, OnDragInitialize);
                    Telerik.Windows.DragDrop.DragDropManager.AddDropHandler(this, OnDrop);
                    Telerik.Windows.DragDrop.DragDropManager.AddDragDropCompletedHandler(this, OnDragDropCompleted);
                }
                _dragDropBehavior = value;
            }
        }

        /// <summary>
        /// Not used in this stub, so no drop-position marker is shown while dragging, unlike the
        /// library's list box.
        /// </summary>
        public Telerik.Windows.Controls.DragDrop.LinearDropVisualProvider DropVisualProvider { get; set; }
        public ListBoxSelectionHelper SelectionHelper => new(this);

        private System.Collections.IList ItemsList => ItemsSource as System.Collections.IList ?? Items;

        private void OnDragInitialize(object sender, Telerik.Windows.DragDrop.DragInitializeEventArgs e)
        {
            var state = new Telerik.Windows.DragDrop.Behaviors.DragDropState { DraggedItems = SelectedItems.Cast<object>().ToList(), SourceItemsSource = ItemsList };
            if (_dragDropBehavior == null || !_dragDropBehavior.CanStartDrag(state)) return;
            var data = new DataObject();
            data.SetData(Format, state);
            e.Data = data;
            e.AllowedEffects = DragDropEffects.Move | DragDropEffects.Copy;
        }

        private void OnDrop(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
        {
            if (_dragDropBehavior == null || !(e.Data.GetData(Format) is Telerik.Windows.DragDrop.Behaviors.DragDropState source)) return;
            var target = (e.OriginalSource as DependencyObject)?.ParentOfType<RadListBoxItem>();
            int index = target == null ? Items.Count : ItemContainerGenerator.IndexFromContainer(target);
            var state = new Telerik.Windows.DragDrop.Behaviors.DragDropState
            {
                DraggedItems = source.DraggedItems, SourceItemsSource = source.SourceItemsSource, DestinationItemsSource = ItemsList,
                IsSameControl = source.SourceItemsSource == ItemsList, InsertIndex = index, Effects = e.Effects, KeyStates = e.KeyStates
            };
            if (_dragDropBehavior.CanDrop(state)) _dragDropBehavior.Drop(state);
            else e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private void OnDragDropCompleted(object sender, Telerik.Windows.DragDrop.DragDropCompletedEventArgs e)
        {
            if (_dragDropBehavior == null || !((e.Data as IDataObject)?.GetData(Format) is Telerik.Windows.DragDrop.Behaviors.DragDropState state)) return;
            state.Effects = e.Effects;
            _dragDropBehavior.DragDropCompleted(state);
        }

        protected override DependencyObject GetContainerForItemOverride() => new RadListBoxItem();
        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadListBoxItem;
    }

    /// <summary>Reads and clears a list box's selection.</summary>
    public sealed class ListBoxSelectionHelper
    {
        private readonly ListBox _listBox;

        internal ListBoxSelectionHelper(ListBox listBox)
        {
            _listBox = listBox;
        }

        public IList<object> GetSelectedItems() => _listBox.SelectedItems.Cast<object>().ToList();

        public void ClearSelection() => _listBox.UnselectAll();
    }

    public class RadListBoxItem : ListBoxItem
    {
        public Selector ParentSelector => ItemsControl.ItemsControlFromItemContainer(this) as Selector;
    }

    public class RadContextMenu : ContextMenu
    {
        public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached("ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu),
            new PropertyMetadata(null, (d, e) => { if (d is FrameworkElement fe) fe.ContextMenu = (ContextMenu)e.NewValue; }));

        public static RadContextMenu GetContextMenu(DependencyObject element) => (RadContextMenu)element.GetValue(ContextMenuProperty);
        public static void SetContextMenu(DependencyObject element, RadContextMenu value) => element.SetValue(ContextMenuProperty, value);

        public UIElement UIElement => PlacementTarget;

        protected override DependencyObject GetContainerForItemOverride() => new RadMenuItem();
    }

    public class RadMenuItem : MenuItem
    {
        protected override DependencyObject GetContainerForItemOverride() => new RadMenuItem();
    }

    public class RadMenuGroupItem : RadMenuItem
    {
    }

    /// <summary>Shows its content and, while busy, a waiting overlay.</summary>
    public class RadBusyIndicator : ContentControl
    {
        /// <summary>
        /// While busy, the content is only disabled in this stub; no overlay and no BusyContent
        /// appear, unlike the library's indicator.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(RadBusyIndicator),
            new PropertyMetadata(false, (d, e) => ((RadBusyIndicator)d).IsEnabled = !(bool)e.NewValue));
        public static readonly DependencyProperty BusyContentProperty = DependencyProperty.Register(nameof(BusyContent), typeof(object), typeof(RadBusyIndicator));

        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public object BusyContent { get => GetValue(BusyContentProperty); set => SetValue(BusyContentProperty, value); }
        public bool IsIndeterminate { get; set; } = true;
    }

    /// <summary>A text box with a mask and a typed value.</summary>
    public class RadMaskedTextInput : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(string), typeof(RadMaskedTextInput),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RadMaskedTextInput)d).Text = (string)e.NewValue));
        /// <summary>
        /// The mask is stored but never applied in this stub, so any text is accepted, whereas the
        /// library's input limits typing to the mask.
        /// </summary>
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(nameof(Mask), typeof(string), typeof(RadMaskedTextInput));

        public RadMaskedTextInput()
        {
            TextChanged += (s, e) => Value = Text;
        }

        public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
        /// <summary>
        /// EmptyContent, SelectionOnFocus, TextMode and the clear-button properties are not read in
        /// this stub. In the library, EmptyContent shows as a placeholder while the input is empty.
        /// </summary>
        public string EmptyContent { get; set; }
        public bool SelectionOnFocus { get; set; }
        public bool TextMode { get; set; }

        public static readonly DependencyProperty ClearButtonStyleProperty = DependencyProperty.Register(nameof(ClearButtonStyle), typeof(Style), typeof(RadMaskedTextInput));
        public static readonly DependencyProperty ClearCommandProperty = DependencyProperty.Register(nameof(ClearCommand), typeof(System.Windows.Input.ICommand), typeof(RadMaskedTextInput));

        public Style ClearButtonStyle { get => (Style)GetValue(ClearButtonStyleProperty); set => SetValue(ClearButtonStyleProperty, value); }
        public System.Windows.Input.ICommand ClearCommand { get => (System.Windows.Input.ICommand)GetValue(ClearCommandProperty); set => SetValue(ClearCommandProperty, value); }
    }

    /// <summary>A command that runs the given action (and asks the optional predicate whether it may).</summary>
    public class DelegateCommand : System.Windows.Input.ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => _execute(parameter);

        public void InvalidateCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public abstract class Theme
    {
    }

    public class Windows11Theme : Theme
    {
        public Windows11Theme()
        {
        }

        public Windows11Theme(Windows11Palette.ColorVariation variation)
        {
            Variation = variation;
        }

        public Windows11Palette.ColorVariation Variation { get; }
    }

    /// <summary>Whether the Windows 11 theme uses its compact sizes.</summary>
    public sealed class Windows11ThemeSizeHelper
    {
        public static Windows11ThemeSizeHelper Helper { get; } = new();

        /// <summary>
        /// Only stored in this stub, whereas in the library it switches the themed controls to
        /// their smaller sizes.
        /// </summary>
        public bool IsInCompactMode { get; set; }
    }

    public static class StyleManager
    {
        /// <summary>
        /// The theme is only stored in this stub and no styles change, whereas the library restyles
        /// the controls it is set on, or the whole application through ApplicationTheme.
        /// </summary>
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached("Theme", typeof(Theme), typeof(StyleManager));

        public static Theme ApplicationTheme { get; set; }
        public static Theme GetTheme(DependencyObject element) => (Theme)element.GetValue(ThemeProperty);
        public static void SetTheme(DependencyObject element, Theme value) => element.SetValue(ThemeProperty, value);
    }

    /// <summary>The Windows 11 theme palette: the colours the views read and set.</summary>
    public sealed class Windows11Palette
    {
        public enum ColorVariation
        {
            Light,
            Dark
        }

        /// <summary>
        /// Setting a colour here only stores it, whereas in the library the themed controls take up
        /// the new colour.
        /// </summary>
        public static Windows11Palette Palette { get; } = new();

        public Color AccentColor { get; set; } = Color.FromRgb(0x00, 0x5F, 0xB8);
        public Color AccentMouseOverColor { get; set; } = Color.FromRgb(0x19, 0x6E, 0xBF);
        public Color AccentPressedColor { get; set; } = Color.FromRgb(0x31, 0x7E, 0xC6);
        public Color AccentSelectedColor { get; set; } = Color.FromRgb(0x00, 0x5F, 0xB8);
        public Color AccentControlForegroundColor { get; set; } = Colors.White;
        public Color AccentControlBorderGradientStop1Color { get; set; } = Color.FromArgb(0x14, 0xFF, 0xFF, 0xFF);
        public Color AccentControlBorderGradientStop2Color { get; set; } = Color.FromArgb(0x66, 0x00, 0x00, 0x00);
        public Color AlternativeColor { get; set; } = Color.FromRgb(0xF3, 0xF3, 0xF3);
        public Color ButtonBorderGradientStop1Color { get; set; } = Color.FromArgb(0x0F, 0x00, 0x00, 0x00);
        public Color ButtonBorderGradientStop2Color { get; set; } = Color.FromArgb(0x29, 0x00, 0x00, 0x00);
        public Color DisabledBackgroundColor { get; set; } = Color.FromArgb(0x4D, 0xF9, 0xF9, 0xF9);
        public Color DisabledBorderColor { get; set; } = Color.FromArgb(0x0F, 0x00, 0x00, 0x00);
        public Color DisabledForegroundColor { get; set; } = Color.FromArgb(0x5C, 0x00, 0x00, 0x00);
        public Color FocusColor { get; set; } = Color.FromArgb(0xE4, 0x00, 0x00, 0x00);
        public Color FocusInnerColor { get; set; } = Colors.White;
        public Color IconColor { get; set; } = Color.FromArgb(0xE4, 0x00, 0x00, 0x00);
        public Color IconSecondaryColor { get; set; } = Color.FromArgb(0x9E, 0x00, 0x00, 0x00);
        public Color InputBorderGradientStop1Color { get; set; } = Color.FromArgb(0x0F, 0x00, 0x00, 0x00);
        public Color InputBorderGradientStop2Color { get; set; } = Color.FromArgb(0x72, 0x00, 0x00, 0x00);
        public Color MouseOverBackgroundColor { get; set; } = Color.FromArgb(0x09, 0x00, 0x00, 0x00);
        public Color MouseOverBorderGradientStop1Color { get; set; } = Color.FromArgb(0x0F, 0x00, 0x00, 0x00);
        public Color MouseOverBorderGradientStop2Color { get; set; } = Color.FromArgb(0x29, 0x00, 0x00, 0x00);
        public Color OverlayColor { get; set; } = Color.FromArgb(0x4D, 0x00, 0x00, 0x00);
        public Color PressedBackgroundColor { get; set; } = Color.FromArgb(0x06, 0x00, 0x00, 0x00);
        public Color PrimaryBackgroundColor { get; set; } = Color.FromArgb(0xB3, 0xFF, 0xFF, 0xFF);
        public Color PrimaryBorderColor { get; set; } = Color.FromArgb(0x0F, 0x00, 0x00, 0x00);
        public Color PrimaryForegroundColor { get; set; } = Color.FromArgb(0xE4, 0x00, 0x00, 0x00);
        public Color PrimarySolidBackgroundColor { get; set; } = Color.FromRgb(0xFB, 0xFB, 0xFB);
        public Color PrimarySolidBorderColor { get; set; } = Color.FromRgb(0xE5, 0xE5, 0xE5);
        public Color ReadOnlyBackgroundColor { get; set; } = Color.FromArgb(0xB3, 0xFF, 0xFF, 0xFF);
        public Color ReadOnlyBorderColor { get; set; } = Color.FromArgb(0x0F, 0x00, 0x00, 0x00);
        public Color SecondaryBackgroundColor { get; set; } = Color.FromRgb(0xF9, 0xF9, 0xF9);
        public Color SecondaryBorderColor { get; set; } = Color.FromArgb(0x29, 0x00, 0x00, 0x00);
        public Color SecondaryForegroundColor { get; set; } = Color.FromArgb(0x9E, 0x00, 0x00, 0x00);
        public Color SelectedColor { get; set; } = Color.FromArgb(0x09, 0x00, 0x00, 0x00);
        public Color SelectedMouseOverColor { get; set; } = Color.FromArgb(0x06, 0x00, 0x00, 0x00);
        public Color SelectedUnfocusedColor { get; set; } = Color.FromArgb(0x09, 0x00, 0x00, 0x00);
        public Color StrokeColor { get; set; } = Color.FromArgb(0x0F, 0x00, 0x00, 0x00);
        public Color SubtleColor { get; set; } = Color.FromArgb(0x09, 0x00, 0x00, 0x00);
        public Color SubtleSecondaryColor { get; set; } = Color.FromArgb(0x06, 0x00, 0x00, 0x00);
        public Color TertiaryBackgroundColor { get; set; } = Color.FromArgb(0x80, 0xF9, 0xF9, 0xF9);
        public Color TertiaryBorderColor { get; set; } = Color.FromArgb(0x37, 0x00, 0x00, 0x00);
        public Color TertiaryForegroundColor { get; set; } = Color.FromArgb(0x72, 0x00, 0x00, 0x00);
        public Color TertiarySmokeBackgroundColor { get; set; } = Color.FromArgb(0x4D, 0x00, 0x00, 0x00);
        public Color ValidationColor { get; set; } = Color.FromRgb(0xC4, 0x2B, 0x1C);
        public CornerRadius CornerRadius { get; set; } = new CornerRadius(4);
        public CornerRadius OverlayCornerRadius { get; set; } = new CornerRadius(8);
        public double DisabledOpacity { get; set; } = 0.3;
        public double ReadOnlyOpacity { get; set; } = 0.6;
    }

    /// <summary>Extension helpers over the visual tree.</summary>
    public static class ChildrenOfTypeExtensions
    {
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null) yield break;
            int count = element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetChildrenCount(element) : 0;
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T t) yield return t;
                foreach (var grandChild in child.ChildrenOfType<T>())
                    yield return grandChild;
            }
        }

        public static T GetChildOfType<T>(this DependencyObject element) where T : DependencyObject => element.ChildrenOfType<T>().FirstOrDefault();

        public static T FindChildByType<T>(this DependencyObject element) where T : DependencyObject => element.ChildrenOfType<T>().FirstOrDefault();

        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var p = GetParent(element); p != null; p = GetParent(p))
                if (p is T t) return t;
            return null;
        }

        public static T GetVisualParent<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var p = VisualTreeHelper.GetParent(element); p != null; p = VisualTreeHelper.GetParent(p))
                if (p is T t) return t;
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element) =>
            element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
    }
}
