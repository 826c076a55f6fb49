/*
 * A scripting test command whose string constructor alone is marked deprecated, naming
 * HasBeenRemoved. The string and bool constructors both store their argument in the untyped
 * Argname input, and RunTask always throws InvalidOperationException.
 */
using BrasaVel.Actions.Base;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Data.TestClasses
{
	[ScriptTestClass]
	public class IN_TestCommandWithDeprecatedConstructor : ScriptingCommand
	{
		public bool HasBeenRemoved { get; } = true;

		public IN_TestCommandWithDeprecatedConstructor()
		{
		}

		[Deprecated(DeprecationReason.ScriptingApiIsDifferent, "3/25/2025", DeprecationType.Constructor, "HasBeenRemoved")]
		public IN_TestCommandWithDeprecatedConstructor(string argName)
		{
			Argname = argName;
		}

		public IN_TestCommandWithDeprecatedConstructor(bool argName)
		{
			Argname = argName;
		}

		[Input("Test argument, 0, false", 0, false, "", null, -1, false, "", false)]
		public object Argname { get; set; }

		protected override async Task RunTask()
		{
			throw new InvalidOperationException();
		}
	}
}
