/*
 * Keeps text markers for an AvalonEdit document and renders them, with AddMarkers building one
 * marker per non-blank line. Markers are held twice: in a TextSegmentCollection used for offset
 * and overlap queries, and in an observable collection exposed through GetMarkers. Create adds to
 * both, and ResetMarkers empties both before a rebuild. ColorizeLine recolors text and typefaces
 * from the marker whose LineNumber matches the line, while Draw paints squiggly underlines for
 * flagged markers in the visible range. Redraw requests and editor option changes are passed to
 * BeginInvoke of the IDispatcher resolved from the IoC container, and redraws reach only text
 * views registered through ITextViewConnect.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using GARSALIA.Core.Annotations;
using UI.Scripting.Annotations;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using UI.Scripting.Interfaces.Services;
using UI.Scripting.Wpf.Models;

using UI.Settings;
using UI.Injection;
using DocumentChangeEventArgs = ICSharpCode.AvalonEdit.Document.DocumentChangeEventArgs;
using IDispatcher = UI.Injection.IDispatcher;

#endregion

namespace UI.Scripting.Wpf.Services
{
    public abstract class TextMarkerService<TMarker> :
        DocumentColorizingTransformer, ITextMarkerService, INotifyPropertyChanged, ITextViewConnect
        where TMarker : class, ITextMarker, new()
    {
        /// <summary>
        /// Backing field for Document; it is null until a document is assigned, and Create refuses
        /// to run while it is.
        /// </summary>
        protected TextDocument _document;


        // Markers in a SafeObservableCollection that is bound to the TextEditor monitor
        protected SafeObservableCollection<ITextMarker> _observableMarkers;
        /// <summary>
        /// Holds the last TextEditor accepted by the Editor setter.
        /// </summary>
        public object _editor;

        protected TextMarkerService()
        {
            // Each instance keeps its own list of markers.
            Markers = new SafeObservableCollection<ITextMarker>();
        }

        /// <summary>
        /// Views that receive Redraw calls, added and removed through ITextViewConnect.
        /// </summary>
        private readonly List<TextView> _textViews = new List<TextView>();

        /// <summary>
        /// Segment index for markers that are TextSegment instances; on reset and on a new document
        /// it is replaced rather than cleared.
        /// </summary>
        protected TextSegmentCollection<TextSegment> _markers = new TextSegmentCollection<TextSegment>();

        public SafeObservableCollection<ITextMarker> GetMarkers
        {
            get
            {
                return Markers;
            }
        }

        private SafeObservableCollection<ITextMarker> Markers
        {
            get
            {
                return _observableMarkers;
            }
            set
            {
                if (Equals(value, _observableMarkers))
                    return;
                _observableMarkers = value;
            }
        }

        public void ResetMarkers()
        {
            // Markers and _observableMarkers are one object, so both Clear calls empty the same
            // list, while the segment index is swapped for a fresh one.
            Markers.Clear();
            _markers = new TextSegmentCollection<TextSegment>();
            _observableMarkers.Clear();
        }

        public object Editor
        {
            get { return _editor; }
            set
            {
                // Values that are not a TextEditor are ignored and leave the stored editor
                // unchanged.
                if (_editor != value)
                {
                    var ed = value as TextEditor;
                    if (ed != null)
                    {
                        _editor = value;
                        // The option changes are handed to BeginInvoke rather than applied inline
                        // in the setter.
                        IoC.Current.Container.GetInstance<IDispatcher>()
                           .BeginInvoke(
                               () =>
                               {
                                   ed.Options.HighlightCurrentLine = true;
                                   ed.Options.HideCursorWhileTyping = true;
                                   ed.Options.EnableTextDragDrop = true;
                                   ed.Options.ConvertTabsToSpaces = true;
                                   ed.Options.ShowColumnRuler = true;
                                   ed.Options.ShowSpaces = true;
                                   ed.Options.ShowTabs = true;
                                   ed.Options.CutCopyWholeLine = true;
                               });
                    }
                }
            }
        }

        /// <summary>
        ///     Gets/sets the document.
        /// </summary>
        public virtual TextDocument Document
        {
            [DebuggerStepThrough]
            get { return _document; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value", "Document must not be null");
                // Reassigning the same document keeps the existing markers; a different document
                // drops them all.
                if (_document != value)
                {
                    _document = value;
                    _markers = new TextSegmentCollection<TextSegment>();
                    _observableMarkers.Clear();
                }
            }
        }

        public void AddMarkers(ILanguageShaper shaper)
        {

            // With no document or no lines, nothing is reset and the existing markers stay.
            if (Document == null)
                return;

            if (Document.LineCount == 0)
                return;

            var arText = Document.Text.Split(new[] { "\n" }, StringSplitOptions.None);

            // Client may be only re-writing some of the markers, the client has flags that are set that
            // are specific, and he may be re-writing text, therefore we are going to preserve this
            // information.
            // We back it up, clear the markers, re-creat them, restore the old stuff, leaving anything left over untouched.
            var savedMarkers = Markers.OfType<TextMarker>().ToList();
            // The snapshot must be taken before this reset, because ResetMarkers empties the
            // collection it was read from.
            ResetMarkers();

            // Now add new markers
            for (var i = 1; i <= arText.Length; ++i)
            {
                // i is 1-based; AddNewMarker subtracts one to index Document.Lines and stores i
                // itself as the marker's LineNumber.
                AddNewMarker(shaper, i, savedMarkers);
            }
        }

        /// <summary>
        /// Does nothing here; EditorTextHandlerService overrides it to swap its child markers.
        /// </summary>
        public virtual void UpdateChild(ITextMarker oldChild, ITextMarker newChild)
        {
        }

        private void AddNewMarker(ILanguageShaper shaper, int lineIndex, List<TextMarker> oldMarkers)
        {
            var line = Document.GetText(Document.Lines[lineIndex - 1]);
            // Whitespace-only lines get no marker, which leaves gaps in the LineNumber sequence.
            if (line.Trim().Length == 0 || line.Equals("\\r"))
                return;

            var start = Document.Lines[lineIndex - 1].Offset;
            var length = Document.Lines[lineIndex - 1].Length;

            // Saved state is matched by line text rather than position, so a line that moved keeps
            // its state, and identical lines all match the first saved marker with that text.
            var saved = oldMarkers.FirstOrDefault(m => m.Text != null && m.Text.Equals(line));
            if (saved != null)
            {
                // A saved breakpoint is recreated as a BreakpointMarker through the alternate-type
                // path of Create, which tags it "BP", and then its OnClick command is run with a
                // null parameter.
                if ((string) saved.Tag == "BP")
                {
                    var m = Create(start, length, typeof(BreakpointMarker)) as BreakpointMarker;
                    m.IsHighlighted = false;
                    // IsSelectable comes from the shaper's judgement of whether the line is
                    // executable.
                    m.IsSelectable = shaper.IsLineExecutable(line);
                    m.LineNumber = lineIndex;
                    m.Text = line;
                    (m)?.OnClick.Execute(null);
                }
                else
                {
                    // Without a breakpoint tag, the saved marker contributes nothing; this builds
                    // the same plain marker as the branch for unmatched lines.
                    var newMarker = Create(start, length, null) as TMarker;
                    newMarker.IsSelectable = shaper.IsLineExecutable(line);
                    newMarker.IsHighlighted = false;
                    // Tie ip the marker to the current text.
                    newMarker.LineNumber = lineIndex;
                    newMarker.Text = line;
                }
            }
            else
            {
                var newMarker = Create(start, length) as TMarker;
                // If we know that we can set this line as a breakpoint, say so now.
                newMarker.IsSelectable = shaper.IsLineExecutable(line);
                newMarker.IsHighlighted = false;
                // Tie ip the marker to the current text.
                newMarker.LineNumber = lineIndex;
                newMarker.Text = line;
            }
        }

        /// <summary>
        ///     Creates a marker for the specified segment. The segment must be part of the document managed by this text marker
        ///     service.
        /// </summary>
        public ITextMarker Create(int startOffset, int length, Type altTypeMarker = null)
        {
            if (_document == null)
                throw new InvalidOperationException("Cannot create a marker when not attached to a document");

            // The default type gets Service through its initializer; an alternate type is built
            // with its parameterless constructor and then given Service and the "BP" tag below.
            var marker = altTypeMarker == null ? new TMarker { Service = this } : (ITextMarker)Activator.CreateInstance(altTypeMarker);
            if (altTypeMarker != null)
            {
                marker.Service = this;
                marker.Tag = "BP";
                marker.StartOffset = startOffset;
                marker.Length = length;
            }
            marker.StartOffset = startOffset;
            marker.Length = length;
            var segment = marker as TextSegment;
            // Only markers that are TextSegment instances enter the segment index, so other
            // markers are never found by GetMarkersAtOffset, TextMarkers, ColorizeLine or Draw.
            if (segment != null)
            {
                _markers.Add(segment);
            }
            // Every created marker is added to the observable list, whatever its type.
            Markers.Add(marker);
            return marker;
        }

        /// <summary>
        ///     Gets all markers at the specified offset.
        /// </summary>
        public IEnumerable<ITextMarker> GetMarkersAtOffset(int offset)
        {
            if (_markers == null)
                return Enumerable.Empty<TMarker>();
            // Returns the indexed segments whose range contains the offset, cast to TMarker.
            return _markers.FindSegmentsContaining(offset).Cast<TMarker>();
        }

        /// <summary>
        ///     Gets all markers.
        /// </summary>
        public IEnumerable<ITextMarker> TextMarkers
        {
            get { return _markers.Cast<TMarker>(); }
        }

        /// <summary>
        ///     Removes all text markers.
        /// </summary>
        public void Clear()
        {
            // The predicate accepts everything, so every indexed marker is passed to Remove.
            RemoveAll(a => true);
        }

        /// <summary>
        ///     Removes all text markers that match the condition.
        /// </summary>
        public void RemoveAll(Predicate<ITextMarker> predicate)
        {
            if (predicate == null)
                throw new ArgumentNullException("predicate");
            if (_markers != null)
            {
                // Iterates a copy of the segment index, taken with ToList before any removal
                // happens.
                foreach (var marker in _markers.Cast<TMarker>().ToList())
                {
                    var m = marker;
                    if (predicate.Invoke(m))
                        Remove(m);
                }
            }
        }

        /// <summary>
        ///     Removes a text marker.
        /// </summary>
        public void Remove(ITextMarker marker)
        {
            if (marker == null)
                throw new ArgumentNullException("marker");
            // A redraw of the marker's range is requested first, then the marker is told it is
            // deleted and leaves the observable list.
            Redraw(marker);
            marker.OnDeleted();
            _observableMarkers.Remove(marker);
        }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event EventHandler RedrawRequested = (a, c) => { };

        public void Redraw(ISegment segment)
        {
            IoC.Current.Container.GetInstance<IDispatcher>()
               .BeginInvoke(
                   () =>
                   {
                       foreach (var textView in _textViews)
                           textView.Redraw(segment, DispatcherPriority.Normal);
                       RedrawRequested(this, EventArgs.Empty);
                   });
        }

        protected override void ColorizeLine(DocumentLine line)
        {
            if (_markers == null) return;
            int lineStart = line.Offset;
            // Exclusive end of the line's text, excluding its delimiter.
            int lineEnd = lineStart + line.Length;
            foreach (TextSegment m in _markers.FindOverlappingSegments(lineStart, line.Length))
            {
                // Styling comes from the observable marker whose LineNumber equals the 1-based
                // DocumentLine.LineNumber, not from the overlapping segment itself; a line with no
                // such marker is skipped.
                var tm = Markers.FirstOrDefault(
                    (m2) => m2.LineNumber == line.LineNumber
                    );
                if (tm == null)
                    continue;

                Brush foregroundBrush = null, backgroundBrush = null;
                if (tm.ForegroundColor != null)
                {
                    foregroundBrush = new SolidColorBrush((Color)tm.ForegroundColor);
                    // A frozen brush is immutable and can be shared by every element the lambda
                    // below touches.
                    foregroundBrush.Freeze();
                }
                if (tm.BackgroundColor != null)
                {
                    backgroundBrush = new SolidColorBrush((Color)tm.BackgroundColor);
                    backgroundBrush.Freeze();
                }

                // Clamps the segment to the current line; for a line at offset 10 with length 5
                // and a segment from 8 to 20, only 10 to 15 is changed.
                ChangeLinePart(
                    Math.Max(m.StartOffset, lineStart),
                    Math.Min(m.EndOffset, lineEnd),
                    element =>
                    {
                        if (tm.ForegroundColor != null)
                        {
                            element.TextRunProperties.SetForegroundBrush(foregroundBrush);
                        }
                        if (tm.BackgroundColor != null)
                        {
                            element.TextRunProperties.SetBackgroundBrush(backgroundBrush);
                        }
                        var tf = element.TextRunProperties.Typeface;
                        // A null FontStyle or FontWeight on the marker keeps the element's
                        // existing style or weight.
                        element.TextRunProperties.SetTypeface(new Typeface(
                            tf.FontFamily,
                            (FontStyle?)tm.FontStyle ?? tf.Style,
                            (FontWeight?)tm.FontWeight ?? tf.Weight,
                            tf.Stretch
                            ));
                    });
            }
        }

        #region IBackgroundRenderer

        /// <summary>
        ///     Gets the layer on which this background renderer should draw.
        /// </summary>
        /// <inheritdoc cref="IBackgroundRenderer.Layer" />
        public KnownLayer Layer
        {
            // Draws on the Selection layer.
            get { return KnownLayer.Selection; }
        }

        /// <inheritdoc cref="IBackgroundRenderer.Draw" />
        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            if (textView == null)
                throw new ArgumentNullException("textView");
            if (drawingContext == null)
                throw new ArgumentNullException("drawingContext");
            // Stale visual lines would give wrong geometry, so nothing is drawn until the view has
            // valid ones.
            if (_markers == null || !textView.VisualLinesValid)
                return;
            var visualLines = textView.VisualLines;
            if (visualLines.Count == 0)
                return;
            // The visible range runs from the start of the first visual line to the end of the
            // last one, so only markers overlapping what is on screen are drawn.
            int viewStart = visualLines.First().FirstDocumentLine.Offset;
            int viewEnd = visualLines.Last().LastDocumentLine.EndOffset;
            foreach (ITextMarker marker in _markers.FindOverlappingSegments(viewStart, viewEnd - viewStart).Cast<ITextMarker>())
            {
                // Only markers carrying the SquigglyUnderline flag are drawn here.
                if ((marker.MarkerTypes & TextMarkerTypes.SquigglyUnderline) != 0)
                {
                    // A marker spanning several visual lines yields one rectangle per line, and
                    // each rectangle gets its own zigzag.
                    foreach (Rect r in BackgroundGeometryBuilder.GetRectsForSegment(textView, marker))
                    {
                        var startPoint = r.BottomLeft;
                        var endPoint = r.BottomRight;

                        // The underline takes its color from the marker's BackgroundColor.
                        Brush usedBrush = new SolidColorBrush((Color)marker.BackgroundColor);

                        usedBrush.Freeze();
                        const double offset = 2.5;

                        // Number of zigzag points, at least four: a rect 20 units wide gives 20 /
                        // 2.5 + 1 = 9 points, and one 5 units wide gives 3, raised to 4.
                        var count = Math.Max((int)((endPoint.X - startPoint.X) / offset) + 1, 4);

                        var m = new StreamGeometry();

                        using (StreamGeometryContext ctx = m.Open())
                        {
                            ctx.BeginFigure(startPoint, false, false);
                            // The figure is open and unfilled, so only the zigzag stroke shows.
                            ctx.PolyLineTo(CreatePoints(startPoint, endPoint, offset, count).ToArray(), true, false);
                        }

                        m.Freeze();

                        var usedPen = new Pen(usedBrush, 1);
                        usedPen.Freeze();

                        drawingContext.DrawGeometry(Brushes.Transparent, usedPen, m);
                    }
                }
            }
        }

        private IEnumerable<Point> CreatePoints(Point start, Point end, double offset, int count)
        {
            for (var i = 0; i < count; i++)
                yield return new Point(start.X + i * offset, start.Y - ((i + 1) % 2 == 0 ? offset : 0));
        }

        #endregion
        void ITextViewConnect.AddToTextView(TextView textView)
        {
            // Null and already registered views are not added, so each view is redrawn once per
            // request.
            if (textView != null && !_textViews.Contains(textView))
            {
                _textViews.Add(textView);
            }
        }

        void ITextViewConnect.RemoveFromTextView(TextView textView)
        {
            if (textView != null)
                _textViews.Remove(textView);
        }

        #region [INotifyPropertyChanged] Implementation

        /// <summary>
        ///     Event to alert when a property has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">(Optional) Name of the property.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the handler to a local keeps the null check and the invocation on the same
            // delegate.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
