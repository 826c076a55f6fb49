// Stand-in for Telerik's RadRichTextBox (Telerik.Windows.Controls): a WPF RichTextBox showing a RadDocument, with its
// commands, field insertion and display mode, and command events.
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.RichTextBoxCommands;
using Telerik.Windows.Documents.UI;


namespace Telerik.Windows.Controls
{
    public class RadRichTextBoxCommands
    {
        internal RadRichTextBoxCommands(RadRichTextBox box)
        {
            ToggleBoldCommand = new ToggleBoldCommand(box);
            ToggleItalicCommand = new ToggleItalicCommand(box);
            ToggleUnderlineCommand = new ToggleUnderlineCommand(box);
            ChangeFontSizeCommand = new ChangeFontSizeCommand(box);
            ChangeFontFamilyCommand = new ChangeFontFamilyCommand(box);
            ChangeFontForeColorCommand = new ChangeFontForeColorCommand(box);
            ChangeTextAlignmentCommand = new ChangeTextAlignmentCommand(box);
        }

        public ToggleBoldCommand ToggleBoldCommand { get; }
        public ToggleItalicCommand ToggleItalicCommand { get; }
        public ToggleUnderlineCommand ToggleUnderlineCommand { get; }
        public ChangeFontSizeCommand ChangeFontSizeCommand { get; }
        public ChangeFontFamilyCommand ChangeFontFamilyCommand { get; }
        public ChangeFontForeColorCommand ChangeFontForeColorCommand { get; }
        public ChangeTextAlignmentCommand ChangeTextAlignmentCommand { get; }
    }

    public class RadRichTextBox : System.Windows.Controls.RichTextBox
    {
        private RadDocument _document;

        public RadRichTextBox()
        {
            Commands = new RadRichTextBoxCommands(this);
            Document = new RadDocument();
            TextChanged += (s, e) => DocumentContentChanged?.Invoke(this, EventArgs.Empty);
            SelectionChanged += (s, e) => CurrentSpanStyleChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler DocumentContentChanged;
        public event EventHandler CurrentSpanStyleChanged;
        public event EventHandler<CommandExecutingEventArgs> CommandExecuting;
        public event EventHandler<CommandExecutedEventArgs> CommandExecuted;

        public RadRichTextBoxCommands Commands { get; }
        public ICaretFactory CaretFactory { get; set; }
        public Telerik.Windows.Documents.UI.Layers.UILayersBuilder UILayersBuilder { get; set; }
        public bool IsFocusable { get => Focusable; set => Focusable = value; }
        /// <summary>
        /// In this stub the property toggles the spell check that WPF's RichTextBox provides,
        /// whereas Telerik's control checks spelling through its own spell checker object.
        /// </summary>
        public bool IsSpellCheckingEnabled { get => SpellCheck.IsEnabled; set => SpellCheck.IsEnabled = value; }

        public new RadDocument Document
        {
            get => _document;
            set
            {
                _document = value ?? new RadDocument();
                _document.Editor = this;
                base.Document = _document.Flow;
            }
        }

        /// <summary>The formatting at the caret as a span.</summary>
        protected Span CurrentSpanStyle => Span.From(Selection.Start.Parent as System.Windows.Documents.TextElement ?? new System.Windows.Documents.Run());

        internal bool OnCommandExecuting(ICommand command, object parameter)
        {
            var args = new CommandExecutingEventArgs(command, parameter);
            CommandExecuting?.Invoke(this, args);
            return !args.Cancel;
        }

        internal void OnCommandExecuted(ICommand command, object parameter) => CommandExecuted?.Invoke(this, new CommandExecutedEventArgs(command, parameter));

        public void ToggleBold() => Commands.ToggleBoldCommand.Execute(null);
        public void ToggleItalic() => Commands.ToggleItalicCommand.Execute(null);
        public void ToggleUnderline() => Commands.ToggleUnderlineCommand.Execute(null);

        /// <summary>Inserts a field at the caret, showing its result.</summary>
        public void InsertField(Field field)
        {
            _document.CaretPosition.Pointer = CaretPosition;
            new RadDocumentEditor(_document).InsertField(field);
        }

        public void UpdateField(FieldRangeStart fieldStart) => new RadDocumentEditor(_document).UpdateField(fieldStart);

        /// <summary>Shows every field's code or result.</summary>
        public void ChangeAllFieldsDisplayMode(FieldDisplayMode displayMode)
        {
            foreach (var start in _document.EnumerateChildrenOfType<FieldRangeStart>())
            {
                start.Field.DisplayMode = displayMode;
                _document.Render(start, displayMode);
            }
        }
    }
}
