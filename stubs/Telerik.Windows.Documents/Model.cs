// Stand-in for Telerik's rich-text document model (Telerik.Windows.Documents.Model, .Styles, .Structures): a RadDocument is a
// WPF FlowDocument; spans, paragraphs and fields are small model objects that are written into it.
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model.Styles;

namespace Telerik.Windows.Documents.Model.Styles
{
    /// <summary>Character formatting: the values that are set.</summary>
    public class StyleDefinition
    {
        public Color? ForeColor { get; set; }
        public double? FontSize { get; set; }
        public FontFamily FontFamily { get; set; }
        public FontWeight? FontWeight { get; set; }
        public FontStyle? FontStyle { get; set; }
        public bool? Underline { get; set; }

        internal static StyleDefinition From(TextElement element) => new()
        {
            ForeColor = (element.Foreground as SolidColorBrush)?.Color,
            FontSize = element.FontSize,
            FontFamily = element.FontFamily,
            FontWeight = element.FontWeight,
            FontStyle = element.FontStyle,
            Underline = element is System.Windows.Documents.Inline inline && inline.TextDecorations?.Count > 0
        };
    }
}

namespace Telerik.Windows.Documents.Model.Styles.Enums
{
    public enum StyleType
    {
        Character,
        Paragraph,
        Table,
        Numbering
    }
}

namespace Telerik.Windows.Documents.Model.Structures
{
    public struct Padding
    {
        public Padding(double all) : this(all, all, all, all)
        {
        }

        public Padding(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
    }
}

namespace Telerik.Windows.Documents.Layout
{
    public enum RadTextAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }
}

namespace Telerik.Windows.Documents.Model
{
    public enum FieldDisplayMode
    {
        Code,
        Result,
        DisplayName
    }

    public abstract class Element
    {
    }

    public abstract class DocumentElement : Element
    {
    }

    public abstract class Inline : DocumentElement
    {
        internal abstract System.Windows.Documents.Inline ToFlow();
    }

    /// <summary>A run of text with its character formatting.</summary>
    public class Span : Inline
    {
        public Span()
        {
        }

        public Span(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
        public Color ForeColor { get; set; } = Colors.Black;
        public double FontSize { get; set; } = 12;
        public FontFamily FontFamily { get; set; } = new("Segoe UI");
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public FontStyle FontStyle { get; set; } = FontStyles.Normal;
        public bool Underline { get; set; }

        public void CopyPropertiesFromStyle(StyleDefinition style)
        {
            if (style == null) return;
            ForeColor = style.ForeColor ?? ForeColor;
            FontSize = style.FontSize ?? FontSize;
            FontFamily = style.FontFamily ?? FontFamily;
            FontWeight = style.FontWeight ?? FontWeight;
            FontStyle = style.FontStyle ?? FontStyle;
            Underline = style.Underline ?? Underline;
        }

        internal static Span From(TextElement element) => new Span { Text = (element as Run)?.Text }.With(StyleDefinition.From(element));

        private Span With(StyleDefinition style)
        {
            CopyPropertiesFromStyle(style);
            return this;
        }

        internal override System.Windows.Documents.Inline ToFlow() => new Run(Text ?? string.Empty)
        {
            Foreground = new SolidColorBrush(ForeColor), FontSize = FontSize, FontFamily = FontFamily, FontWeight = FontWeight, FontStyle = FontStyle,
            TextDecorations = Underline ? TextDecorations.Underline : null
        };
    }

    public class Paragraph : DocumentElement
    {
        /// <summary>
        /// Inlines added to this list are never written into a document by this stub, unlike
        /// Telerik, where a paragraph's inlines are part of its document tree.
        /// </summary>
        public List<Inline> Inlines { get; } = new();
        public RadTextAlignment TextAlignment { get; set; }
    }

    public class Section : DocumentElement
    {
        public List<Paragraph> Blocks { get; } = new();
    }

    /// <summary>Inlines to insert into a document.</summary>
    public class DocumentFragment
    {
        public List<Inline> Inlines { get; } = new();

        public static DocumentFragment CreateFromInline(Inline inline) => new() { Inlines = { inline } };

        internal string Text => string.Concat(Inlines.OfType<Span>().Select(s => s.Text));
    }

    /// <summary>Marks where a field is in the document; the field's text follows it.</summary>
    public class FieldRangeStart : Inline
    {
        internal FieldRangeStart(Field field)
        {
            Field = field;
            field.FieldStart = this;
        }

        public Field Field { get; }
        internal System.Windows.Documents.Span Host { get; set; }

        /// <summary>Names the host span (its Tag), so a copy of the document still tells which span holds this field.</summary>
        internal string Id { get; } = Guid.NewGuid().ToString("N");

        /// <summary>The formatting of the field's text: its first inline's, or the host's when it shows nothing yet.</summary>
        internal StyleDefinition DefaultSpanStyle => Host == null ? null : StyleDefinition.From(Host.Inlines.FirstInline ?? (TextElement)Host);

