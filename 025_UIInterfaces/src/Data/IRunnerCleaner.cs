/*
 * Moves already executed commands onto the desired runner under a given name, with optional script
 * logging, or undoes those commands.
 */
namespace UI.Interfaces.Data;

using System;
using System.Threading.Tasks;
using global::UI.Data.Data;

public interface IRunnerCleaner
{
    Task WrapExecutedCommandsOntoDesiredRunner(Func<string> cmdName, Type logSingleCommandToScriptRecorder=null);
    void UndoExecutedCommands();
}
