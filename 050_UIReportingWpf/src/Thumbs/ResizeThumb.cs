/*
 * Drag handle on an edge or corner that resizes a drawing item. On drag start it shows a size
 * adorner and records the aspect ratio to keep. It also records the opposite edge or corner, which
 * stays fixed. Each drag step passes the thumb's lastPoint to AdjustExtentsForDragDelta; a Stretch
 * alignment limits the thumb to one axis. The ratio is enforced when the toy locks it or Ctrl is
 * held. Pressing or releasing Shift during the drag runs a drag step at once. After each step the
 * toy view model is told of the size change, and of a position change when the left or top edge
 * moved.
 */
#region Using directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using GARSALIA.Core;

using UI.Localization;
using UI.Reporting.Wpf.Adorners;

#endregion


namespace UI.Reporting.Wpf.Thumbs
{
    public class ResizeThumb : DrawingItemThumb
    {
        Adorner adorner;
        private double originalAspectRatio;
        private bool shiftDown;
        private bool inDrag;
        /// <summary>
        /// The fixed anchor, in canvas coordinates, that the dragged edge is measured against.
        /// </summary>
        private Point oppositePoint = new Point();

        public ResizeThumb()
        {
            ToolTip = PropertyStrings.Resize_your_item__NOTE__An_embedded_graphics_item_is_resized__Anything_else_is_scaled_;
        }

        protected override void OnDragStarted()
        {
            base.OnDragStarted();
            if (canvas != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(canvas);
                if (layer != null)
                {
                    adorner = new SizeAdorner(designerItem);
                    layer.Add(adorner);
                }
                var control = designerItem.Content as FrameworkElement;
                if (DrawingItemWrapper.ToyViewModel.LockAspectRatio)
                {
                    // A locked ratio comes from the toy, for example AspectWidth 4 / AspectHeight
                    // 3 = 1.333; otherwise the content's current shape is kept.
                    originalAspectRatio = DrawingItemWrapper.ToyViewModel.AspectWidth / DrawingItemWrapper.ToyViewModel.AspectHeight;
                }
                else
                {
                    originalAspectRatio = control.ActualWidth / control.ActualHeight;
                }
                oppositePoint = new Point();
                // A thumb on the left anchors the right edge, and any other horizontal alignment
                // anchors the left edge; the vertical case works the same way with top and bottom.
                if (HorizontalAlignment == System.Windows.HorizontalAlignment.Left)
                {
                    oppositePoint.X = Canvas.GetLeft(designerItem) + designerItem.Width;
                }
                else
                {
                    oppositePoint.X = Canvas.GetLeft(designerItem);
                }
                if (VerticalAlignment == System.Windows.VerticalAlignment.Top)
                {
                    oppositePoint.Y = Canvas.GetTop(designerItem) + designerItem.Height;
                }
                else
                {
                    oppositePoint.Y = Canvas.GetTop(designerItem);
                }
            }
            inDrag = true;
            // Focus lets this thumb receive the Shift key events during the drag.
            Focus();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (inDrag)
            {
                if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                {
                    if (!shiftDown)
                    {
                        shiftDown = true;
                        // The mouse position is passed in, but OnDragDelta recomputes from
                        // lastPoint rather than from its argument.
                        OnDragDelta(Mouse.GetPosition(this));
                    }
                }
            }
            OnKeyDown(e);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            if (inDrag)
            {
                if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                {
                    if (shiftDown)
                    {
                        shiftDown = false;
                        OnDragDelta(Mouse.GetPosition(this));
                    }
                }
            }
            OnKeyUp(e);
        }

