/*
 * When the step begins, it runs an AddQuickComparisonCommand with an empty toy list and waits for
 * it to finish. It then stores the command's NewToy in the holder, which copies made by OnMakeCopy
 * share.
 */
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;

namespace UI.BusinessLogic.Prompting.Steps.Comparison;

public class AddQuickComparisonStep : PromptStepBase
{
	protected readonly ToyHolder<ComparisonToy> _holder;

	public AddQuickComparisonStep(IFacade facade, ToyHolder<ComparisonToy> holder)
		: base(facade)
    {
		_holder = holder;
	}

	protected override IPromptStep OnMakeCopy() => new AddQuickComparisonStep(Facade, _holder);

	protected override void OnBegin()
	{
		var cmd = new AddQuickComparisonCommand(Facade, new List<GARSALIA.Data.Framework.Toy>());
		cmd.Run().Wait();
		_holder.Toy = cmd.NewToy;
	}
}
