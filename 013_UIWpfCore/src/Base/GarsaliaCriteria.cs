/*
 * Declares two attached Visibility properties, ItemColumnVisibility and
 * CharacteristicIdColumnVisibility, that any DependencyObject can carry. Both default to
 * Collapsed, so anything bound to them stays hidden until a value of Visible is set.
 */
using System.Windows;

namespace UI.WpfCore.Base;

public class GarsaliaCriteria : DependencyObject
{
    public static readonly DependencyProperty ItemColumnVisibilityProperty = DependencyProperty.RegisterAttached(
        "ItemColumnVisibility",
        typeof(Visibility), typeof(GarsaliaCriteria), new PropertyMetadata(Visibility.Collapsed));

    /// <summary>
    /// The cast holds because the property is registered with type Visibility; an element that
    /// never had it set returns Collapsed.
    /// </summary>
    public static Visibility GetItemColumnVisibility(DependencyObject d)
    {
        return (Visibility)d.GetValue(ItemColumnVisibilityProperty);
    }

    public static void SetItemColumnVisibility(DependencyObject d, Visibility value)
    {
        d.SetValue(ItemColumnVisibilityProperty, value);
    }

    public static readonly DependencyProperty CharacteristicIdColumnVisibilityProperty = DependencyProperty.RegisterAttached(
        "CharacteristicIdColumnVisibility",
        typeof(Visibility), typeof(GarsaliaCriteria), new PropertyMetadata(Visibility.Collapsed));

    public static Visibility GetCharacteristicIdColumnVisibility(DependencyObject d)
    {
        return (Visibility)d.GetValue(CharacteristicIdColumnVisibilityProperty);
    }

    public static void SetCharacteristicIdColumnVisibility(DependencyObject d, Visibility value)
    {
        d.SetValue(CharacteristicIdColumnVisibilityProperty, value);
    }
}
