/*
 * Holds attached properties for Telerik docking: the ToolWindow a pane floats in, header
 * visibility, float and close permissions, header and tab templates, and header text and icon
 * strings. SetToolWindow is the only setter with logic. It recomputes HeaderVisibility on both the
 * tool window being replaced and the new one, and shows the header only when a window holds more
 * than one pane group with items.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace UI.WpfCore.Base;

public class GarsaliaDocking : DependencyObject
{
    /// <summary>
    /// States a pane can report; GarsaliaPane fires Docked and Floating through its event manager.
    /// </summary>
    public enum DockingState
    {
        Docked,
        Floating,
        Disposed,
        /// <summary>
        /// UnDocked shares Floating's underlying value, so the two compare equal and a switch
        /// cannot have separate case labels for both.
        /// </summary>
        UnDocked = Floating
    }

    public static readonly DependencyProperty ToolWindowProperty = DependencyProperty.RegisterAttached(
        "ToolWindow", typeof(ToolWindow),
        typeof(GarsaliaDocking), new PropertyMetadata(null));

    public static ToolWindow GetToolWindow(DependencyObject d)
    {
        return (ToolWindow)d.GetValue(ToolWindowProperty);
    }

    public static void SetToolWindow(DependencyObject d, ToolWindow value)
    {
        // Reads the old window before SetValue replaces it, so its header state is recomputed as
        // well; once SetValue runs, GetToolWindow returns the new value.
        ValidateHeaderVisibilityOnToolWindow(GetToolWindow(d));
        d.SetValue(ToolWindowProperty, value);
        ValidateHeaderVisibilityOnToolWindow(value);
    }

    private static void ValidateHeaderVisibilityOnToolWindow(ToolWindow? toCheck)
    {
        // Null means no tool window is attached on that side, so there is nothing to update.
        if (toCheck == null)
        {
            return;
        }
        // Counts RadPaneGroup children that have items. Two non-empty groups and one empty group
        // give a count of 2, which makes the header Visible; a single non-empty group gives
        // Collapsed.
        var visibility = 
            toCheck.ChildrenOfType<RadPaneGroup>().Where(group => group.HasItems).Count() > 1 ? Visibility.Visible : Visibility.Collapsed;
        // The value is written on the tool window itself, not on the element whose ToolWindow
        // property was set.
        SetHeaderVisibility(toCheck, visibility);
    }

    /// <summary>
    /// Defaults to Visible, so an element whose header visibility was never computed shows its
    /// header.
    /// </summary>
    public static readonly DependencyProperty HeaderVisibilityProperty = DependencyProperty.RegisterAttached(
        "HeaderVisibility", typeof(Visibility),
        typeof(GarsaliaDocking), new PropertyMetadata(Visibility.Visible));

    public static Visibility GetHeaderVisibility(DependencyObject d)
    {
        return (Visibility)d.GetValue(HeaderVisibilityProperty);
    }

    public static void SetHeaderVisibility(DependencyObject d, Visibility value)
    {
        d.SetValue(HeaderVisibilityProperty, value);
    }

    /// <summary>
    /// Both permission flags default to true, so floating and closing are allowed unless set
    /// otherwise.
    /// </summary>
    public static readonly DependencyProperty CanFloatProperty = DependencyProperty.RegisterAttached(
        "CanFloat", typeof(bool),
        typeof(GarsaliaDocking), new PropertyMetadata(true));

    public static bool GetCanFloat(DependencyObject d)
    {
        return (bool)d.GetValue(CanFloatProperty);
    }

    public static void SetCanFloat(DependencyObject d, bool value)
    {
        d.SetValue(CanFloatProperty, value);
    }

    public static readonly DependencyProperty CanUserCloseProperty = DependencyProperty.RegisterAttached(
        "CanUserClose", typeof(bool),
        typeof(GarsaliaDocking), new PropertyMetadata(true));

    public static bool GetCanUserClose(DependencyObject d)
    {
        return (bool)d.GetValue(CanUserCloseProperty);
    }

    public static void SetCanUserClose(DependencyObject d, bool value)
    {
        d.SetValue(CanUserCloseProperty, value);
    }

    /// <summary>
    /// Header and tab templates default to null when not set.
    /// </summary>
    public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.RegisterAttached(
        "HeaderTemplate", typeof(DataTemplate),
        typeof(GarsaliaDocking), new PropertyMetadata(null));

    public static DataTemplate GetHeaderTemplate(DependencyObject d)
    {
        return (DataTemplate)d.GetValue(HeaderTemplateProperty);
    }

    public static void SetHeaderTemplate(DependencyObject d, DataTemplate value)
    {
        d.SetValue(HeaderTemplateProperty, value);
    }

    public static readonly DependencyProperty TabbedTemplateProperty = DependencyProperty.RegisterAttached(
        "TabbedTemplate", typeof(DataTemplate),
        typeof(GarsaliaDocking), new PropertyMetadata(null));

    public static DataTemplate GetTabbedTemplate(DependencyObject d)
    {
        return (DataTemplate)d.GetValue(TabbedTemplateProperty);
    }

    public static void SetTabbedTemplate(DependencyObject d, DataTemplate value)
    {
        d.SetValue(TabbedTemplateProperty, value);
    }

    /// <summary>
    /// The string properties default to an empty string rather than null, so their getters return
    /// empty text when unset.
    /// </summary>
    public static readonly DependencyProperty HeaderStringProperty = DependencyProperty.RegisterAttached(
        "HeaderString", typeof(string),
        typeof(GarsaliaDocking), new PropertyMetadata(string.Empty));

    public static string GetHeaderString(DependencyObject d)
    {
        return (string)d.GetValue(HeaderStringProperty);
    }

    public static void SetHeaderString(DependencyObject d, string value)
    {
        d.SetValue(HeaderStringProperty, value);
    }

    public static readonly DependencyProperty HeaderIconDescriptorProperty = DependencyProperty.RegisterAttached(
        "HeaderIconDescriptor", typeof(string),
        typeof(GarsaliaDocking), new PropertyMetadata(string.Empty));

    public static string GetHeaderIconDescriptor(DependencyObject d)
    {
        return (string)d.GetValue(HeaderIconDescriptorProperty);
    }

    public static void SetHeaderIconDescriptor(DependencyObject d, string value)
    {
        d.SetValue(HeaderIconDescriptorProperty, value);
    }

    public static readonly DependencyProperty TabbedHeaderProperty = DependencyProperty.RegisterAttached(
        "TabbedHeader", typeof(string),
        typeof(GarsaliaDocking), new PropertyMetadata(string.Empty));

    public static string GetTabbedHeader(DependencyObject d)
    {
        return (string)d.GetValue(TabbedHeaderProperty);
    }

    public static void SetTabbedHeader(DependencyObject d, string value)
    {
        d.SetValue(TabbedHeaderProperty, value);
    }
}
