/*
 * Runs when the user must pick which GDT check on the chosen feature drives the datum alignment.
 * It reads the bucket that the earlier step stored in WorkflowInformation and filters that
 * bucket's checks with AlignmentDatum.ValidForDatumAlignment. With exactly one valid check, that
 * check is used at once; with several, a blocking dialog asks the user. The result is applied by
 * running SetAlignmentDatumCheckCommand synchronously.
 */
using System;
using System.Linq;
using UI.BusinessLogic.Commands.GDT;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Prompting.DatumAlignment;

public class SelectGdtCheckForAlignmentStep : PromptStepBase
{
	private readonly WorkflowInformation _info;

	public SelectGdtCheckForAlignmentStep(IFacade facade, WorkflowInformation info) : base(facade)
	{
		_info = info;
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new SelectGdtCheckForAlignmentStep(Facade, _info);
	}

	protected override void OnBegin()
	{
		// FeatureWithChecks must be set before this step begins, because it is dereferenced at
		// once.
		var seed = _info.FeatureWithChecks;

		var gdtBucket = seed.GetGDTBucket();
		if (gdtBucket == null)
			return;

		var validChecks = gdtBucket.GetChildToysAndDrillContainers()
		                           .OfType<GDTCheckToy>()
		                           .Where(AlignmentDatum.ValidForDatumAlignment)
		                           .ToList();

		// The earlier step offered only features with a valid check, so an empty list here throws
		// rather than silently doing nothing.
		if (!validChecks.Any())
			throw new InvalidOperationException();

		var selection = validChecks.First();

		// More than one? Show modal
		if (validChecks.Count > 1)
		{
			var modal = new SelectGdtCheckDialogViewModel(Facade, validChecks, seed);
			// Show is waited on synchronously, so OnBegin does not continue until the dialog
			// closes; a cancel leaves the alignment unchanged.
			modal.Show().Wait();

			if (modal.WasCancelled || modal.SelectedCheck == null)
				return;

			selection = modal.SelectedCheck;
		}

		// DatumAlignment is read through its getter at this point, so the command gets whatever
		// alignment the delegate returns now.
		var newInfo = new SetAlignmentDatumCheckCommand(Facade, _info.DatumAlignment, selection);
		newInfo.Run()
		       .Wait();
	}
}
