/*
 * Adds an empty cloud-to-cloud alignment toy to the building under a fixed localized name. The toy
 * is registered for undo and a dirt sweep is requested. The command never blocks execution and
 * takes no input in Do.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Fitting;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Instruments;

public class AddCloudToCloudAlignmentCommand : CommandWithToyResult<CloudToCloudAlignmentToy>, ICreateFeatureThatMightNeedToBeGrouped
{
	public List<BestFitPoint> GuidePoints { get; set; }

	/// <summary>
	/// A null result means the command can always run; no lock or input check is made.
	/// </summary>
	public override Exception CanExecuteException => null;

	public AddCloudToCloudAlignmentCommand(IFacade facade)
		: base(facade)
	{
	}

	public override void Do(CancellationToken cancelToken = default(CancellationToken))
	{
		// The toy wraps a freshly made AlignmentCloudToCloud; GuidePoints is not read here.
		CloudToCloudAlignmentToy align = new CloudToCloudAlignmentToy(new AlignmentCloudToCloud());
		Cubby alignCloudCubby = base.Facade.Building.AddToy(CommandStrings.Cloud_to_Cloud_Alignment, align);
		// Registering the cubby lets the base undo remove the toy again.
		AddToUndo(alignCloudCubby, cancelToken);
		RequestDirtSweep();
	}

	public override string Description
	{
		get
		{
			return CommandStrings.Add_Cloud_to_Cloud_Alignment;
		}
		set
		{
		}
	}

	public GroupNodeName GroupType => GroupNodeName.Alignments;
}
