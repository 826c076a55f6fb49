/*
 * Builds a command through a delegate when the step begins and blocks until it finishes. The copy
 * shares the delegate, so each run builds its command afresh.
 */
using System;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting;

public class ExecuteCommandStep : PromptStepBase
{
	private readonly Func<ICommandBase> _commandToExecute;

	public ExecuteCommandStep(IFacade facade, Func<ICommandBase> commandToExecute) : base(facade)
	{
		_commandToExecute = commandToExecute;
	}
	
	protected override IPromptStep OnMakeCopy()
	{
		return new ExecuteCommandStep(Facade, _commandToExecute);
	}

	protected override void OnBegin()
	{
		base.OnBegin();
		var cmd = _commandToExecute();
		cmd.Run().Wait();
	}
}
