/*
 * Prompts for a toy whose computed results can be deviation-colored and stores the chosen toy in
 * the holder. The checks run in order. A toy that is not IComputable is rejected first, even if it
 * is a CrossSectionAnalysis. An output of a cross-section analysis is rejected next, and any other
 * CrossSectionAnalysis is accepted.
 */
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Managers;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace UI.BusinessLogic.Prompting.Steps;

public class SelectColorizedOutputStep : SelectionStep
{
	private readonly ToyHolder<MetrologyBuildingToy> _holder;

	public SelectColorizedOutputStep(IFacade facade, ToyHolder<MetrologyBuildingToy> holder, string promptText)
		: base(facade, () => promptText)
	{
		_holder = holder;
	}

	protected override IPromptStep OnMakeCopy() => new SelectColorizedOutputStep(Facade, _holder, PromptText);

	protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
	{
		if (toy is not IComputable computable)
		{
			return false;
		}
		// Because this test comes before the one below, a toy that is itself a
		// CrossSectionAnalysis but is also output by one is still rejected.
		if (toy is ICanBeComputableOutput output && output.MyComputable is CrossSectionAnalysis)
		{
			return false;
		}
		if (toy is CrossSectionAnalysis)
		{
			return true;
		}
		var outputs = computable.GetPrescribedOutputs();	// excludes computations that make no sense for deviation coloring
		// Example: prescribed outputs that are empty or contain only excludable kinds give false;
		// a single GeometricTolerance among them gives true.
		if (!outputs.Any() || !outputs.Where(o =>
		{
			switch (o)
			{
				case PrescribedChild.Construction:
				case PrescribedChild.GeometricDimension:
				case PrescribedChild.GeometricTolerance:
				case PrescribedChild.GDTGeometricDimension:
				case PrescribedChild.GDTGeometricTolerance:
					return true;	// NOT excludable
			}
			return false;	// excludable
		}).Any())
		{
			return false;
		}
		return true;
	}

	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;
	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		// Only the first selection is used; a toy that is not a MetrologyBuildingToy sets the
		// holder to null through the as cast.
		_holder.Toy = ((IToyViewModel)selectedObjects[0]).GetToy() as MetrologyBuildingToy;
		return null;
	}
}
