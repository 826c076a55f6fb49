/*
 * Shows a resize, rotate or two-point adorner over the item in its DataContext, using the adorner
 * layer above this control. ShowDecorator shows or hides the adorner and creates it on the first
 * show; a change of AdornerType removes and rebuilds it. IsLocked keeps an existing adorner from
 * being made visible, and together with ShowDecorator sets IsContentHitTestVisible.
 * IsDrawingLocked is passed on to the adorner's Locked property, and the adorner is removed from
 * its layer on unload.
 */
using UI.WpfCore.Base;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DependencyObject = System.Windows.DependencyObject;

namespace UI.Reporting.Wpf.Helpers
{
    public class ResizeRotateDecorator : Control
    {
        /// <summary>
        /// Null until CreateAdorner finds an adorner layer, and set back to null by RemoveAdorner.
        /// </summary>
        private Adorner adorner;

        public static readonly DependencyProperty ShowDecoratorProperty =
            DependencyProperty.Register("ShowDecorator", typeof(bool), typeof(ResizeRotateDecorator),
                new FrameworkPropertyMetadata(false,  OnShowDecoratorChanged));

    
        public bool ShowDecorator
        {
            get { return (bool)GetValue(ShowDecoratorProperty); }
            set { SetValue(ShowDecoratorProperty, value); }
        }
        public AdornerType AdornerType
        {
            get { return (AdornerType)GetValue(AdornerTypeProperty); }
            set { SetValue(AdornerTypeProperty, value); }
        }

        private static void OnShowDecoratorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var decorator = (ResizeRotateDecorator)d;
            if ((bool)e.NewValue)
            {
                decorator.ShowAdorner();
            }
            else
            {
                decorator.HideAdorner();
            }
            // Content is hit-testable only when the decorator is neither locked nor showing: both
            // false gives true, and either one true gives false.
            decorator.IsContentHitTestVisible = !decorator.IsLocked && !decorator.ShowDecorator;
        }

   
        /// <summary>
        /// Updates an adorner that already exists; one created later reads IsDrawingLocked in
        /// CreateAdorner.
        /// </summary>
        private static void OnIsDrawingLockedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool bVal)
            {
                if (d is ResizeRotateDecorator rrd)
                {
                    rrd.adorner?.SetValue(GarsaliaXamlTags.LockedProperty, bVal);
                }
            }
        }

        public static readonly DependencyProperty IsLockedProperty =
            DependencyProperty.Register("IsLocked", typeof(bool), typeof(ResizeRotateDecorator), new PropertyMetadata(false, OnIsLockedChanged));
        public static readonly DependencyProperty AdornerTypeProperty =
            DependencyProperty.Register("AdornerType", typeof(AdornerType), typeof(ResizeRotateDecorator), new PropertyMetadata(AdornerType.ResizeAndRotate, OnAdornerTypeChanged));




        public bool IsDrawingLocked
        {
            get { return (bool)GetValue(IsDrawingLockedProperty); }
            set { SetValue(IsDrawingLockedProperty, value); }
        }
        private static void OnIsLockedChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var decorator = (ResizeRotateDecorator)dependencyObject;
            decorator.IsContentHitTestVisible = !decorator.IsLocked && !decorator.ShowDecorator;
        }


        /// <summary>
        /// The old adorner is removed and a new one of the new type is built; nothing is built
        /// while no adorner layer is found.
        /// </summary>
        private static void OnAdornerTypeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var decorator = (ResizeRotateDecorator)dependencyObject;
            decorator.RemoveAdorner();
            decorator.CreateAdorner();
        }

        public static readonly DependencyProperty IsDrawingLockedProperty =
            DependencyProperty.Register("IsDrawingLocked", typeof(bool), typeof(ResizeRotateDecorator), new PropertyMetadata(false, OnIsDrawingLockedChanged));

        public static readonly DependencyProperty IsContentHitTestVisibleProperty =
            DependencyProperty.Register("IsContentHitTestVisible", typeof(bool), typeof(ResizeRotateDecorator), new PropertyMetadata(false));


        public bool IsContentHitTestVisible
        {
            get { return (bool)GetValue(IsContentHitTestVisibleProperty); }
            set { SetValue(IsContentHitTestVisibleProperty, value); }
        }


        public bool IsLocked
        {
            get { return (bool)GetValue(IsLockedProperty); }
            set { SetValue(IsLockedProperty, value); }
        }

        public ResizeRotateDecorator()
        {
            Unloaded += OnUnloaded;
            Loaded += OnLoaded;
            // Overrides the registered default of false so hit testing matches the rule with
            // IsLocked and ShowDecorator both false.
            IsContentHitTestVisible = true;
            // Removes the keyboard focus rectangle from this control.
            FocusVisualStyle = null;
        }

        private void HideAdorner()
        {
            if (adorner != null)
            {
                adorner.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// The first show creates the adorner, and CreateAdorner then sets its visibility. Later
        /// shows make it visible only when unlocked; a locked adorner keeps its current visibility.
        /// </summary>
        private void ShowAdorner()
        {
            if (adorner == null)
            {
                CreateAdorner();
                return;
            }
            if (!IsLocked)
            {
                adorner.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void CreateAdorner()
        {
            // Without an adorner layer, for example before the control is in a tree that has one,
            // nothing is created and adorner stays null, so the next show tries again.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer != null)
            {
                // The adorner targets the DataContext as a ContentControl, such as a
                // DrawingItemWrapper; any other DataContext gives null here.
                var content = DataContext as ContentControl;
                switch (AdornerType)
                {
                    case AdornerType.ResizeAndRotate:
                        adorner = new Adorners.ResizeRotateAdorner(content);
                        break;
                    case AdornerType.ResizeOnly:
                        adorner = new Adorners.ResizeAdorner(content);
                        break;
                    case AdornerType.RotateOnly:
                        adorner = new Adorners.RotateAdorner(content);
                        break;
                    case AdornerType.TwoPoints:
                        adorner = new Adorners.TwoPointAdorner(content);
                        break;
                }

                adorner.SetValue(GarsaliaXamlTags.LockedProperty, IsDrawingLocked);
                layer.Add(adorner);
                // Shown and unlocked makes it visible, hidden and unlocked hides it, and when
                // locked the visibility is not set here.
                if (ShowDecorator && !IsLocked)
                {
                    adorner.Visibility = System.Windows.Visibility.Visible;
                }
                else if (!IsLocked)
                {
                    adorner.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        private void RemoveAdorner()
        {
            if (adorner != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                // Removes the adorner from the layer found for the control at this moment; with no
                // layer the field is still cleared.
                layer?.Remove(adorner);
                adorner = null;
            }
        }

        /// <summary>
        /// Removes the adorner so it does not remain in the layer after the item leaves the tree.
        /// The handler is detached here and attached again when the item loads.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            RemoveAdorner();
            Unloaded -= OnUnloaded;
        }

        /// <summary>
        /// Removing the handler before adding it keeps it from being attached twice. The adorner
        /// itself is not rebuilt here; it comes back on the next show or AdornerType change.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;
            Unloaded += OnUnloaded;
        }
    }
}
