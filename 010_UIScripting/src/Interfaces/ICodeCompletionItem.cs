/*
 * Describes one code-completion entry: its inserted text, display content and description as
 * untyped objects, and a read-only priority.
 */
namespace UI.Scripting.Interfaces
{
    public interface ICodeCompletionItem
    {
        string Text
        {
            get;
            set;
        }

        object Content
        {
            get;
            set;
        }

        object Description
        {
            get;
            set;
        }

        double Priority
        {
            get;
        }
    }
}
