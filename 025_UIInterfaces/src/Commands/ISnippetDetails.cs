namespace UI.Interfaces.Commands;

/// <summary>
/// The script snippets a command logger has recorded; the scripting views read them through
/// their own list type.
/// </summary>
public interface ISnippetDetails
{
}
