// Stand-in for ICSharpCode.AvalonEdit.TextEditor, TextEditorOptions and TextViewPosition.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    /// <summary>
    /// The text area and text view here never read these flags, so setting them changes nothing on
    /// screen, unlike AvalonEdit.
    /// </summary>
    public class TextEditorOptions
    {
        public bool HighlightCurrentLine { get; set; }
        public bool HideCursorWhileTyping { get; set; }
        public bool EnableTextDragDrop { get; set; }
        public bool ConvertTabsToSpaces { get; set; }
        public bool ShowColumnRuler { get; set; }
        public bool ShowSpaces { get; set; }
        public bool ShowTabs { get; set; }
        public bool CutCopyWholeLine { get; set; }
    }

    public struct TextViewPosition
    {
        public TextViewPosition(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; set; }
        public int Column { get; set; }
    }

    [ContentProperty("Text")]
    public class TextEditor : Control
    {
        public static readonly RoutedEvent MouseHoverEvent = EventManager.RegisterRoutedEvent("MouseHover", RoutingStrategy.Bubble, typeof(MouseEventHandler), typeof(TextEditor));
        public static readonly RoutedEvent MouseHoverStoppedEvent = EventManager.RegisterRoutedEvent("MouseHoverStopped", RoutingStrategy.Bubble, typeof(MouseEventHandler), typeof(TextEditor));

        private IHighlightingDefinition _syntaxHighlighting;
        private HighlightingColorizer _colorizer;
        private readonly System.Windows.Threading.DispatcherTimer _hoverTimer = new() { Interval = SystemParameters.MouseHoverTime };
        private MouseEventArgs _lastMove;
        private bool _hovering;

        public TextEditor()
        {
            AddVisualChild(TextArea);
            TextArea.Document = new TextDocument();
            _hoverTimer.Tick += (s, e) =>
            {
                _hoverTimer.Stop();
                _hovering = true;
                RaiseEvent(new MouseEventArgs(_lastMove.MouseDevice, Environment.TickCount) { RoutedEvent = MouseHoverEvent });
            };
        }

        public event MouseEventHandler MouseHover { add => AddHandler(MouseHoverEvent, value); remove => RemoveHandler(MouseHoverEvent, value); }
        public event MouseEventHandler MouseHoverStopped { add => AddHandler(MouseHoverStoppedEvent, value); remove => RemoveHandler(MouseHoverStoppedEvent, value); }

        public TextArea TextArea { get; } = new();
        public TextEditorOptions Options { get; set; } = new();

        public TextDocument Document
        {
            get => TextArea.Document;
            set => TextArea.Document = value;
        }

        public string Text
        {
            get => Document.Text;
            set => Document.Text = value;
        }

        public IHighlightingDefinition SyntaxHighlighting
        {
            get => _syntaxHighlighting;
            set
            {
                if (_colorizer != null) TextArea.TextView.LineTransformers.Remove(_colorizer);
                _syntaxHighlighting = value;
                _colorizer = value == null ? null : new HighlightingColorizer(value);
                if (_colorizer != null) TextArea.TextView.LineTransformers.Insert(0, _colorizer);
                TextArea.TextView.Redraw();
            }
        }

        public bool IsReadOnly
        {
            get => TextArea.Input.IsReadOnly;
            set => TextArea.Input.IsReadOnly = value;
        }

        public bool CanUndo => Document.UndoStack.CanUndo;
        public bool CanRedo => Document.UndoStack.CanRedo;
        public int CaretOffset { get => TextArea.Caret.Offset; set => TextArea.Caret.Offset = value; }
        public int SelectionStart => TextArea.Input.SelectionStart;
        public int SelectionLength => TextArea.Input.SelectionLength;
        public string SelectedText => TextArea.Input.SelectedText;

        public bool Undo() => Document.Undo();
        public bool Redo() => Document.Redo();
        public void Cut() => TextArea.Input.Cut();
        public void Copy() => TextArea.Input.Copy();
        public void Paste() => TextArea.Input.Paste();
        public void SelectAll() => TextArea.Input.SelectAll();
        public void Select(int start, int length) => TextArea.Input.Select(start, length);

        public void ScrollToVerticalOffset(double offset) => TextArea.Input.ScrollToVerticalOffset(offset);

        public void ScrollToLine(int line) => ScrollToVerticalOffset(TextArea.TextView.GetVisualTopByDocumentLine(line));

        /// <summary>The line and column under a point of this editor, or null off the text.</summary>
        public TextViewPosition? GetPositionFromPoint(Point point)
        {
            var view = TextArea.TextView;
            var p = TranslatePoint(point, view);
            var line = view.GetVisualLineFromVisualTop(p.Y + view.VerticalOffset);
            if (line == null || p.X < 0 || p.Y < 0) return null;
            // Columns assume every character is as wide as an "x" and a tab is one column;
            // AvalonEdit hit-tests the laid-out line. With width 7 and no scroll, x 30 gives
            // column 5.
            int column = (int)((p.X + view.HorizontalOffset) / view.WideSpaceWidth) + 1;
            if (column > line.FirstDocumentLine.Length + 1) return null;
            return new TextViewPosition(line.FirstDocumentLine.LineNumber, column);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Any move, however small, ends a hover and restarts the timer, whereas AvalonEdit
            // keeps the hover while the mouse stays within the system hover size.
            _lastMove = e;
            StopHover(e);
            _hoverTimer.Start();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            _hoverTimer.Stop();
            StopHover(e);
        }

        private void StopHover(MouseEventArgs e)
        {
            if (!_hovering) return;
            _hovering = false;
            RaiseEvent(new MouseEventArgs(e.MouseDevice, e.Timestamp) { RoutedEvent = MouseHoverStoppedEvent });
        }

        protected override int VisualChildrenCount => 1;
        protected override System.Windows.Media.Visual GetVisualChild(int index) => TextArea;

        protected override Size MeasureOverride(Size constraint)
        {
            TextArea.Measure(constraint);
            return TextArea.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            TextArea.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }
}
