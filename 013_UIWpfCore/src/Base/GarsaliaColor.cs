/*
 * Declares an attached Color property, EditableColor, that any DependencyObject can carry; it
 * reads as black until set, through the usual static getter and setter pair.
 */
using System.Windows;
using System.Windows.Media;

namespace UI.WpfCore.Base;

public class GarsaliaColor : DependencyObject
{
    public static readonly DependencyProperty EditableColorProperty =
        DependencyProperty.RegisterAttached("EditableColor", typeof(Color), typeof(GarsaliaColor), new PropertyMetadata(Colors.Black));

    public static Color GetEditableColor(DependencyObject d) =>
        (Color)d.GetValue(EditableColorProperty);

    public static void SetEditableColor(DependencyObject d, Color value) =>
        d.SetValue(EditableColorProperty, value);
}
