// Stand-in for Telerik's ribbon (RadRibbonView and its tabs, groups and buttons): a tab control of tool bars holding
// plain WPF buttons, toggle buttons, drop-down buttons and combo boxes.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Telerik.Windows.Controls.RibbonView;

namespace Telerik.Windows.Controls.RibbonView
{
    /// <summary>
    /// Size, SmallImage and LargeImage on the ribbon buttons below are only stored and never drawn
    /// in this stub, whereas Telerik's ribbon buttons show the small or large image according to
    /// Size.
    /// </summary>
    public enum ButtonSize
    {
        Small,
        Medium,
        Large
    }
}

namespace Telerik.Windows.Controls
{
    public class RadRibbonView : TabControl
    {
        public ObservableCollection<RadRibbonContextualGroup> ContextualGroups { get; } = new();
        public string ApplicationName { get; set; }
        /// <summary>
        /// IsMinimized is only stored here and nothing reads it, whereas Telerik's ribbon collapses
        /// its tab content while minimized.
        /// </summary>
        public bool IsMinimized { get; set; }

        protected override DependencyObject GetContainerForItemOverride() => new RadRibbonTab();
        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadRibbonTab;
    }

    /// <summary>A tab; ContextualGroupName names the contextual group it belongs to.</summary>
    [ContentProperty(nameof(Items))]
    public class RadRibbonTab : TabItem
    {
        public RadRibbonTab()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            Content = new ItemsControl { ItemsSource = Items, ItemsPanel = new ItemsPanelTemplate(panel) };
        }

        /// <summary>
        /// Nothing in this stub reads ContextualGroupName or the group's IsActive, so a contextual
        /// tab is always shown, whereas Telerik's ribbon shows such tabs only while their
        /// contextual group is active.
        /// </summary>
        public string ContextualGroupName { get; set; }
        public ObservableCollection<object> Items { get; } = new();
    }

    [ContentProperty(nameof(Items))]
    public class RadRibbonContextualGroup : Control
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(RadRibbonContextualGroup));

        public object Header { get; set; }
        public bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }
        public ObservableCollection<object> Items { get; } = new();
    }

    public class RadRibbonGroup : ToolBar
    {
    }

    public class RadButtonGroup : ItemsControl
    {
        public RadButtonGroup()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
        }
    }

    /// <summary>Shared by the ribbon buttons: Text is shown as the content when no content is given.</summary>
    internal static class RibbonText
    {
        public static void Apply(ContentControl control, string text)
        {
            if (control.Content == null || control.Content is string) control.Content = text;
        }
    }

    public class RadRibbonButton : RadButton
    {
        private string _text;

        public string Text { get => _text; set { _text = value; RibbonText.Apply(this, value); } }
        public ButtonSize Size { get; set; }
        public object SmallImage { get; set; }
        public object LargeImage { get; set; }
    }

    public class RadRibbonToggleButton : ToggleButton
    {
        private string _text;

        public string Text { get => _text; set { _text = value; RibbonText.Apply(this, value); } }
        public ButtonSize Size { get; set; }
        public object SmallImage { get; set; }
        public object LargeImage { get; set; }
    }

    public class RadRibbonDropDownButton : RadDropDownButton
    {
        private string _text;

        public string Text { get => _text; set { _text = value; RibbonText.Apply(this, value); } }
        public ButtonSize Size { get; set; }
        public object SmallImage { get; set; }
        public object LargeImage { get; set; }
    }

    public class RadRibbonSplitButton : RadSplitButton
    {
        private string _text;

        public string Text { get => _text; set { _text = value; RibbonText.Apply(this, value); } }
        public ButtonSize Size { get; set; }
        public object SmallImage { get; set; }
        public object LargeImage { get; set; }
    }

    public class RadRibbonComboBox : RadComboBox
    {
        protected override DependencyObject GetContainerForItemOverride() => new RadRibbonComboBoxItem();
        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadRibbonComboBoxItem;
    }

    public class RadRibbonComboBoxItem : ComboBoxItem
    {
    }
}
