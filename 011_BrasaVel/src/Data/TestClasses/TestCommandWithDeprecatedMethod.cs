/*
 * A scripting test command exposing one scriptable method, CommandMethod, which is marked
 * deprecated and has an empty body. RunTask throws InvalidOperationException.
 */
using BrasaVel.Actions.Base;
using System;
using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Data.TestClasses
{
    [ScriptTestClass]
	public class TestCommandWithDeprecatedMethod : ScriptingCommand
	{
		protected override async Task RunTask()
		{
			throw new InvalidOperationException();
		}

		[Deprecated(DeprecationReason.ScriptingApiIsDifferent, "3/25/2025", DeprecationType.Method, "Updated CommandMethod method")]
		[ScriptableMethod("Test method with deprecation", false)]
		public void CommandMethod()
		{
		}
	}
}
