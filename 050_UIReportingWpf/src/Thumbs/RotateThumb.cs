/*
 * Drag handle that rotates a drawing item about its render-transform origin. Drag start finds that
 * origin in canvas coordinates, records the start vector and the initial angle, and gives the item
 * a RotateTransform if it has none. Each drag step sets the angle between straight up and the line
 * from the centre to the mouse, rounded to whole degrees. Holding Ctrl snaps the angle to
 * 15-degree steps. The view model is then notified of the position change.
 */
#region Using directives

using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.Localization;

#endregion


namespace UI.Reporting.Wpf.Thumbs
{
    public class RotateThumb : DrawingItemThumb
    {
        private Double initialAngle;
        private Vector startVector;
        private Point centerPoint;
        /// <summary>
        /// Snap step in degrees used when Ctrl is held.
        /// </summary>
        const double SnapAngle = 15;

        public RotateThumb()
        {
            ToolTip = Strings.Rotate_around_the_center_of_the_selected_item;
        }

        protected override void OnDragStarted()
        {
            base.OnDragStarted();
            if (canvas != null)
            {
                // RenderTransformOrigin is relative to the item's size, so an origin of 0.5,0.5 on
                // a 200 x 100 item gives (100,50), which is then translated to the canvas.
                centerPoint = designerItem.TranslatePoint(
                        new Point(designerItem.ActualWidth * designerItem.RenderTransformOrigin.X,
                                  designerItem.ActualHeight * designerItem.RenderTransformOrigin.Y), 
                        canvas);
                if (designerItem.ActualWidth == Double.NaN
                    || designerItem.ActualHeight == Double.NaN)
                {
                    return;
                }

                Point startPoint = Mouse.GetPosition(canvas);
                startVector = Point.Subtract(startPoint, centerPoint);

                rotateTransform = designerItem.RenderTransform as RotateTransform;
                if (rotateTransform == null)
                {
                    // Installs a zero rotation so that OnDragDelta can cast RenderTransform and
                    // set its Angle.
                    designerItem.RenderTransform = new RotateTransform(0);
                    initialAngle = 0;
                }
                else
                {
                    initialAngle = rotateTransform.Angle;
                }
            }
        }

        protected override void OnDragDelta(Point dragDelta)
        {
            if (designerItem != null && canvas != null)
            {
                Point currentPoint = Mouse.GetPosition(canvas);
                Vector deltaVector = Point.Subtract(currentPoint, centerPoint);
                // The angle is signed, from -180 to 180 degrees. A mouse directly right of the
                // centre gives 90, and directly left gives -90, matching RotateTransform's
                // clockwise-positive angles.
                double angle = Vector.AngleBetween(new Vector(0, -1), deltaVector);
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    // Rounds to the nearest step for positive angles: 40 gives mod 10 and becomes
                    // 45, while 35 gives mod 5 and becomes 30.
                    double mod = angle % RotateThumb.SnapAngle;
                    if (mod >= RotateThumb.SnapAngle / 2)
                    {
                        angle += RotateThumb.SnapAngle - mod;
                    }
                    else
                    {
                        angle -= mod;
                    }
                }
                (designerItem.RenderTransform as RotateTransform).Angle = Math.Round(angle, 0);
                // The item is re-measured for its new rotation before the view model is told of
                // the change.
                designerItem.InvalidateMeasure();
                DrawingItemWrapper.ToyViewModel.OnPositionChanged();
            }
        }
    }
}
