/*
 * Draws an 18-pixel AvalonEdit margin with a red dot on each visible line whose breakpoint marker
 * is selectable and highlighted, and toggles markers on click. Markers live in a shared
 * TextMarkerService. A click finds the first marker on the line and either replaces a breakpoint
 * marker with a plain one created by the service, or turns a plain marker into a breakpoint marker
 * by copying its properties. The breakpoint's OnClick command runs in both cases, and the margin
 * repaints whenever the text view's visual lines change.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Utils;
using UI.Scripting.Wpf;
using UI.Scripting.Wpf.Models;
using UI.Scripting.Wpf.Services;

namespace ICSharpCode.AvalonEdit.AddIn
{
    public class BreakPointMargin : AbstractMargin, IDisposable
    {
        private TextMarkerService<TextMarker> _service;

        public BreakPointMargin(TextMarkerService<TextMarker> service)
        {
            _service = service;
        }

        /// <summary>
        /// Moves the VisualLinesChanged subscription from the old view to the new one, so changes
        /// in the current view repaint the margin and the old view stops calling it.
        /// </summary>
        protected override void OnTextViewChanged(TextView oldTextView, TextView newTextView)
        {
            if (oldTextView != null)
            {
                oldTextView.VisualLinesChanged -= OnRedrawRequested;
            }

            base.OnTextViewChanged(oldTextView, newTextView);

            if (newTextView != null)
            {
                newTextView.VisualLinesChanged += OnRedrawRequested;
            }
            
            InvalidateVisual();
        }
        private void OnRedrawRequested(object sender, EventArgs e)
        {
            if (TextView != null && TextView.VisualLinesValid)
            {
                // If we get the event while visual lines are invalid, we'll swallow it as any line visibility
                // changes will be reflected in the next re-measure.
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Clearing TextView goes through OnTextViewChanged, which detaches the redraw handler.
        /// </summary>
        public virtual void Dispose()
        {
            TextView = null;
        }

        /// <summary>
        /// Every point inside the bounds counts as a hit, so clicks register on lines where nothing
        /// is drawn.
        /// </summary>
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            return new PointHitTestResult(this, hitTestParameters.HitPoint);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Fixed width of 18 with zero height, so the editor's layout decides the height.
            return new Size(18, 0);
        }
        protected override void OnRender(DrawingContext drawingContext)
        {
            TextView textView = this.TextView;
            if (textView != null && textView.VisualLinesValid)
            {
                Size pixelSize = PixelSnapHelpers.GetPixelSize(this);

                // Each visible line is checked against the first breakpoint marker with its
                // document line number.
                foreach (VisualLine line in textView.VisualLines)
                {
                    var marker = _service.GetMarkers.OfType<BreakpointMarker>()
                        .FirstOrDefault(m => m.LineNumber == line.FirstDocumentLine.LineNumber);
                    if (marker != null && marker.IsSelectable && marker.IsHighlighted)
                    {
                        marker.Tag = "BP";
                        // The 16-pixel square starts 8 pixels above the middle of the line's first
                        // text line, with its top snapped to a device pixel, so the 6-pixel-radius
                        // dot is centred on that middle.
                        double pos =
                            line.GetTextLineVisualYPosition(line.TextLines[0], VisualYPosition.TextMiddle) -
                            textView.VerticalOffset;
                        Rect circleRect = new Rect(0, PixelSnapHelpers.Round(pos - 8, pixelSize.Height), 16, 16);
                        drawingContext.DrawEllipse(
                            new RadialGradientBrush(Colors.OrangeRed, Colors.DarkRed),
                            null, circleRect.Center(), 6, 6
                        );
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Marking the left press handled stops it from routing further up to parent elements.
            if (e.ChangedButton == MouseButton.Left)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns the first marker of any TextMarker kind on the document line, breakpoint markers
        /// included, or null.
        /// </summary>
        private TextMarker GetTextmarkerFromLine(int line)
        {
            return _service.GetMarkers.OfType<TextMarker>()
                .FirstOrDefault(m => m.LineNumber == line);
        }
        /// <summary>
        /// Creates T through its public parameterless constructor and copies each writable public
        /// property whose name also exists on the source's runtime type; values are assigned
        /// directly, so reference-typed properties end up shared.
        /// </summary>
        public T Cast<T>(TextMarker sourceMarker)
        {
            Type target = typeof(T);
            var x = (T)Activator.CreateInstance(target, false);
            var d = from source in target.GetMembers().ToList()
                where source.MemberType == MemberTypes.Property
                select source;
            var memberInfos = d.ToList().Where(memberInfo => d.Select(c => c.Name).ToList().Contains(memberInfo.Name));
            foreach (var memberInfo in memberInfos.ToList())
            {
                var propertyInfo = typeof(T).GetProperty(memberInfo.Name);
                if (propertyInfo == null || !propertyInfo.CanWrite)
                    continue;
                var changeFromValue = sourceMarker.GetType().GetProperty(memberInfo.Name);
                if (changeFromValue != null)
                {
                    var value = changeFromValue.GetValue(sourceMarker, null);
                    propertyInfo.SetValue(x, value, null);
                }
            }
            return x;
        }

        private int GetLineFromMousePosition(MouseEventArgs e)
        {
            TextView textView = this.TextView;
            if (textView == null)
                return 0;
            // Adding the scroll offset turns the mouse Y within the view into a document-relative
            // visual top; 0 stands for no view or no line, since document lines start at 1.
            var x = e.GetPosition(textView).Y + (textView.ScrollOffset.Y);
            var position = textView.GetVisualLineFromVisualTop(x);
            if (position == null)
                return 0;
            return position.FirstDocumentLine.LineNumber;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            int line = GetLineFromMousePosition(e);
            if (!e.Handled && line != 0)
            {
                TextMarker m = GetTextmarkerFromLine(line);
                if (m != null)
                {
                    if (m is BreakpointMarker)
                    {
                        // Turning a breakpoint off: after OnClick runs, the marker is replaced by
                        // a plain service marker with the same offset, length, selectability, line
                        // and text.
                        var breakpointMarker = (BreakpointMarker)m;
                        breakpointMarker.OnClick.Execute(e);
                        var so = m.StartOffset;
                        var le = m.Length;
                        var x = m.IsSelectable;
                        var ln = m.LineNumber;
                        var txt = m.Text;
                        m.Delete();
                        var breakPoint = _service.Create(so, le, null);
                        breakPoint.IsSelectable = x;
                        breakPoint.LineNumber = ln;
                        breakPoint.Text = txt;
                        TextView.Redraw(m.StartOffset, m.Length, DispatcherPriority.Normal);

                    }
                    else
                    {
                        
                        // Turning a breakpoint on: the copy is added to the service and takes the
                        // old marker's place through UpdateChild before the old marker is deleted
                        // and OnClick runs.
                        BreakpointMarker breakPoint = Cast<BreakpointMarker>(m);
                        _service.GetMarkers.Add(breakPoint);
                        _service.UpdateChild(m, breakPoint);
                        m.Delete();
                        breakPoint.OnClick.Execute(e);
                        TextView.Redraw(breakPoint.StartOffset, breakPoint.Length, DispatcherPriority.Normal);

                    }

                    InvalidateVisual();
                    base.OnMouseUp(e);
                }
            }
        }
    }
}
