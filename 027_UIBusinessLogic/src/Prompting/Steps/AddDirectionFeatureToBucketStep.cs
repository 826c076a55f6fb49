/*
 * A selection step that adds a direction feature to the GDT checks supplied by a delegate. It
 * offers only physical toys that implement IDirection with a valid direction. It excludes toys
 * that AmbiguityResolver finds already in, or matched to, the checks' direction-feature buckets,
 * and the constructions that hold the checks. The chosen toys are passed to
 * AddGDTDirectionFeaturesCommand. RepeatAfterSelection is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands.GDT;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;

namespace UI.BusinessLogic.Prompting.Steps;

public class AddDirectionFeatureToBucketStep : SelectionStep
{
	/// <summary>
	/// The delegate is called again on every IsSelectable test and once more in OnSelected, so the
	/// list of checks is always current.
	/// </summary>
	private readonly Func<List<GDTCheckToy>> _checkToys;

	public AddDirectionFeatureToBucketStep(IFacade facade, Func<List<GDTCheckToy>> checkToys, Func<string> promptText) : base(facade, promptText)
	{
		_checkToys = checkToys;
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new AddDirectionFeatureToBucketStep(Facade, _checkToys, _promptText);
	}

	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

	protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
	protected override bool RepeatAfterSelection => false;

	protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
	{
		if (toy is not PhysicalToy)
			return false;

		// Two exclusion sets are built from every check: direction-feature buckets that already
		// exist, and the constructions linked to each check.
		var existingBuckets = new List<GARSALIA.Data.Framework.Toy>();
		var constructionsLinkedFromGdt = new List<GARSALIA.Data.Framework.Toy>();

		foreach (var checkToy in _checkToys())
		{
			if (checkToy.GetDirectionFeaturesBucket() is { } existingBucket)
				existingBuckets.Add(existingBucket);

			if (checkToy.GetFirstGDTBucketHolder() is Construction construction)
			{
				// The actual and, when there is one, the nominal or computed nominal of the
				// holding construction are both excluded. This way neither form of the
				// construction a check belongs to can become its own direction feature.
				constructionsLinkedFromGdt.Add(construction.GetActual());

				if (construction.GetNominalOrComputedNominal() is { } nominal)
					constructionsLinkedFromGdt.Add(nominal);
			}
		}

		if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(existingBuckets, toy))
			return false;

		if (constructionsLinkedFromGdt.Contains(toy))
			return false;

		// Only a toy that implements IDirection and whose direction is valid passes this final
		// test.
		return toy is IDirection direction3d && direction3d.GetDirection()
		                                                   .IsValid();
	}


	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		// Each selected toy is replaced by its first holder, and toys without a holder are dropped
		// before the command runs.
		var selectedFeatures = selectedObjects
		   .Cast<IToyViewModel>()
		   .Select(tvm => tvm.GetToy()
		                     .GetFirstHolderOfMe())
		   .Where(t => t != null)
		   .ToList();

		var command = new AddGDTDirectionFeaturesCommand(Facade, _checkToys(), selectedFeatures);
		command.Run()
		       .Wait();

		return null;
	}
}
