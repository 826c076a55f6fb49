// Stand-in for Telerik's rich-text editor commands (Telerik.Windows.Documents.RichTextBoxCommands): each command changes the
// formatting of the box's selection and remembers the last value it saw in a private lastValue field.
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Layout;

namespace Telerik.Windows.Documents.RichTextBoxCommands
{
    public class CommandExecutingEventArgs : EventArgs
    {
        public CommandExecutingEventArgs(ICommand command, object commandParameter)
        {
            Command = command;
            CommandParameter = commandParameter;
        }

        public ICommand Command { get; }
        public object CommandParameter { get; }
        public bool Cancel { get; set; }
    }

    public class CommandExecutedEventArgs : EventArgs
    {
        public CommandExecutedEventArgs(ICommand command, object commandParameter)
        {
            Command = command;
            CommandParameter = commandParameter;
        }

        public ICommand Command { get; }
        public object CommandParameter { get; }
    }

    /// <summary>A command of a rich text box: raises the box's CommandExecuting and CommandExecuted around its work.</summary>
    public abstract class RichTextBoxCommandBase : ICommand
    {
        protected RichTextBoxCommandBase(RadRichTextBox editor)
        {
            AssociatedRichTextBox = editor;
        }

        public RadRichTextBox AssociatedRichTextBox { get; }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public virtual bool CanExecute(object parameter) => AssociatedRichTextBox != null && !AssociatedRichTextBox.IsReadOnly;

        public void Execute(object parameter)
        {
            if (!CanExecute(parameter) || !AssociatedRichTextBox.OnCommandExecuting(this, parameter)) return;
            ExecuteOverride(parameter);
            AssociatedRichTextBox.OnCommandExecuted(this, parameter);
        }

        protected abstract void ExecuteOverride(object parameter);

        internal void Apply(DependencyProperty property, object value) => AssociatedRichTextBox.Selection.ApplyPropertyValue(property, value);

        internal object Read(DependencyProperty property) => AssociatedRichTextBox.Selection.GetPropertyValue(property);
    }

    public abstract class ToggleCommandBase : RichTextBoxCommandBase
    {
        protected ToggleCommandBase(RadRichTextBox editor) : base(editor)
        {
        }

        protected abstract bool GetToggleState();
    }

    public class ToggleBoldCommand : ToggleCommandBase
    {
        public ToggleBoldCommand(RadRichTextBox editor) : base(editor)
        {
        }

        protected override bool GetToggleState() => Read(TextElement.FontWeightProperty) is FontWeight w && w == FontWeights.Bold;
        protected override void ExecuteOverride(object parameter) => Apply(TextElement.FontWeightProperty, GetToggleState() ? FontWeights.Normal : FontWeights.Bold);
    }

    public class ToggleItalicCommand : ToggleCommandBase
    {
        public ToggleItalicCommand(RadRichTextBox editor) : base(editor)
        {
        }

        protected override bool GetToggleState() => Read(TextElement.FontStyleProperty) is FontStyle s && s == FontStyles.Italic;
        protected override void ExecuteOverride(object parameter) => Apply(TextElement.FontStyleProperty, GetToggleState() ? FontStyles.Normal : FontStyles.Italic);
    }

    public class ToggleUnderlineCommand : ToggleCommandBase
    {
        public ToggleUnderlineCommand(RadRichTextBox editor) : base(editor)
        {
        }

        protected override bool GetToggleState() => Read(Inline.TextDecorationsProperty) is TextDecorationCollection d && d.Count > 0;
        protected override void ExecuteOverride(object parameter) => Apply(Inline.TextDecorationsProperty, GetToggleState() ? null : TextDecorations.Underline);
    }

    public class ChangeFontSizeCommand : RichTextBoxCommandBase
    {
        private double lastValue = double.MaxValue;

        public ChangeFontSizeCommand(RadRichTextBox editor) : base(editor)
        {
            editor.SelectionChanged += (s, e) => lastValue = Read(TextElement.FontSizeProperty) is double d ? d : double.MaxValue;
        }

        protected override void ExecuteOverride(object parameter)
        {
            if (!double.TryParse(parameter?.ToString(), out double size)) return;
            Apply(TextElement.FontSizeProperty, size);
            lastValue = size;
        }
    }

    public class ChangeFontFamilyCommand : RichTextBoxCommandBase
    {
        private FontFamily lastValue;

        public ChangeFontFamilyCommand(RadRichTextBox editor) : base(editor)
        {
            editor.SelectionChanged += (s, e) => lastValue = Read(TextElement.FontFamilyProperty) as FontFamily;
        }

        protected override void ExecuteOverride(object parameter)
        {
            var family = parameter as FontFamily ?? (parameter is string name ? new FontFamily(name) : null);
            if (family == null) return;
            Apply(TextElement.FontFamilyProperty, family);
            lastValue = family;
        }
    }

    public class ChangeFontForeColorCommand : RichTextBoxCommandBase
    {
        public ChangeFontForeColorCommand(RadRichTextBox editor) : base(editor)
        {
        }

        protected override void ExecuteOverride(object parameter)
        {
            if (parameter is Color color) Apply(TextElement.ForegroundProperty, new SolidColorBrush(color));
        }
    }

    public class ChangeTextAlignmentCommand : RichTextBoxCommandBase
    {
        private RadTextAlignment? lastValue;

        public ChangeTextAlignmentCommand(RadRichTextBox editor) : base(editor)
        {
            editor.SelectionChanged += (s, e) => lastValue = Read(Block.TextAlignmentProperty) is TextAlignment a ? FromWpf(a) : null;
        }

        public static bool TryConvertCommandParameter(object parameter, out RadTextAlignment alignment)
        {
            if (parameter is RadTextAlignment a)
            {
                alignment = a;
                return true;
            }
            return Enum.TryParse(parameter?.ToString(), true, out alignment);
        }

        protected override void ExecuteOverride(object parameter)
        {
            if (!TryConvertCommandParameter(parameter, out var alignment)) return;
            Apply(Block.TextAlignmentProperty, (TextAlignment)Enum.Parse(typeof(TextAlignment), alignment.ToString()));
            lastValue = alignment;
        }

        private static RadTextAlignment FromWpf(TextAlignment a) => (RadTextAlignment)Enum.Parse(typeof(RadTextAlignment), a.ToString());
    }
}
