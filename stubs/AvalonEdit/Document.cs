// Stand-in for AvalonEdit's document model (ICSharpCode.AvalonEdit.Document): text, lines, anchors, segments, undo.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Documents;

namespace ICSharpCode.AvalonEdit.Document
{
    public interface ISegment
    {
        int Offset { get; }
        int Length { get; }
        int EndOffset { get; }
    }

    /// <summary>
    /// A new set of line objects is built on every edit, so a DocumentLine kept across an edit
    /// keeps its old offset and number; AvalonEdit updates its lines in place and marks removed
    /// ones as deleted.
    /// </summary>
    public sealed class DocumentLine : ISegment
    {
        internal DocumentLine(int lineNumber, int offset, int length, int delimiterLength)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
            DelimiterLength = delimiterLength;
        }

        public int LineNumber { get; }
        public int Offset { get; }
        public int Length { get; }
        public int DelimiterLength { get; }
        public int EndOffset => Offset + Length;
        public int TotalLength => Length + DelimiterLength;
    }

    public class DocumentChangeEventArgs : EventArgs
    {
        public DocumentChangeEventArgs(int offset, string removedText, string insertedText)
        {
            Offset = offset;
            RemovedText = removedText ?? string.Empty;
            InsertedText = insertedText ?? string.Empty;
        }

        public int Offset { get; }
        public string RemovedText { get; }
        public string InsertedText { get; }
        public int RemovalLength => RemovedText.Length;
        public int InsertionLength => InsertedText.Length;

        /// <summary>Moves an offset past this change (an offset inside the removed text goes to its start).</summary>
        public int GetNewOffset(int offset)
        {
            if (offset < Offset) return offset;
            if (offset >= Offset + RemovalLength) return offset - RemovalLength + InsertionLength;
            return Offset;
        }
    }

    public sealed class TextAnchor
    {
        private readonly TextDocument _document;

        internal TextAnchor(TextDocument document, int offset)
        {
            _document = document;
            Offset = offset;
        }

        /// <summary>
        /// Reading the offset, line or column of a deleted anchor still works here; in AvalonEdit
        /// it throws InvalidOperationException.
        /// </summary>
        public int Offset { get; internal set; }
        public bool IsDeleted { get; internal set; }
        public bool SurviveDeletion { get; set; }
        public int Line => _document.GetLineByOffset(Offset).LineNumber;
        public int Column => Offset - _document.GetLineByOffset(Offset).Offset + 1;
    }

    public class TextSegment : ISegment
    {
        public int StartOffset { get; set; }
        public int Length { get; set; }
        public int EndOffset
        {
            get => StartOffset + Length;
            set => Length = value - StartOffset;
        }
        int ISegment.Offset => StartOffset;
        internal object Owner;

        protected bool IsConnectedToCollection => Owner != null;
    }

    /// <summary>Segments of a document; they move with the text when connected to one.</summary>
    public sealed class TextSegmentCollection<T> : Collection<T> where T : TextSegment
    {
        public TextSegmentCollection()
        {
        }

        public TextSegmentCollection(TextDocument document)
        {
            document.Changed += (s, e) =>
            {
                foreach (var segment in this)
                {
                    int end = e.GetNewOffset(segment.EndOffset);
                    segment.StartOffset = e.GetNewOffset(segment.StartOffset);
                    segment.Length = Math.Max(0, end - segment.StartOffset);
                }
            };
        }

        /// <summary>
        /// There is no check that the segment already belongs to another collection, which
        /// AvalonEdit rejects with an exception.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.Owner = this;
        }

        protected override void SetItem(int index, T item)
        {
            this[index].Owner = null;
            base.SetItem(index, item);
            item.Owner = this;
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this) item.Owner = null;
            base.ClearItems();
        }

        public IEnumerable<T> FindSegmentsContaining(int offset) => this.Where(s => s.StartOffset <= offset && offset <= s.EndOffset).ToList();

        public IEnumerable<T> FindOverlappingSegments(int offset, int length) => this.Where(s => s.StartOffset <= offset + length && s.EndOffset >= offset).ToList();
    }

    public sealed class UndoStack : INotifyPropertyChanged
    {
        private readonly Stack<DocumentChangeEventArgs> _undo = new(), _redo = new();
        internal bool Replaying;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool CanUndo => _undo.Count > 0;
        public bool CanRedo => _redo.Count > 0;

        internal void Push(DocumentChangeEventArgs change)
        {
            _undo.Push(change);
            _redo.Clear();
            Notify();
        }

        internal bool Undo(TextDocument document)
        {
            if (!CanUndo) return false;
            var c = _undo.Pop();
            Replay(document, c.Offset, c.InsertionLength, c.RemovedText);
            _redo.Push(c);
            Notify();
            return true;
        }

        internal bool Redo(TextDocument document)
        {
            if (!CanRedo) return false;
            var c = _redo.Pop();
            Replay(document, c.Offset, c.RemovalLength, c.InsertedText);
            _undo.Push(c);
            Notify();
            return true;
        }

        private void Replay(TextDocument document, int offset, int length, string text)
        {
            Replaying = true;
            try { document.Replace(offset, length, text); }
            finally { Replaying = false; }
        }

        private void Notify()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CanUndo)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CanRedo)));
        }
    }

    /// <summary>
    /// There is no thread check here, while AvalonEdit throws when a document is used from a thread
    /// other than its owner.
    /// </summary>
    public sealed class TextDocument
    {
        private string _text = string.Empty;
        private List<DocumentLine> _lines;
        private readonly List<WeakReference<TextAnchor>> _anchors = new();

        public TextDocument()
        {
            _lines = Split(_text);
        }

        public TextDocument(string text) : this()
        {
            Text = text;
        }

        public event EventHandler<DocumentChangeEventArgs> Changed;
        public event EventHandler TextChanged;

        public UndoStack UndoStack { get; } = new();

        /// <summary>Setting the text replaces only the part that differs, so anchors and segments outside it stay.</summary>
        public string Text
        {
            get => _text;
            set
            {
                // A null text counts as empty here; AvalonEdit throws ArgumentNullException.
                value ??= string.Empty;
                int prefix = 0, max = Math.Min(_text.Length, value.Length);
                while (prefix < max && _text[prefix] == value[prefix]) prefix++;
                int suffix = 0;
                while (suffix < max - prefix && _text[_text.Length - 1 - suffix] == value[value.Length - 1 - suffix]) suffix++;
                Replace(prefix, _text.Length - prefix - suffix, value.Substring(prefix, value.Length - prefix - suffix));
            }
        }

        public int TextLength => _text.Length;
        public int LineCount => _lines.Count;
        public IList<DocumentLine> Lines => _lines;

        public DocumentLine GetLineByNumber(int number) => _lines[number - 1];

        public DocumentLine GetLineByOffset(int offset) => _lines.LastOrDefault(l => l.Offset <= offset) ?? _lines[0];

        /// <summary>Offset of a 1-based line and column, clamped into the line.</summary>
        public int GetOffset(int line, int column)
        {
            var l = GetLineByNumber(Math.Clamp(line, 1, LineCount));
            return l.Offset + Math.Clamp(column - 1, 0, l.Length);
        }

        public string GetText(int offset, int length) => _text.Substring(offset, length);

        public string GetText(ISegment segment) => GetText(segment.Offset, segment.Length);

        public char GetCharAt(int offset) => _text[offset];

        public void Insert(int offset, string text) => Replace(offset, 0, text);

        public void Remove(int offset, int length) => Replace(offset, length, string.Empty);

        public void Replace(ISegment segment, string text) => Replace(segment.Offset, segment.Length, text);

        public void Replace(int offset, int length, string text)
        {
            var change = new DocumentChangeEventArgs(offset, _text.Substring(offset, length), text);
            if (change.RemovedText == change.InsertedText) return;
            _text = _text.Remove(offset, length).Insert(offset, text ?? string.Empty);
            _lines = Split(_text);
            _anchors.RemoveAll(w => !w.TryGetTarget(out _));
            foreach (var w in _anchors)
            {
                w.TryGetTarget(out var a);
                if (!a.SurviveDeletion && a.Offset > offset && a.Offset < offset + length)
                    a.IsDeleted = true;
                a.Offset = change.GetNewOffset(a.Offset);
            }
            // Every Replace is pushed as its own undo step; this stub has no undo groups and no
            // size limit.
            if (!UndoStack.Replaying)
                UndoStack.Push(change);
            Changed?.Invoke(this, change);
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        public TextAnchor CreateAnchor(int offset)
        {
            var anchor = new TextAnchor(this, offset);
            _anchors.Add(new WeakReference<TextAnchor>(anchor));
            return anchor;
        }

        public bool Undo() => UndoStack.Undo(this);

        public bool Redo() => UndoStack.Redo(this);

        private static List<DocumentLine> Split(string text)
        {
            var lines = new List<DocumentLine>();
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                int delimiter = text[i] == '\r' ? (i + 1 < text.Length && text[i + 1] == '\n' ? 2 : 1) : text[i] == '\n' ? 1 : 0;
                if (delimiter == 0) continue;
                lines.Add(new DocumentLine(lines.Count + 1, start, i - start, delimiter));
                i += delimiter - 1;
                start = i + 1;
            }
            lines.Add(new DocumentLine(lines.Count + 1, start, text.Length - start, 0));
            return lines;
        }
    }

    public enum CaretPositioningMode
    {
        Normal,
        WordBorder,
        WordStart
    }

    public static class TextUtilities
    {
        /// <summary>Next offset from <paramref name="offset"/> in the direction that is a word border (or the text end), -1 if none.</summary>
        public static int GetNextCaretPosition(TextDocument textSource, int offset, LogicalDirection direction, CaretPositioningMode mode)
        {
            string text = textSource.Text;
            int step = direction == LogicalDirection.Forward ? 1 : -1;
            if (mode == CaretPositioningMode.Normal)
            {
                int next = offset + step;
                return next < 0 || next > text.Length ? -1 : next;
            }
            // WordBorder and WordStart act alike here and only skip the run of letters, digits and
            // underscores beside the offset, so from any other character the offset comes back
            // unchanged and never -1; AvalonEdit always moves past the offset and gives -1 when no
            // further position exists.
            bool IsWord(int i) => i >= 0 && i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_');
            int pos = offset;
            if (step > 0)
                while (pos < text.Length && IsWord(pos)) pos++;
            else
                while (pos > 0 && IsWord(pos - 1)) pos--;
            return pos;
        }
    }
}
