/*
 * For each spline picked on a cross-section cut, runs SetNominalCommand to set the toy taken from
 * that spline as the nominal of the given constructions, blocking until the command finishes. The
 * cut parent is not used.
 */
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting;

public class SetNominalFromCutSplineStep : ExtractNominalFromCutSplinesStep
{
	/// <summary>
	/// Passed unchanged to copies, so all copies update the same constructions.
	/// </summary>
	private readonly IEnumerable<Construction> _constructionsToUpdate;

	public SetNominalFromCutSplineStep(IFacade facade, IGraphicsPaneViewModel graphicsPane, IEnumerable<Construction> constructionsToUpdate) : base(facade, graphicsPane)
	{
		_constructionsToUpdate = constructionsToUpdate;
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new SetNominalFromCutSplineStep(Facade, _graphicsPane, _constructionsToUpdate);
	}
	
	protected override void ActionForExtractedSpline(PhysicalToy toyFromSpline, CrossSectionCutToy cutParent)
	{
		var cmd = new SetNominalCommand(Facade, _constructionsToUpdate, toyFromSpline);
		cmd.Run().Wait();
	}
}
