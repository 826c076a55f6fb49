// Stand-in for AvalonEdit's text view (ICSharpCode.AvalonEdit.Rendering): draws the document line by line in one font,
// with the line transformers' colours and the background renderers' layers.
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public enum KnownLayer
    {
        Background,
        Selection,
        Text,
        Caret
    }

    public enum VisualYPosition
    {
        LineTop,
        TextTop,
        LineBottom,
        TextBottom,
        TextMiddle,
        Baseline
    }

    public interface IBackgroundRenderer
    {
        KnownLayer Layer { get; }
        void Draw(TextView textView, DrawingContext drawingContext);
    }

    public interface ITextRunConstructionContext
    {
        TextDocument Document { get; }
        TextView TextView { get; }
        VisualLine VisualLine { get; }
    }

    /// <summary>Told when it is added to or removed from a text view's renderers or transformers.</summary>
    public interface ITextViewConnect
    {
        void AddToTextView(TextView textView);
        void RemoveFromTextView(TextView textView);
    }

    public interface IVisualLineTransformer
    {
        void Transform(ITextRunConstructionContext context, IList<VisualLineElement> elements);
    }

    public sealed class VisualLineElementTextRunProperties
    {
        public Typeface Typeface { get; private set; }
        public Brush ForegroundBrush { get; private set; }
        public Brush BackgroundBrush { get; private set; }

        internal VisualLineElementTextRunProperties(Typeface typeface, Brush foreground)
        {
            Typeface = typeface;
            ForegroundBrush = foreground;
        }

        public void SetTypeface(Typeface typeface) => Typeface = typeface;
        public void SetForegroundBrush(Brush brush) => ForegroundBrush = brush;
        public void SetBackgroundBrush(Brush brush) => BackgroundBrush = brush;
    }

    /// <summary>One character of a visual line with its run properties.</summary>
    public sealed class VisualLineElement
    {
        internal VisualLineElement(int relativeTextOffset, VisualLineElementTextRunProperties properties)
        {
            RelativeTextOffset = relativeTextOffset;
            TextRunProperties = properties;
        }

        public int RelativeTextOffset { get; }
        public int DocumentLength => 1;
        public VisualLineElementTextRunProperties TextRunProperties { get; }
    }

    public sealed class VisualLine
    {
        internal VisualLine(DocumentLine line, double top, double height)
        {
            FirstDocumentLine = line;
            VisualTop = top;
            Height = height;
            TextLines = new ReadOnlyCollection<object>(new object[] { this });
        }

        public DocumentLine FirstDocumentLine { get; }
        public DocumentLine LastDocumentLine => FirstDocumentLine;
        public double VisualTop { get; }
        public double Height { get; }
        /// <summary>
        /// Holds only this visual line itself as its single entry; in AvalonEdit it holds WPF
        /// TextLine objects, one per wrapped row.
        /// </summary>
        public ReadOnlyCollection<object> TextLines { get; }
        internal List<VisualLineElement> Elements { get; } = new();

        /// <summary>
        /// The baseline is a fixed 0.8 of the line height here; AvalonEdit takes each position from
        /// the measured text line.
        /// </summary>
        public double GetTextLineVisualYPosition(object textLine, VisualYPosition yPositionMode) => yPositionMode switch
        {
            VisualYPosition.LineBottom or VisualYPosition.TextBottom => VisualTop + Height,
            VisualYPosition.TextMiddle => VisualTop + Height / 2,
            VisualYPosition.Baseline => VisualTop + Height * 0.8,
            _ => VisualTop
        };
    }

    public abstract class DocumentColorizingTransformer : IVisualLineTransformer
    {
        private IList<VisualLineElement> _elements;

        protected ITextRunConstructionContext CurrentContext { get; private set; }

        public void Transform(ITextRunConstructionContext context, IList<VisualLineElement> elements)
        {
            CurrentContext = context;
            _elements = elements;
            try { ColorizeLine(context.VisualLine.FirstDocumentLine); }
            finally { CurrentContext = null; _elements = null; }
        }

        protected abstract void ColorizeLine(DocumentLine line);

        /// <summary>Applies <paramref name="action"/> to the characters from startOffset to endOffset (document offsets).</summary>
        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            int lineOffset = CurrentContext.VisualLine.FirstDocumentLine.Offset;
            foreach (var element in _elements)
            {
                int offset = lineOffset + element.RelativeTextOffset;
                if (offset >= startOffset && offset < endOffset)
                    action(element);
            }
        }
    }

    public class TextView : FrameworkElement
    {
        private TextDocument _document;
        private Vector _scrollOffset;
        private List<VisualLine> _visualLines = new();

        public TextView()
        {
            ClipToBounds = true;
            ((ObservableCollection<IBackgroundRenderer>)BackgroundRenderers).CollectionChanged += OnConnectablesChanged;
            ((ObservableCollection<IVisualLineTransformer>)LineTransformers).CollectionChanged += OnConnectablesChanged;
        }

        private void OnConnectablesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            foreach (var c in e.OldItems?.OfType<ITextViewConnect>() ?? Enumerable.Empty<ITextViewConnect>()) c.RemoveFromTextView(this);
            foreach (var c in e.NewItems?.OfType<ITextViewConnect>() ?? Enumerable.Empty<ITextViewConnect>()) c.AddToTextView(this);
            Redraw();
        }

        public event EventHandler VisualLinesChanged;

        public TextDocument Document
        {
            get => _document;
            set
            {
                if (_document != null) _document.TextChanged -= OnTextChanged;
                _document = value;
                if (_document != null) _document.TextChanged += OnTextChanged;
                Redraw();
            }
        }

        public IList<IBackgroundRenderer> BackgroundRenderers { get; } = new ObservableCollection<IBackgroundRenderer>();
        public IList<IVisualLineTransformer> LineTransformers { get; } = new ObservableCollection<IVisualLineTransformer>();
        public ReadOnlyCollection<VisualLine> VisualLines => _visualLines.AsReadOnly();
        public bool VisualLinesValid { get; private set; }
        public Typeface Typeface { get; set; } = new Typeface("Consolas");
        public double FontSize { get; set; } = 13;
        public Brush Foreground { get; set; } = Brushes.Black;
        public Vector ScrollOffset => _scrollOffset;
        public double VerticalOffset => _scrollOffset.Y;
        public double HorizontalOffset => _scrollOffset.X;
        public double DefaultLineHeight => Math.Ceiling(FontSize * Typeface.FontFamily.LineSpacing);
        public double WideSpaceWidth => MakeText("x", Foreground).WidthIncludingTrailingWhitespace;

        public void SetScrollOffset(Vector offset)
        {
            _scrollOffset = offset;
            Redraw();
        }

        public void Redraw()
        {
            VisualLinesValid = false;
            InvalidateVisual();
        }

        public void Redraw(DispatcherPriority priority) => Dispatcher.BeginInvoke(priority, new Action(Redraw));

        /// <summary>
        /// The segment is ignored and the whole view is redrawn, where AvalonEdit redraws only the
        /// lines the segment touches.
        /// </summary>
        public void Redraw(ISegment segment, DispatcherPriority priority) => Redraw(priority);

        public void Redraw(int offset, int length, DispatcherPriority priority) => Redraw(priority);

        public VisualLine GetVisualLine(int documentLineNumber) => _visualLines.FirstOrDefault(v => v.FirstDocumentLine.LineNumber == documentLineNumber);

        public double GetVisualTopByDocumentLine(int line) => (line - 1) * DefaultLineHeight;

        public VisualLine GetVisualLineFromVisualTop(double visualTop)
        {
            if (_document == null) return null;
            int number = Math.Clamp((int)(visualTop / DefaultLineHeight) + 1, 1, _document.LineCount);
            return GetVisualLine(number) ?? new VisualLine(_document.GetLineByNumber(number), GetVisualTopByDocumentLine(number), DefaultLineHeight);
        }

        private void OnTextChanged(object sender, EventArgs e) => Redraw();

        private FormattedText MakeText(string text, Brush brush) =>
            new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, Typeface, FontSize, brush, VisualTreeHelper.GetDpi(this).PixelsPerDip);

        private void BuildVisualLines()
        {
            _visualLines = new List<VisualLine>();
            if (_document != null)
            {
                double height = DefaultLineHeight;
                int first = Math.Max(1, (int)(VerticalOffset / height) + 1);
                int last = Math.Min(_document.LineCount, (int)((VerticalOffset + ActualHeight) / height) + 1);
                for (int n = first; n <= last; n++)
                {
                    var line = new VisualLine(_document.GetLineByNumber(n), GetVisualTopByDocumentLine(n), height);
                    for (int i = 0; i < line.FirstDocumentLine.Length; i++)
                        line.Elements.Add(new VisualLineElement(i, new VisualLineElementTextRunProperties(Typeface, Foreground)));
                    var context = new Context(_document, this, line);
                    foreach (var transformer in LineTransformers)
                        transformer.Transform(context, line.Elements);
                    _visualLines.Add(line);
                }
            }
            VisualLinesValid = true;
            VisualLinesChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            BuildVisualLines();
            // Caret-layer renderers are never drawn and all others are drawn before the text,
            // while AvalonEdit draws each renderer with its own layer.
            foreach (var renderer in BackgroundRenderers.Where(r => r.Layer != KnownLayer.Caret))
                renderer.Draw(this, drawingContext);
            foreach (var line in _visualLines)
            {
                string text = _document.GetText(line.FirstDocumentLine);
                var formatted = MakeText(text, Foreground);
                foreach (var e in line.Elements)
                {
                    var p = e.TextRunProperties;
                    formatted.SetForegroundBrush(p.ForegroundBrush, e.RelativeTextOffset, 1);
                    formatted.SetFontTypeface(p.Typeface, e.RelativeTextOffset, 1);
                }
                drawingContext.DrawText(formatted, new Point(-HorizontalOffset, line.VisualTop - VerticalOffset));
            }
        }

        private sealed record Context(TextDocument Document, TextView TextView, VisualLine VisualLine) : ITextRunConstructionContext;
    }

    public static class BackgroundGeometryBuilder
    {
        /// <summary>The rectangles the segment covers on the visible lines.</summary>
        public static IEnumerable<Rect> GetRectsForSegment(TextView textView, ISegment segment)
        {
            // Every character is taken to be as wide as an "x", so tabs and wide glyphs misplace
            // the rectangles, unlike AvalonEdit, which measures visual columns; offsets 10 to 14
            // on a line starting at 8 with width 7 give x 14 and width 28.
            double charWidth = textView.WideSpaceWidth;
            foreach (var line in textView.VisualLines)
            {
                var doc = line.FirstDocumentLine;
                int start = Math.Max(segment.Offset, doc.Offset), end = Math.Min(segment.EndOffset, doc.EndOffset);
                if (start > end || (start == end && segment.Length > 0)) continue;
                yield return new Rect((start - doc.Offset) * charWidth - textView.HorizontalOffset, line.VisualTop - textView.VerticalOffset,
                    Math.Max(0, end - start) * charWidth, line.Height);
            }
        }
    }
}
