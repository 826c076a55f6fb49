// Stand-in for AvalonEdit's editing area (ICSharpCode.AvalonEdit.Editing): margins, text view and caret.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing
{
    public abstract class AbstractMargin : FrameworkElement
    {
        private TextView _textView;

        public TextView TextView
        {
            get => _textView;
            set
            {
                if (_textView == value) return;
                var old = _textView;
                _textView = value;
                OnTextViewChanged(old, value);
            }
        }

        /// <summary>
        /// Reads the text view's document on each access, with no change notification or
        /// OnDocumentChanged hook as AvalonEdit's margin has; only a change of TextView calls back
        /// into the margin.
        /// </summary>
        public TextDocument Document => _textView?.Document;

        protected virtual void OnTextViewChanged(TextView oldTextView, TextView newTextView)
        {
            InvalidateVisual();
        }
    }

    public sealed class Caret
    {
        private readonly TextArea _textArea;

        internal Caret(TextArea textArea)
        {
            _textArea = textArea;
        }

        public int Offset
        {
            get => _textArea.Input.CaretIndex;
            // An out-of-range offset is clamped to between 0 and the input box's text length here,
            // whereas AvalonEdit's caret passes the offset to the document, which throws for an
            // offset outside the text.
            set => _textArea.Input.CaretIndex = Math.Clamp(value, 0, _textArea.Input.Text.Length);
        }

        public int Line => _textArea.Document.GetLineByOffset(Offset).LineNumber;
        public int Column => Offset - _textArea.Document.GetLineByOffset(Offset).Offset + 1;
    }

    /// <summary>The margins beside the text view; typing goes into a transparent text box laid over the view.</summary>
    public class TextArea : Control
    {
        private TextDocument _document;
        private bool _syncing;
        private readonly StackPanel _margins = new() { Orientation = Orientation.Horizontal };

        public TextArea()
        {
            Caret = new Caret(this);
            Input.Foreground = System.Windows.Media.Brushes.Transparent;
            Input.Background = System.Windows.Media.Brushes.Transparent;
            Input.CaretBrush = System.Windows.Media.Brushes.Black;
            Input.BorderThickness = new Thickness(0);
            Input.Padding = new Thickness(0);
            Input.FontFamily = TextView.Typeface.FontFamily;
            Input.FontSize = TextView.FontSize;
            Input.AcceptsReturn = Input.AcceptsTab = true;
            Input.HorizontalScrollBarVisibility = Input.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Input.TextChanged += (s, e) => { if (!_syncing && _document != null) Sync(() => _document.Text = Input.Text); };
            Input.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler((s, e) => TextView.SetScrollOffset(new Vector(e.HorizontalOffset, e.VerticalOffset))));
            LeftMargins.CollectionChanged += (s, e) =>
            {
                _margins.Children.Clear();
                foreach (var m in LeftMargins)
                {
                    if (m is AbstractMargin am) am.TextView = TextView;
                    _margins.Children.Add(m);
                }
            };
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetColumn(TextView, 1);
            Grid.SetColumn(Input, 1);
            grid.Children.Add(_margins);
            grid.Children.Add(TextView);
            grid.Children.Add(Input);
            AddVisualChild(grid);
            Root = grid;
        }

        private Grid Root { get; }
        internal TextBox Input { get; } = new();

        public TextView TextView { get; } = new();
        public Caret Caret { get; }
        public ObservableCollection<UIElement> LeftMargins { get; } = new();

        public TextDocument Document
        {
            get => _document;
            set
            {
                if (_document != null) _document.TextChanged -= OnDocumentTextChanged;
                _document = value;
                TextView.Document = value;
                if (_document != null) _document.TextChanged += OnDocumentTextChanged;
                OnDocumentTextChanged(this, EventArgs.Empty);
            }
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            if (!_syncing) Sync(() => Input.Text = _document?.Text ?? string.Empty);
        }

        private void Sync(Action action)
        {
            _syncing = true;
            try { action(); }
            finally { _syncing = false; }
        }

        protected override int VisualChildrenCount => 1;
        protected override System.Windows.Media.Visual GetVisualChild(int index) => Root;

        protected override Size MeasureOverride(Size constraint)
        {
            Root.Measure(constraint);
            return Root.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            Root.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }
}
