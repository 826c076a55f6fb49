/*
 * A selection step for choosing a feature to align a datum to. It accepts only objects whose GDT
 * bucket holds at least one GDT check that AlignmentDatum.ValidForDatumAlignment accepts. The
 * chosen bucket goes into the shared WorkflowInformation, and the step then yields a
 * SelectGdtCheckForAlignmentStep built on the same info object, which reads that bucket when it
 * begins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting.DatumAlignment;

public class SelectFeatureWithGdtChecksStep : SelectionStep
{
	private readonly WorkflowInformation _info;

	public SelectFeatureWithGdtChecksStep(IFacade facade, WorkflowInformation info) : base(facade, () => Strings.Select_Feature_With_GDT_Checks)
	{
		_info = info;
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new SelectFeatureWithGdtChecksStep(Facade, _info);
	}

	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;


	/// <summary>
	/// A toy is rejected when it does not implement IGDTBucket or when its GetGDTBucket returns
	/// null, so a feature that has no bucket is never offered.
	/// </summary>
	protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
	{
		if (toy is not IGDTBucket bucket)
			return false;

		var gdtBucket = bucket.GetGDTBucket();

		if (gdtBucket == null)
			return false;

		// Selectable only if the feature has a GDT check usable
		// as a datum alignment check.
		return gdtBucket.GetChildToysAndDrillContainers()
		                .OfType<GDTCheckToy>()
		                .ToList()
		                .Any(AlignmentDatum.ValidForDatumAlignment);
	}

	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		if (!selectedObjects.Any())
			return null;
		
		// Only the first selected object is used; any others are ignored.
		var selection = selectedObjects.First() as IToyViewModel;

		if (selection?.GetToy() is not IGDTBucket bucket)
			return null;

		// Stash the chosen feature for later steps.
		_info.FeatureWithChecks = bucket;

		// Continue the datum-alignment wizard
		return new SelectGdtCheckForAlignmentStep(Facade, _info)
		   .Yield();
	}
}
