using BrasaVel.Actions.Base;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace BrasaVel.Actions.PlayActions
{
    /// <summary>
    /// Implements an "action" that adds a play toy to the CMM document
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class IN_AddPlayAction<T> : ScriptingCommandWithFacade<T> where T:class,ICommandBase
    {
        /// <summary>
        /// Sets the mapped set command from the command.
        /// </summary>
        /// <param name="cmd">The command.</param>
        protected override void OnSetThisFromCommand(T cmd)
        {
            // Reading back from a command only records which scripting command reproduces it; no
            // other state is copied.
            MappedSetCommand = GetMappedSetCommand(cmd);
        }

        /// <summary>
        /// Override this method to provide a mapped set command
        /// </summary>
        /// <param name="cmd">The command.</param>
        /// <returns>Mapped set command</returns>
        // ReSharper disable once UnusedParameter.Global
        protected virtual IScriptingCommand GetMappedSetCommand(T cmd)
        {
            // Null means no mapped set command unless a subclass supplies one.
            return null;
        }
        
        /// <summary>
        /// No command is created from this class instance; returns null.
        /// </summary>
        protected override T OnGetCommandFromThis()
        {
            // Returning null means the command is never created from script fields here;
            // subclasses or the mapped set command must cover that.
            return null; // handled outside the command bounds due to the dialog/window annoyance problem
        }
    }
}
