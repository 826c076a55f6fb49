/*
 * A command whose outcome can be read back as a Toy through GetToy.
 */
using GARSALIA.Data.Framework;

namespace UI.Interfaces.Commands.Base;
public interface ICommandWithToyResult : ICommandBase
{
	Toy GetToy();
}
