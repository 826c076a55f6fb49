namespace UI.BusinessLogic.Commands;

/// <summary>
/// Marks a command that may be run again with the same settings.
/// </summary>
public interface IRepeatableCommand
{
}