        protected override void OnDragDelta(Point dragDelta)
        {
            if (designerItem != null)
            {
                // A horizontally stretched thumb sits on the top or bottom edge and is passed as
                // verticalOnly; a vertically stretched one is passed as horizontalOnly.
                if (AdjustExtentsForDragDelta(designerItem, lastPoint, oppositePoint,
                    HorizontalAlignment == System.Windows.HorizontalAlignment.Stretch,
                    VerticalAlignment == System.Windows.VerticalAlignment.Stretch,
                    DrawingItemWrapper.ToyViewModel.LockAspectRatio || (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control,
                    originalAspectRatio))
                {
                    // Position is reported only when Left or Top was moved, but the size change is
                    // reported on every step.
                    DrawingItemWrapper.ToyViewModel.OnPositionChanged();
                }
                DrawingItemWrapper.ToyViewModel.OnSizeChanged();
            }
        }

        /// <summary>
        /// Sets the size from the distance between the current point and the anchor. When the point
        /// lies left of or above the anchor, Left or Top also moves to the point. With the anchor
        /// at X 300, a point at 250 gives Left 250 and Width 50, while a point at 350 keeps Left
        /// and gives Width 50. Returns whether Left or Top was changed.
        /// </summary>
        public static bool AdjustExtentsForDragDelta(ContentControl control, Point currentPoint, Point oppositePoint,
            bool verticalOnly, bool horizontalOnly, bool lockAspectRatio, double originalAspectRatio)
        {
            bool repositionChild = false;
            if (!verticalOnly)
            {
                if (currentPoint.X < oppositePoint.X)
                {
                    Canvas.SetLeft(control, currentPoint.X);
                    repositionChild = true;
                    control.Width = oppositePoint.X - currentPoint.X;
                }
                else
                {
                    control.Width = currentPoint.X - oppositePoint.X;
                }
            }
            if (!horizontalOnly)
            {
                if (currentPoint.Y < oppositePoint.Y)
                {
                    Canvas.SetTop(control, currentPoint.Y);
                    repositionChild = true;
                    control.Height = oppositePoint.Y - currentPoint.Y;
                }
                else
                {
                    control.Height = currentPoint.Y - oppositePoint.Y;
                }
            }
            // The dimension that is out of proportion is recomputed from the other. With ratio 2,
            // 200 x 150 becomes 200 x 100, and 300 x 100 becomes 200 x 100. A single-axis thumb
            // always derives the other dimension from the one it drags.
            if (lockAspectRatio)
            {
                var currentAspectRatio = control.Width / control.Height;
                if ((currentAspectRatio < originalAspectRatio || horizontalOnly) && !verticalOnly)
                {
                    var diff = control.Width / originalAspectRatio - control.Height;
                    // When the top edge is dragged, Top moves by the change so the bottom stays on
                    // the anchor; for example diff -50 moves Top down 50.
                    if (!horizontalOnly && currentPoint.Y < oppositePoint.Y)
                    {
                        Canvas.SetTop(control, Canvas.GetTop(control) - diff);
                        control.Height += diff;
                    }
                    else
                    {
                        control.Height = control.Width / originalAspectRatio;
                    }
                }
                else if ((currentAspectRatio > originalAspectRatio || verticalOnly) && !horizontalOnly)
                {
                    var diff = originalAspectRatio * control.Height - control.Width;
                    // When the left edge is dragged, Left shifts by the change so the right edge
                    // stays on the anchor.
                    if (!verticalOnly && currentPoint.X < oppositePoint.X)
                    {
                        Canvas.SetLeft(control, Canvas.GetLeft(control) - diff);
                        control.Width += diff;
                    }
                    else
                    {
                        control.Width = originalAspectRatio * control.Height;
                    }
                }
            }
            return repositionChild;
        }

        /// <summary>
        /// Removes the adorner and clears the drag and Shift flags, so key presses after the drag
        /// no longer trigger a resize.
        /// </summary>
        protected override void OnDragEnded()
        {
            base.OnDragEnded();
            if (adorner != null)
            {
                AdornerLayer.GetAdornerLayer(canvas)?.Remove(adorner);
                adorner = null;
            }
            inDrag = false;
            shiftDown = false;
        }
    }
}
