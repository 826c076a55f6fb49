/*
 * A scripting test command deprecated as a whole. RunTask has no await and throws
 * InvalidOperationException, so running it always fails through the returned task.
 */
using UI.BusinessLogic.Scripting;
using Task = System.Threading.Tasks.Task;
using System;
using BrasaVel.Actions.Base;

namespace BrasaVel.Data.TestClasses
{
    [ScriptTestClass]
    [Deprecated(DeprecationReason.ScriptingApiIsDifferent,
        "3/25/2025",
        DeprecationType.Command,
        "DeprecatedTestCommand")]
    public class DeprecatedTestCommand : ScriptingCommand
    {
        protected override async Task RunTask()
        {
			throw new InvalidOperationException();
		}
	}
}
