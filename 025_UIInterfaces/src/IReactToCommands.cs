/*
 * A toy view model that returns reaction commands or null and has an after-reactions hook.
 */
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.Interfaces;

public interface IReactToCommands : IToyViewModel
{
	List<ICommandBase>? GetCommandReactionOrNull();

	void AfterReactionsExecuted();
}
