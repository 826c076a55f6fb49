/*
 * Abstract base for steps that act on splines picked from cross-section cuts in one graphics pane.
 * A spline can be selected only if its cut is not locked and the cut yields a physical toy for the
 * first selected index. On selection, each picked spline is turned into that toy and passed, with
 * its cut, to ActionForExtractedSpline, which subclasses implement. The step repeats after each
 * selection.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting;

public abstract class ExtractNominalFromCutSplinesStep : SelectionStep
{
	/// <summary>
	/// Protected so subclasses can pass the same pane to their copies.
	/// </summary>
	protected readonly IGraphicsPaneViewModel _graphicsPane;

	public ExtractNominalFromCutSplinesStep(IFacade facade, IGraphicsPaneViewModel graphicsPane) : base(facade, () => 
		PromptingStrings.ExtractFeaturesFromCrossSectionCutPrompt)
	{
		_graphicsPane = graphicsPane;
	}

	public override IGraphicsPaneViewModel TargetedGraphicsPaneViewModel => _graphicsPane;

	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.CrossSectionCutComponent;

	protected override bool IsSelectable(CrossSectionCutToySplineSelection splineSelection)
	{
		// Only the first selected index is checked, and First throws if the index list is empty.
		return !splineSelection.CutToy.Locked && splineSelection.CutToy.GetPhysicalToyIfCurveIsValidForFeatureExtraction(splineSelection.SelectedIndices.First()) != null;
	}

	protected override bool RepeatAfterSelection => true;

	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		// The foreach casts each object, so a selection of another type throws.
		foreach (CrossSectionCutToySplineSelection css in selectedObjects)
		{
			var cutParent = css.CutToy;
			// Uses the first index only, matching the check in IsSelectable.
			var uci = css.SelectedIndices.First();
			var toyFromSpline = cutParent.GetPhysicalToyIfCurveIsValidForFeatureExtraction(uci);

			ActionForExtractedSpline(toyFromSpline, cutParent);
		}

		return null;
	}

	protected abstract void ActionForExtractedSpline(PhysicalToy toyFromSpline, CrossSectionCutToy cutParent);
}
