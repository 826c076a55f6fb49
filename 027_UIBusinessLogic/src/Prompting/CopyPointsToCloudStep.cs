/*
 * A selection step that takes individual points picked from one or more clouds and passes them to
 * CreateCloudFromPointsCommand. Only cloud components can be selected, several at once, and both
 * click and geometry selection are switched to return individual points instead of whole clouds.
 * The parent cubbies are read from a delegate at selection time.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting;

public class CopyPointsToCloudStep : SelectionStep
{
	public Func<List<Cubby>> ParentCubbies { get; set; }

    public CopyPointsToCloudStep(IFacade facade, string promptText) : base(facade, () => promptText) { }

	protected override IPromptStep OnMakeCopy()
	{
		// The copy shares the same ParentCubbies delegate, so it also resolves the parents only
		// when a selection is made.
		return new CopyPointsToCloudStep(Facade, PromptText) { ParentCubbies = ParentCubbies };
	}

	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.CloudComponent;
	
	public override bool AllowMultipleSelection => true;
	
	public override SelectionModeFeatures MouseClickSelectionFeatures
	{
		get
		{
			var v = base.MouseClickSelectionFeatures;
			v.CloudSelectionReturnIndividualPoints = true;
			return v;
		}
	}
	
	public override SelectionModeFeatures MouseGeomSelectionFeatures
	{
		get
		{
			var v = base.MouseGeomSelectionFeatures;
			v.CloudSelectionReturnIndividualPoints = true;
			return v;
		}
	}
	
	public override bool IsToyValidForComponentSelection(Toy toy)
	{
		return toy is Cloud;
	}
	
	protected override bool IsSelectable(CloudSelection cloudSelection)
	{
		return true;
	}

	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		// Objects that are not CloudSelection are dropped, and if none remain no command runs.
		var selections = selectedObjects.OfType<CloudSelection>().ToList();
		if (selections.Any())
		{
			// If ParentCubbies is null, the command receives null instead of a parent list.
			var cmd = new CreateCloudFromPointsCommand(Facade, selections, ParentCubbies?.Invoke());
			// Wait blocks this step until the command's task completes.
			cmd.Run().Wait();
		}
		return null;
	}
}