        internal override System.Windows.Documents.Inline ToFlow() => Host = new System.Windows.Documents.Span { Tag = Id };

        /// <summary>Set once a delete took the field's start and text; its end stays for the next delete.</summary>
        internal bool StartDeleted { get; set; }
    }

    public class FieldRangeEnd : Inline
    {
        internal override System.Windows.Documents.Inline ToFlow() => new Run();
    }

    /// <summary>A field: its text is its code or its result, built by the field.</summary>
    public abstract class Field
    {
        public abstract string FieldTypeName { get; }
        public FieldRangeStart FieldStart { get; internal set; }
        public FieldDisplayMode DisplayMode { get; set; } = FieldDisplayMode.Result;

        public abstract Field CreateInstance();

        public virtual void CopyPropertiesFrom(Field fromField)
        {
            DisplayMode = fromField.DisplayMode;
        }

        protected virtual DocumentFragment GetResultFragment() => DocumentFragment.CreateFromInline(new Span(string.Empty));

        protected virtual DocumentFragment GetCodeFragment() => DocumentFragment.CreateFromInline(new Span("{" + FieldTypeName + "}"));

        public DocumentFragment GetFragmentByDisplayMode(FieldDisplayMode mode) => mode == FieldDisplayMode.Code ? GetCodeFragment() : GetResultFragment();
    }

    public class DocumentHistory
    {
        private readonly RadDocument _document;

        internal DocumentHistory(RadDocument document)
        {
            _document = document;
        }

        /// <summary>
        /// This stub never reads IsEnabled, so setting it to false does not stop undo steps from
        /// being recorded, unlike Telerik, where turning history off stops recording.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        /// <summary>Forgets the undo steps of the editor showing the document.</summary>
        public void Clear()
        {
            // This does nothing unless the document's editor is a WPF RichTextBox, whereas
            // Telerik's Clear empties the document's own undo and redo history.
            if (_document.Editor is System.Windows.Controls.RichTextBox box)
            {
                box.IsUndoEnabled = false;
                box.IsUndoEnabled = true;
            }
        }
    }

    public class DocumentPosition
    {
        private readonly RadDocument _document;

        internal DocumentPosition(RadDocument document)
        {
            _document = document;
            Pointer = document.Flow.ContentStart;
        }

        internal TextPointer Pointer { get; set; }

        public void MoveToStartOfDocumentElement(DocumentElement element)
        {
            // Only a field start that has a host span moves the pointer; any other element leaves
            // it where it was, unlike Telerik, which can move to the start of any document
            // element.
            if (element is FieldRangeStart start && start.Host != null) Pointer = start.Host.ElementStart;
        }

        public void MoveToDocumentStart() => Pointer = _document.Flow.ContentStart;

        public void MoveToDocumentEnd() => Pointer = _document.Flow.ContentEnd;
    }

    /// <summary>The selection of the editor showing a document.</summary>
    public class DocumentSelection
    {
        private readonly RadDocument _document;

        internal DocumentSelection(RadDocument document)
        {
            _document = document;
        }

        /// <summary>
        /// This does nothing unless the document's editor is a WPF TextBoxBase, unlike Telerik,
        /// which selects the document's whole content through its own selection.
        /// </summary>
        public void SelectAll() => (_document.Editor as System.Windows.Controls.Primitives.TextBoxBase)?.SelectAll();
    }

    /// <summary>A document: a FlowDocument and the fields written into it.</summary>
    public class RadDocument
    {
        internal readonly List<FieldRangeStart> Fields = new();

        public RadDocument() : this(new FlowDocument(new System.Windows.Documents.Paragraph()))
        {
        }

        internal RadDocument(FlowDocument flow)
        {
            Flow = flow;
            History = new DocumentHistory(this);
            CaretPosition = new DocumentPosition(this);
        }

        internal FlowDocument Flow { get; }
        internal object Editor { get; set; }
        public DocumentHistory History { get; }
        public DocumentSelection Selection => new(this);
        public DocumentPosition CaretPosition { get; }

        public double ParagraphDefaultSpacingAfter
        {
            // The getter reads only the first block's bottom margin, and the setter overwrites the
            // margin of each block already there, so paragraphs added later do not take the value,
            // unlike Telerik, where it is the document's default spacing.
            get => Flow.Blocks.FirstOrDefault()?.Margin.Bottom ?? 0;
            set { foreach (var b in Flow.Blocks) b.Margin = new Thickness(b.Margin.Left, b.Margin.Top, b.Margin.Right, value); }
        }

        public double ParagraphDefaultSpacingBefore
        {
            get => Flow.Blocks.FirstOrDefault()?.Margin.Top ?? 0;
            set { foreach (var b in Flow.Blocks) b.Margin = new Thickness(b.Margin.Left, value, b.Margin.Right, b.Margin.Bottom); }
        }

