/*
 * A command that carries the Toy objects it should remove.
 */
using GARSALIA.Data.Framework;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.Interfaces.Commands;

public interface IRemoveToysCommand : ICommandBase
{
	IEnumerable<Toy> ToRemove { get; set; }
}
