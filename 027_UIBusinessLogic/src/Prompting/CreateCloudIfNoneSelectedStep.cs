/*
 * Makes sure an alignment has input. If the alignment's actual input bucket already has children,
 * nothing happens. Otherwise a new cloud is created under the building's data node holder, and
 * that cloud's holder is copied into the bucket.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting;

public class CreateCloudIfNoneSelectedStep : PromptStepBase
{
	private readonly Func<Alignment> _toy;

	public CreateCloudIfNoneSelectedStep(IFacade facade, Func<Alignment> toy) : base(facade)
	{
		_toy = toy;
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new CreateCloudIfNoneSelectedStep(Facade, _toy);
	}

	protected override void OnBegin()
	{
		base.OnBegin();
		// The alignment delegate is evaluated when the step begins, not when the step is built.
		var align = _toy();

		if (align.GetActualInputBucket( false).Children.Any())
			return;

		var cmd = new CreateCloudCommand(Facade, Facade.Building.DataNode.GetFirstHolderOfMe());
		cmd.Run().Wait();

		var cloud = cmd.NewToy.GetFirstHolderOfMe();
		var copy = new CopyCommand(Facade, cloud.Yield(), align.GetActualInputBucket(false));
		copy.Run().Wait();
	}
}
