/*
 * Drag handle for one end of a line item; FirstPoint selects which end. On each drag step the
 * other end stays fixed and the dragged end moves to the mouse position in the line's own
 * coordinates. Holding Ctrl snaps the line's direction to 15-degree steps while keeping its
 * length. The line's Width and Height are then set to its bounding box. The wrapper is shifted on
 * the Canvas so the smaller coordinates become zero, keeping both ends relative to the top-left
 * corner of the box.
 */
#region Using directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using UI.Reporting.Wpf.Helpers;

#endregion


namespace UI.Reporting.Wpf.Thumbs
{
    public class MovePointThumb : DrawingItemThumb
    {
        /// <summary>
        /// False by default, which makes the thumb move the second end (X2, Y2).
        /// </summary>
        public static readonly DependencyProperty FirstPointProperty = DependencyProperty.Register("FirstPoint", typeof(bool),
                                                                                                   typeof(MovePointThumb),
                                                                                                   new PropertyMetadata(false));
        public bool FirstPoint
        {
            set { SetValue(FirstPointProperty, value); }
            get { return (bool)GetValue(FirstPointProperty); }
        }

        public MovePointThumb()
        {
        }

        /// <summary>
        /// The drag delta is ignored; the new end position comes straight from the mouse. Items
        /// that are not LineItemWrapper are not moved.
        /// </summary>
        protected override void OnDragDelta(Point dragDelta)
        {
            var item = designerItem as LineItemWrapper;
            if (item != null)
            {
                var fixedPoint = FirstPoint ? new Point(item.X2, item.Y2) : new Point(item.X1, item.Y1);
                AdjustLineForDragDelta(item, fixedPoint, FirstPoint);
            }
        }
        public static void AdjustLineForDragDelta(LineItemWrapper lineWrapper, Point fixedPoint, bool firstPoint)
        {
            // Read relative to the line wrapper, the same space as X1..Y2.
            var lastPoint = Mouse.GetPosition(lineWrapper);

            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                fixedPoint.Y *= -1;
                lastPoint.Y *= -1;

                var distance = Math.Sqrt(Math.Pow((lastPoint.X - fixedPoint.X), 2) + Math.Pow((lastPoint.Y - fixedPoint.Y), 2));
                var angle = Math.Atan2((lastPoint.Y - fixedPoint.Y), (lastPoint.X - fixedPoint.X));

                // The step is 15 degrees, and angles round to the nearest step: 40° gives mod 10
                // and becomes 45°, while 35° gives mod 5 and becomes 30°. Abs and Sign make
                // negative angles mirror this, so -40° becomes -45°.
                var angleStep = Math.PI / 12;
                var mod = Math.Abs(angle % angleStep);
                if (mod >= angleStep / 2)
                {
                    angle += (angleStep - mod) * Math.Sign(angle);
                }
                else
                {
                    angle -= mod * Math.Sign(angle);
                }

                // Rebuilt from the snapped angle at the original distance, so only the direction
                // changes.
                lastPoint.X = fixedPoint.X + (distance * Math.Cos(angle));
                lastPoint.Y = fixedPoint.Y + (distance * Math.Sin(angle));
                lastPoint.Y *= -1;
            }

            if (firstPoint == true)
            {
                lineWrapper.X1 = lastPoint.X;
                lineWrapper.Y1 = lastPoint.Y;
            }
            else
            {
                lineWrapper.X2 = lastPoint.X;
                lineWrapper.Y2 = lastPoint.Y;
            }

            lineWrapper.Width = Math.Abs(lineWrapper.X2 - lineWrapper.X1);
            lineWrapper.Height = Math.Abs(lineWrapper.Y2 - lineWrapper.Y1);

            var minX = Math.Min(lineWrapper.X1, lineWrapper.X2);
            var minY = Math.Min(lineWrapper.Y1, lineWrapper.Y2);

            // For example, ends at (10,20) and (-5,40) move the wrapper by (-5,20) on the Canvas.
            // They become (15,0) and (0,20), in a 15 x 20 box.
            Canvas.SetLeft(lineWrapper, Canvas.GetLeft(lineWrapper) + minX);
            Canvas.SetTop(lineWrapper, Canvas.GetTop(lineWrapper) + minY);

            lineWrapper.X1 -= minX;
            lineWrapper.Y1 -= minY;
            lineWrapper.X2 -= minX;
            lineWrapper.Y2 -= minY;
        }
    }
}
