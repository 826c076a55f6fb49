/*
 * Hosts one drawing item's view as a ContentControl and carries the edit-mode, selectable and
 * adorner-type dependency properties that its style and DrawingWrapperHelper use. The constructor
 * applies the DrawingItemStyle resource, gives the item its own transforms, initializes the helper
 * with the view model and hooks Loaded and Unloaded once. SetContent places the content directly,
 * or in a filling Viewbox when Scale is set, and can track the content's size so the wrapper
 * resizes and tells the view model. While InEditMode is true, the mouse overrides mark events
 * handled so they stop bubbling to parents.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using GARSALIA.Core;
using UI.BusinessLogic;
using UI.Interfaces;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using DragDrop = System.Windows.DragDrop;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace UI.Reporting.Wpf.Helpers
{
    public class DrawingItemWrapper : ContentControl, IDrawingItemView
    {
        /// <summary>
        /// Defaults to false; any change runs InEditModeChanged, which calls the OnEditModeChanged
        /// hook.
        /// </summary>
        public static readonly DependencyProperty InEditModeProperty =
          DependencyProperty.Register("InEditMode", typeof(bool), typeof(DrawingItemWrapper),
              new PropertyMetadata(false, InEditModeChanged));
        /// <summary>
        /// Copied from the view model's Selectable value when the wrapper first loads.
        /// </summary>
        public static readonly DependencyProperty SelectableProperty = DependencyProperty.Register("Selectable",
            typeof(bool), typeof(DrawingItemWrapper), new PropertyMetadata(false));

        public static readonly DependencyProperty AdornerTypeProperty =
            DependencyProperty.Register("AdornerType", typeof(AdornerType), typeof(DrawingItemWrapper),
                new PropertyMetadata(AdornerType.ResizeAndRotate));

        /// <summary>
        /// Set once in the constructor and read by OnLoaded and ContentSizeChanged.
        /// </summary>
        private DrawingItemBaseToyViewModel _toyViewModel;

        public DrawingItemWrapper(DrawingItemBaseToyViewModel toyVm, AdornerType adornerType = AdornerType.ResizeAndRotate, bool scale = false)
        {
            // TryFindResource returns null when no DrawingItemStyle resource is in reach, and
            // Style is then left null.
            Style = TryFindResource("DrawingItemStyle") as Style;
            // Each item gets transforms of its own for the helper to bind; style setters would share one frozen
            // instance between all items.
            RenderTransform = new RotateTransform();
            LayoutTransform = new ScaleTransform();
            DrawingWrapperHelper.Initialize(this, toyVm);
            _toyViewModel = toyVm;
            InEditMode = false;
            AdornerType = adornerType;
            // Must be set before SetContent runs, because SetContent reads it to decide whether to
            // wrap the content in a Viewbox.
            Scale = scale;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so the size write-back below runs only on the first
            // load.
            Loaded -= this.OnLoaded;
            var toyViewModel = _toyViewModel;
            // When the model has no finite width (NaN or infinity) and layout has produced a
            // positive width, the measured size becomes both the model's and the wrapper's fixed
            // size; a NaN width with an actual size of 120 by 40 makes both 120 by 40.
            if (toyViewModel != null && ((ClrExtensions.IsNaNOrInfinity(toyViewModel.Width))) && this.ActualWidth > 0)
            {
                toyViewModel.Width = this.ActualWidth;
                toyViewModel.Height = this.ActualHeight;
                this.Width = this.ActualWidth;
                this.Height = this.ActualHeight;
            }
            Selectable = _toyViewModel.Selectable;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Leaving the tree always drops edit mode, which also runs the edit-mode hook.
            Unloaded -= this.OnUnloaded;
            this.InEditMode = false;
        }

        /// <summary>
        /// Subscribed only when SetContent is called with registerForSizeChanged. Sizes equal to
        /// the current Width and Height within tolerance return early, so the view model is told
        /// only when the size really changes.
        /// </summary>
        private void ContentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Width.IsEqualWithinTolerance(this.Width)
                && e.NewSize.Height.IsEqualWithinTolerance(Height))
            {
                return;
            }
            Width = e.NewSize.Width;
            Height = e.NewSize.Height;
            _toyViewModel.OnSizeChanged();
        }
        public DrawingItemBaseToyViewModel ToyViewModel => _toyViewModel;

        /// <summary>
        /// Runs for changes from any source, including bindings and styles, and ends by calling the
        /// virtual OnEditModeChanged hook.
        /// </summary>
        private static void InEditModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dvp = d as DrawingItemWrapper;
            if (dvp != null)
            {
                if (e.NewValue is bool b)
                {
                    dvp.InEditMode = b;
                    dvp.OnEditModeChanged();
                }
            }
        }


        public bool InEditMode
        {
            get { return (bool)GetValue(InEditModeProperty); }
            set
            {
                SetValue(InEditModeProperty, value);
            }
        }

        /// <summary>
        /// Empty here; derived wrappers can override it to react to edit mode.
        /// </summary>
        public virtual void OnEditModeChanged()
        {
        }


        public bool Selectable
        {
            get { return (bool)GetValue(SelectableProperty); }
            set { SetValue(SelectableProperty, value); }
        }

        public AdornerType AdornerType
        {
            get { return (AdornerType)GetValue(AdornerTypeProperty); }
            set { SetValue(AdornerTypeProperty, value); }
        }

        public bool Scale { get; set; }

        /// <summary>
        /// In edit mode the event is marked handled so ancestors do not receive it; outside edit
        /// mode Handled is set to false.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            e.Handled = InEditMode;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            e.Handled = InEditMode;
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            e.Handled = InEditMode;
        }
        /// <summary>
        /// For the general mouse-down event only the middle button is swallowed in edit mode; the
        /// left button is covered by OnMouseLeftButtonDown.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.ChangedButton == MouseButton.Middle)
                e.Handled = InEditMode;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            e.Handled = InEditMode;
        }

        /// <summary>
        /// Content that is not a FrameworkElement is ignored and the current Content stays as it
        /// is.
        /// </summary>
        public void SetContent(object content, bool registerForSizeChanged = false)
        {
            var fe = content as FrameworkElement;
            if (fe == null)
            {
                return;
            }

            if (registerForSizeChanged)
            {
                fe.SizeChanged += ContentSizeChanged;
            }
            // With Scale set, the content is stretched inside a Viewbox with Stretch.Fill, so it
            // fills the wrapper's size in both directions and may lose its aspect ratio.
            if (Scale && fe != null)
            {
                fe.HorizontalAlignment = HorizontalAlignment.Stretch;
                fe.VerticalAlignment = VerticalAlignment.Stretch;
                var viewbox = new Viewbox
                {
                    Child = fe,
                    Stretch = Stretch.Fill
                };
                Content = viewbox;
            }
            else
            {
                Content = fe;
            }
        }
    }
}
