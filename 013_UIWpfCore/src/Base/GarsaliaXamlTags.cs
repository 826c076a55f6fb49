/*
 * Declares an attached bool, Locked, default false and registered to inherit, so a value set on an
 * element is read by its descendants unless they set their own.
 */
using System.Windows;

namespace UI.WpfCore.Base;

public class GarsaliaXamlTags : DependencyObject
{
    public static readonly DependencyProperty LockedProperty = DependencyProperty.RegisterAttached("Locked",
        typeof(bool), typeof(GarsaliaXamlTags),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

    public static bool GetLocked(DependencyObject d)
    {
        return (bool)d.GetValue(LockedProperty);
    }

    public static void SetLocked(DependencyObject d, bool value)
    {
        d.SetValue(LockedProperty, value);
    }
}
