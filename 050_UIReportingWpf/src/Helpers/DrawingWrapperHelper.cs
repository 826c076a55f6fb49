/*
 * Wires a framework element to a drawing item view model with one-way bindings, so the element's
 * size, canvas position, stacking order, selection, visibility, edit and selectable flags,
 * rotation and scale all follow the view model. Initialize is the only entry point, and the
 * element only reads these values, never writing them back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.WpfCore.Converters;

namespace UI.Reporting.Wpf.Helpers;

internal static class DrawingWrapperHelper
{
    public static void Initialize(FrameworkElement element, DrawingItemBaseToyViewModel toyVm)
    {
        // Sets the view model as the data context for templates inside the element, while the
        // bindings below name the view model directly as their source.
        element.DataContext = toyVm;
        element.SetBinding(FrameworkElement.WidthProperty, new Binding
        {
            Source = toyVm,
            Path = new PropertyPath(nameof(toyVm.Width)),
            Mode = BindingMode.OneWay
        });

        element.SetBinding(FrameworkElement.HeightProperty, new Binding
        {
            Source = toyVm,
            Path = new PropertyPath(nameof(toyVm.Height)),
            Mode = BindingMode.OneWay
        });

        element.SetBinding(Canvas.TopProperty, new Binding
        {
            Source = toyVm,
            Path = new PropertyPath(nameof(toyVm.Top)),
            Mode = BindingMode.OneWay
        });

        element.SetBinding(Canvas.LeftProperty, new Binding
        {
            Source = toyVm,
            Path = new PropertyPath(nameof(toyVm.Left)),
            Mode = BindingMode.OneWay
        });

        element.SetBinding(Panel.ZIndexProperty, new Binding
        {
            Source = toyVm,
            Path = new PropertyPath(nameof(toyVm.ZIndex)),
            Mode = BindingMode.OneWay
        });

        element.SetBinding(Selector.IsSelectedProperty, new Binding
        {
            Source = toyVm,
            Path = new PropertyPath(nameof(toyVm.IsSelected)),
            Mode = BindingMode.OneWay
        });

        // The view model's visibility state passes through a converter to become a WPF Visibility
        // value.
        element.SetBinding(UIElement.VisibilityProperty, new Binding
        {
            Source = toyVm,
            Path = new PropertyPath(nameof(toyVm.VisibilityState)),
            Mode = BindingMode.OneWay,
            Converter = new VisibilityStateConverter()
        });

        // Selectable and InEditMode are dependency properties owned by DrawingItemWrapper.
        element.SetBinding(DrawingItemWrapper.SelectableProperty, new Binding
        {
            Source = toyVm,
            Path = new PropertyPath(nameof(toyVm.Selectable)),
            Mode = BindingMode.OneWay
        });

        element.SetBinding(DrawingItemWrapper.InEditModeProperty, new Binding
        {
            Source = toyVm,
            Path = new PropertyPath(nameof(toyVm.InEditMode)),
            Mode = BindingMode.OneWay
        });

        // Rotation and scale are bound on transform objects the element already holds,
        // RenderTransform for the angle and LayoutTransform for scale, so those transforms must be
        // in place before this call.
        var rt = element.RenderTransform as RotateTransform;
        BindingOperations.SetBinding(rt, RotateTransform.AngleProperty, new Binding
        {
            Source = toyVm,
            Path = new PropertyPath(nameof(toyVm.Angle)),
            Mode = BindingMode.OneWay
        });

        // Scaling through LayoutTransform changes the space the element takes in layout, unlike
        // the render-time rotation above.
        var vm = element.LayoutTransform as ScaleTransform;
        BindingOperations.SetBinding(vm, ScaleTransform.ScaleXProperty, new Binding
        {
            Source = toyVm,
            Path = new PropertyPath(nameof(toyVm.ScaleX)),
            Mode = BindingMode.OneWay
        });
        BindingOperations.SetBinding(vm, ScaleTransform.ScaleYProperty, new Binding
        {
            Source = toyVm,
            Path = new PropertyPath(nameof(toyVm.ScaleY)),
            Mode = BindingMode.OneWay
        });
    }
}
