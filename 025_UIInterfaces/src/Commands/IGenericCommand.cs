/*
 * A command built from write-only OnDo and OnUndo delegates. DoCommand returns a value of its
 * argument's own type.
 */
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.Interfaces.Commands;

public interface IGenericCommand : ICommandBase
{
	Action OnDo { set; }
	Action OnUndo { set; }

	TCmd DoCommand<TCmd>(TCmd cmd) where TCmd : ICommandBase;
}
