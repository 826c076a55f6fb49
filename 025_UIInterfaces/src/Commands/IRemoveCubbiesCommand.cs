/*
 * A command that carries the Cubby objects it should remove.
 */
using GARSALIA.Data.Framework;
using UI.Interfaces.Commands.Base;

namespace UI.Interfaces.Commands;

public interface IRemoveCubbiesCommand : ICommandBase
{
	IEnumerable<Cubby> ToRemove { get; set; }
}
