/*
 * Exposes the list of commands an implementer offers for script recording.
 */
namespace UI.Interfaces.Commands.Base;

public interface ILogInternalCommand
{
	List<ICommandBase> CommandsToScriptRecord { get; }
}
