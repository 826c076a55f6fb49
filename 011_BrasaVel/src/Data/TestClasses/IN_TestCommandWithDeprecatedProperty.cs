/*
 * A scripting test command whose always-true IsDeprecated output is marked deprecated in favor of
 * HasBeenOverridden, which is also always true. RunTask throws InvalidOperationException.
 */
using BrasaVel.Actions.Base;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Data.TestClasses
{
	[ScriptTestClass]
	public class IN_TestCommandWithDeprecatedProperty : ScriptingCommand
	{
		[Deprecated(DeprecationReason.DeprecatedInFavorOfSomethingElse, "3/25/2025", DeprecationType.Property, "HasBeenOverridden")]
		[Output("Whether command is deprecated", null, false)]
		public bool IsDeprecated { get; } = true;

		public bool HasBeenOverridden { get; } = true;

		protected override async Task RunTask()
		{
			throw new InvalidOperationException();
		}
	}
}
