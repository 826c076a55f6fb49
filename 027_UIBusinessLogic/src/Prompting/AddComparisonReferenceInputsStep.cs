/*
 * Prompt step that adds reference inputs to a set of comparisons, accepting both whole objects and
 * single CAD faces, with several picked at once. Selected CAD faces become a new CAD toy that is
 * moved into each comparison's reference bucket and then hidden. Selected objects have their first
 * holders copied into the same bucket. The static SelectableForComparison check is shared with the
 * actual-inputs step, which passes its own predicate and comparison list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Logging;
using GARSALIA.CAD;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.GraphicsPanes;
using GARSALIA.Graphics;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
	public class AddComparisonReferenceInputsStep : SelectionStep
	{
		readonly Func<IEnumerable<ComparisonToy>> _comparisonsFunc;

		public AddComparisonReferenceInputsStep(IFacade facade, Func<IEnumerable<ComparisonToy>> comparisonsFunc)
			:
			base(facade, () => PromptingStrings.SelectComparisonReferencesPrompt)
		{
			_comparisonsFunc = comparisonsFunc;
		}

        protected override IPromptStep OnMakeCopy()
        {
            return new AddComparisonReferenceInputsStep(Facade, _comparisonsFunc);
		}

		public override SelectionManager.SelectionModes AllowedSelectionModes =>
			SelectionManager.SelectionModes.Object | SelectionManager.SelectionModes.CADComponent;

		public override bool AllowMultipleSelection => true;

		public override SelectionModeFeatures MouseGeomSelectionFeatures
		{
			get
			{
				// Geometric selection starts from the base features but skips points and CAD edges
				// and picks only visible geometry.
				var retval = base.MouseGeomSelectionFeatures;
				retval.PointSelection = false;
				retval.IgnoreCADEdges = true;
				retval.GeomSelectOnlyVisible = true;
				return retval;
			}
		}

		protected override AmbiguityResolutionBehavior BasicPromptingBehaviors =>
			AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions |
			AmbiguityResolutionBehavior.ProvideMeshMakerAndMeshAsOptions;

		protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors =>
			BasicPromptingBehaviors;

		protected override bool IsSelectable(Toy toy)
		{
			// Only projection targets and drillable containers qualify; anything else is rejected
			// before the comparison check.
			if (!(toy is IProjectionTarget) && !(toy is IDrillableContainer))
			{
				return false;
			}

			return SelectableForComparison(IsObjectSelectable, _comparisonsFunc, toy);
		}

		protected override bool IsSelectable(CadComponentSelection cadSelection)
		{
			// A CAD pick is accepted only when its sub-entity is a face; edges and other entity
			// types are refused.
			return cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.Face;
		}

		public static bool SelectableForComparison(Predicate<Toy> isSelectable, Func<IEnumerable<ComparisonToy>> getComparisons, Toy toy)
		{
			// A container qualifies only if every child and nested container passes the caller's
			// predicate. One failing child rejects the whole container, while an empty container
			// passes this loop.
			if (toy is IDrillableContainer)
			{
				foreach (var child in toy.GetChildToysAndDrillContainers())
				{
					if (!isSelectable.Invoke(child))
					{
						return false;
					}
				}
			}
			// The toy is refused when the resolver finds it, as counterpart or candidate, already
			// present in the buckets of all the comparisons.
			return !AmbiguityResolver.IsCounterpartOrCandidateAlreadyInAllBuckets(getComparisons(), toy);
		}

		protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
		{
			// The whole body runs once per comparison. With two comparisons, the same faces are
			// turned into two separate CAD toys, one for each reference bucket.
			foreach (var c in _comparisonsFunc())
			{
				var bucket = c.GetReferenceBucket();

                var cadSelections = selectedObjects.OfType<ICadComponentSelection>().ToList();

                if (cadSelections.Any())
                {
                    var createCadCommand = new CreateCadToyFromFacesCommand(Facade, cadSelections.Select(c => c.ComponentInfo), hideOriginCadToys: false);
                    // FirstNewCubbyCreated is read right after this, so creation must have
                    // completed first.
                    createCadCommand.Run().Wait();

                    var moveCommand = new MoveCommand(Facade, createCadCommand.FirstNewCubbyCreated.Yield(), bucket);
                    moveCommand.Run().Wait();

                    // The new CAD toy is switched off after the move; the CAD toys the faces came
                    // from stay visible because hideOriginCadToys is false.
                    new SetVisibilityCommand(Facade, new HashSet<Toy>(createCadCommand.FirstNewCubbyCreated.GetToy().Yield()), VisibilityState.Off).Run().Wait();
                }

                var toyViewModels = selectedObjects.OfType<IToyViewModel>().ToList();

                if (toyViewModels.Any())
                {
                    // Each selected object contributes its first holder, and all holders go into
                    // the bucket through one copy command.
                    var holders = toyViewModels.Select(s => s.GetToy().GetFirstHolderOfMe());

                    var copyCommand = new CopyCommand(Facade, holders, bucket);
                    copyCommand.Run().Wait();
                }
			}
			return null;
		}
    }
}