        /// <summary>The elements of type T: fields still in the text, and the text runs as spans.</summary>
        public IEnumerable<T> EnumerateChildrenOfType<T>() where T : DocumentElement
        {
            Fields.RemoveAll(f => f.Host == null || !Flow.ContentStart.IsInSameDocument(f.Host.ContentStart) || f.Host.Parent == null);
            if (typeof(T).IsAssignableFrom(typeof(FieldRangeStart)))
                return Fields.OfType<T>().ToList();
            if (typeof(T) == typeof(Span))
                return Runs().Select(Span.From).OfType<T>().ToList();
            return Enumerable.Empty<T>();
        }

        internal IEnumerable<Run> Runs() => Flow.Blocks.OfType<System.Windows.Documents.Paragraph>().SelectMany(p => Descendants(p.Inlines)).OfType<Run>();

        private static IEnumerable<System.Windows.Documents.Inline> Descendants(InlineCollection inlines) =>
            inlines.SelectMany(i => i is System.Windows.Documents.Span s ? new[] { i }.Concat(Descendants(s.Inlines)) : new[] { i });

        /// <summary>Writes the field's code or result text into its host span.</summary>
        internal void Render(FieldRangeStart start, FieldDisplayMode mode)
        {
            if (start.Host == null) return;
            start.Host.Inlines.Clear();
            foreach (var inline in start.Field.GetFragmentByDisplayMode(mode).Inlines)
                start.Host.Inlines.Add(inline.ToFlow());
        }
    }

    /// <summary>Edits a document at its caret position.</summary>
    public class RadDocumentEditor
    {
        public RadDocumentEditor(RadDocument document)
        {
            Document = document;
        }

        public RadDocument Document { get; }

        public void Insert(string text) => Document.CaretPosition.Pointer = InsertInline(new Run(text)).ElementEnd;

        public void InsertInline(Inline inline) => Document.CaretPosition.Pointer = InsertInline(inline.ToFlow()).ElementEnd;

        public void InsertField(Field field) => InsertField(field, FieldDisplayMode.Result);

        public void InsertField(Field field, FieldDisplayMode displayMode)
        {
            var start = new FieldRangeStart(field);
            InsertInline(start.ToFlow());
            Document.Fields.Add(start);
            field.DisplayMode = displayMode;
            Document.Render(start, displayMode);
            Document.CaretPosition.Pointer = start.Host.ElementEnd;
        }

        public void UpdateField(FieldRangeStart fieldStart) => Document.Render(fieldStart, fieldStart.Field.DisplayMode);

        public void UpdateAllFields()
        {
            foreach (var field in Document.EnumerateChildrenOfType<FieldRangeStart>()) UpdateField(field);
        }

        /// <summary>Deletes the element or character after the caret (or before it when <paramref name="deletePrevious"/>).</summary>
        public void Delete(bool deletePrevious)
        {
            var pointer = Document.CaretPosition.Pointer;
            var field = Document.Fields.FirstOrDefault(f => f.Host != null && f.Host.ElementStart.CompareTo(pointer) == 0);
            if (field != null && !deletePrevious)
            {
                // A field is two elements, its start (with its text) and its end, and each call
                // removes one: the first leaves the empty end, the next removes it and the field.
                if (!field.StartDeleted)
                {
                    field.StartDeleted = true;
                    field.Host.Inlines.Clear();
                    return;
                }
                ((System.Windows.Documents.Paragraph)field.Host.Parent).Inlines.Remove(field.Host);
                Document.Fields.Remove(field);
                return;
            }
            var other = pointer.GetNextInsertionPosition(deletePrevious ? LogicalDirection.Backward : LogicalDirection.Forward);
            if (other != null) new TextRange(pointer, other).Text = string.Empty;
        }

        private System.Windows.Documents.Inline InsertInline(System.Windows.Documents.Inline inline)
        {
            var pointer = Document.CaretPosition.Pointer.GetInsertionPosition(LogicalDirection.Forward);
            if (pointer.Paragraph == null)
            {
                var paragraph = Document.Flow.Blocks.LastBlock as System.Windows.Documents.Paragraph ?? new System.Windows.Documents.Paragraph();
                if (paragraph.Parent == null) Document.Flow.Blocks.Add(paragraph);
                paragraph.Inlines.Add(inline);
                return inline;
            }
            if (pointer.Parent is Run run)
            {
                string after = new TextRange(pointer, run.ContentEnd).Text;
                new TextRange(pointer, run.ContentEnd).Text = string.Empty;
                run.SiblingInlines.InsertAfter(run, inline);
                if (after.Length > 0)
                    run.SiblingInlines.InsertAfter(inline, new Run(after) { Foreground = run.Foreground, FontSize = run.FontSize, FontFamily = run.FontFamily, FontWeight = run.FontWeight, FontStyle = run.FontStyle });
                return inline;
            }
            var target = pointer.Parent as System.Windows.Documents.Inline;
            if (target != null && target.SiblingInlines != null) target.SiblingInlines.InsertAfter(target, inline);
            else pointer.Paragraph.Inlines.Add(inline);
            return inline;
        }
    }
}
