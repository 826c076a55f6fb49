namespace UI.Reporting.Wpf.ViewModels;

/// <summary>
/// Marks the program's own rich-text commands: they record their own undo, so the text box's
/// command handlers leave them alone.
/// </summary>
public interface IGarsaliaRadRichTextCommand
{
}
