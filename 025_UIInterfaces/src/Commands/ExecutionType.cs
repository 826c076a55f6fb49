/*
 * Tells logging whether a command was executed, undone, redone or set.
 */
using GARSALIA.Core;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.Interfaces.Commands;

public enum ExecutionType
{
	Execute,
	Undo,
	Redo,
	Set
}
