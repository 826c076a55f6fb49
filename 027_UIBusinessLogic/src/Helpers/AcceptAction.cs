using System;
using System.Threading.Tasks;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Helpers
{
	/// <summary>
	/// Holds the step run on the captured commands when a grouped operation is accepted. Instances
	/// come only from WrapCommands or DoNothing, since the constructor is private.
	/// </summary>
	public class AcceptAction
    {
        private AcceptAction(Func<IRunnerCleaner, Task> action)
        {
            Action = action;
        }

        public Func<IRunnerCleaner, Task> Action { get; }

        /// <summary>
        /// signifies that the commands executed during the operation are to be wrapped into one command by default which will cal the supplied description name.
        /// </summary>
        /// <param name="cmdDescription">this is the description of the delegate or command to be wrapped</param>
        /// <param name="logSingleCommandToScriptRecorder">if assigned, script will log one of these type of commnands avoiding multiple commands naming duplication</param>
        /// <returns></returns>
        public static AcceptAction WrapCommands(string cmdDescription, Type logSingleCommandToScriptRecorder = null)
        {
            // The description is passed as a delegate, so it is read when the wrap happens. A null
            // recorder type means no single-command logging.
            return new AcceptAction(
                async runnerCleaner =>
                    await runnerCleaner.WrapExecutedCommandsOntoDesiredRunner(() => cmdDescription, logSingleCommandToScriptRecorder));
        }

        // signifies that the development of the commnads executes will be dealt with as per usual: all commands are accepted into the Main Runner
        public static readonly AcceptAction DoNothing = new AcceptAction(
            async _ => {});
    }
}
