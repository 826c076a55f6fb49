/*
 * For each spline picked on a cross-section cut, extracts a feature with
 * ExtractFeatureFromCrossSectionCommand. The nominal, or computed nominal, of the construction it
 * creates is then kept out of ghosting.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting;

public class CreateNewConstructionFromCutSplineStep : ExtractNominalFromCutSplinesStep
{
	public CreateNewConstructionFromCutSplineStep(IFacade facade, IGraphicsPaneViewModel graphicsPane) : base(facade, graphicsPane)
	{
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new CreateNewConstructionFromCutSplineStep(Facade, _graphicsPane);
	}

	protected override void ActionForExtractedSpline(PhysicalToy toyFromSpline, CrossSectionCutToy cutParent)
	{
		var cmd = new ExtractFeatureFromCrossSectionCommand(Facade, cutParent, toyFromSpline);
		cmd.Run().Wait();
		// First throws if none of the newly created cubbies holds a Construction.
		var created = (Construction)cmd.NewCubbiesCreated.Select(cub => cub.GetToy()).First(t => t is Construction);
		var nominal = created.GetNominalOrComputedNominal();
		ToysToExcludeFromGhosting.Add(nominal);
	}
}
