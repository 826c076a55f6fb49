/*
 * Pairs a command with the ExecutionType it ran under.
 */
namespace UI.Interfaces.Commands.Base;

public interface ILoggableCommand
{
	ExecutionType ExecutionType { get; }
	ICommandBase Command { get; }
}
