/*
 * An undo/redo runner with an optional hook that callers must check for null.
 */
using GARSALIA.Core;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.Interfaces.Commands.Base;

public interface IQueuedCommandRunner : IUndoRedoCommandRunner
{
    IManipulateCommandsToProvideUserExperience? ManipulateCommandsToProvideUserExperience { get; }
}
