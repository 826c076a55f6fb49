/*
 * Lets the user move the anchor of one or more drawing callouts by pointing at an object offered
 * as a target by the callouts' data toys. The constructor resolves the view models and gathers the
 * target options. OnBegin saves each callout's current custom anchor and, on the dispatcher, puts
 * the drawing window into edit mode. Hovering previews the pointer position as the anchor. Cleanup
 * restores the saved anchors. A selection restores them and then runs the reposition command with
 * the last mouse point.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Graphics;
using UI.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.BusinessLogic.Prompting.Steps;

public class RepositionDrawingCalloutAnchorStep : SelectionStep
{
	private readonly List<DrawingCallout> _callouts;
	private readonly List<ICalloutProvider> _targetOptions;
	private readonly List<DrawingCalloutToyViewModel> _coVms;
	private readonly IGraphicsPaneViewModel _paneVm;
	/// <summary>
	/// Index-matched to _coVms. It is null before OnBegin and after a selection, and OnCleanup uses
	/// that to decide whether to restore.
	/// </summary>
	private List<NVector3> _originalAnchorPositions;


	public RepositionDrawingCalloutAnchorStep(IFacade facade, List<DrawingCallout> callouts)
		: base(facade, () => PromptingStrings.RepositionAnchorPrompt)
	{
		_callouts = callouts;
		_coVms = callouts.Select(co => (DrawingCalloutToyViewModel)Facade.ViewModelManager.ViewModelForToy(co)).ToList();
		// The pane comes from the first callout only, so an empty callout list throws here, and
		// all callouts are driven in that one pane.
		_paneVm = _coVms[0].GraphicalViewToyViewModel.GraphicsPaneViewModel;
		var dsToys = callouts.Select(co => co.GetCalloutToy().GetData());
		// The targets are the union of the TargetOptions of each callout's data-toy view model;
		// IsSelectable compares toy view models against this list.
		_targetOptions = dsToys.SelectMany(t => ((ICalloutProvider)Facade.ViewModelManager.ViewModelForToy(t)).CalloutInfo.TargetOptions()).ToList();
	}

	public override IGraphicsPaneViewModel TargetedGraphicsPaneViewModel => _paneVm;
	protected override IPromptStep OnMakeCopy() => new RepositionDrawingCalloutAnchorStep(Facade, _callouts);

	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

	protected override bool HighlightOnHoverEnter => false;
	public override bool SendMouseMoveEventsInObjectMode => true;

	protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy) => _targetOptions.Contains(Facade.ViewModelManager.ViewModelForToy(toy));

	protected override void OnBegin()
	{
		_originalAnchorPositions = _coVms.Select(covm => covm.CustomAnchorPosition).ToList();
		var dwgMgr = GarsaliaLightVmBase.Injector.GetInstance<IDrawingManager>();
		GarsaliaLightVmBase.Dispatcher.Invoke(() =>
		{
			var dwgVm = dwgMgr.FindExistingWindow().InterfacedViewModel;
			dwgVm.PrepareForGraphicsPrompt();
			var graphicalVm = _coVms[0].GraphicalViewToyViewModel;
			dwgVm.EnableEditMode(graphicalVm);
		});
	}

	protected override void OnMouseEnter(IToyViewModel toyViewModel)
	{
		// Every callout gets the same pane point, and SetAnchors redraws the anchors so the
		// preview follows the pointer at once.
		var pos = TargetedGraphicsPaneViewModel.LastMousePoint;
		foreach (var covm in _coVms)
		{
			covm.CustomAnchorPosition = pos;
			covm.SetAnchors();	// update anchors recursively with new custom anchor position
		}
	}

	protected override void OnMouseLoiter(IToyViewModel toyViewModel)
	{
		// Because mouse-move events are sent in object mode, loitering repeats the preview so the
		// anchor keeps tracking the pointer over the same target.
		OnMouseEnter(toyViewModel);
	}

	protected override void OnCleanup()
	{
		// Restores the anchors only if the step ends without a selection; OnSelected clears the
		// list, so this restore is skipped after a selection.
		if (_originalAnchorPositions != null)
		{
			for (int i = 0; i < _coVms.Count; i++)
			{
				var covm = _coVms[i];
				covm.CustomAnchorPosition = _originalAnchorPositions[i];
				covm.SetAnchors();
			}
		}
		var dwgMgr = GarsaliaLightVmBase.Injector.GetInstance<IDrawingManager>();
		GarsaliaLightVmBase.Dispatcher.Invoke(() => dwgMgr.FindExistingWindow().InterfacedViewModel.CleanupAfterGraphicsPrompt());
		base.OnCleanup();
	}

	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		// we don't need to call the magic we used during mouse enter (we've got the right values already), but we should put the original values back on the view model
		for (int i = 0; i < _coVms.Count; i++)
		{
			var covm = _coVms[i];
			covm.CustomAnchorPosition = _originalAnchorPositions[i];
		}
		_originalAnchorPositions = null;	// for memory management purposes

		// The command receives the last mouse point, not the view-model values, which were just
		// reset to the originals.
		var cmd = new RepositionDrawingCalloutAnchorCommand(Facade, _callouts, TargetedGraphicsPaneViewModel.LastMousePoint);
		cmd.Run().Wait();

		return null;
	}

}
