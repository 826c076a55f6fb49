// Stand-in for Telerik's rich-text UI pieces (Telerik.Windows.Documents.UI): the caret, its factory and the layers builder.
using System.Windows.Controls;
using System.Windows.Input;

namespace Telerik.Windows.Documents.UI
{
    public class TextInsertedEventArgs : EventArgs
    {
        public TextInsertedEventArgs(string text, bool isComposition, bool isCompositionUpdate)
        {
            Text = text;
            IsComposition = isComposition;
            IsCompositionUpdate = isCompositionUpdate;
        }

        public string Text { get; }
        public bool IsComposition { get; }
        public bool IsCompositionUpdate { get; }
    }

    /// <summary>The caret: turns keyboard text input into TextInserted events.</summary>
    public class Caret : Control
    {
        public event EventHandler<TextInsertedEventArgs> TextInserted;

        protected virtual void OnTextInputStart(object sender, TextCompositionEventArgs e) => OnTextInserted(sender, new TextInsertedEventArgs(e.Text, true, false));

        protected virtual void OnTextInputUpdate(object sender, TextCompositionEventArgs e) => OnTextInserted(sender, new TextInsertedEventArgs(e.Text, true, true));

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            OnTextInserted(this, new TextInsertedEventArgs(e.Text, false, false));
        }

        protected void OnTextInserted(object sender, TextInsertedEventArgs e) => TextInserted?.Invoke(sender, e);
    }

    public interface ICaretFactory
    {
        Caret CreateCaret();
    }
}

namespace Telerik.Windows.Documents.UI.Layers
{
    /// <summary>Builds the decoration layers of a rich text box's pages (none in this stand-in).</summary>
    public class UILayersBuilder
    {
    }
}
