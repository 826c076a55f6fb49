/*
 * Prompt step that adds actual inputs to a set of comparisons. The user picks one measured object,
 * and its first holder is copied into the input bucket of every comparison the supplied function
 * returns. Candidates are first filtered by type here, then by the comparison check shared with
 * the reference-inputs step. The comparisons function is called on every selectability test and
 * again on selection, so its result is not kept between calls.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Logging;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
	public class AddComparisonActualInputsStep : SelectionStep
	{
		readonly Func<IEnumerable<ComparisonToy>> _comparisonsFunc;

		public AddComparisonActualInputsStep(IFacade facade, Func<IEnumerable<ComparisonToy>> comparisonsFunc)
			:
			base(facade, () => PromptingStrings.SelectComparisonActualsPrompt)
		{
			_comparisonsFunc = comparisonsFunc;
		}

        protected override IPromptStep OnMakeCopy()
        {
            return new AddComparisonActualInputsStep(Facade, _comparisonsFunc);
		}

		public override SelectionManager.SelectionModes AllowedSelectionModes =>
			SelectionManager.SelectionModes.Object;

		protected override AmbiguityResolutionBehavior BasicPromptingBehaviors =>
			AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions |
			AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions;

		protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors =>
			BasicPromptingBehaviors;

		protected override bool RepeatAfterSelection => true;

		protected override bool IsSelectable(Toy toy)
		{
			// Only nodes, point groups, clouds, point-reducible toys and input buckets pass this
			// check; any other type is rejected before the comparison check runs.
			if (!(toy is Node || toy is PointGroupToy || toy is Cloud || toy is IPointReducible || toy is InputBucket))
			{
				return false;
			}

            // The comparison check is shared with the reference step and is given this step's own
            // predicate and comparisons.
            return AddComparisonReferenceInputsStep.SelectableForComparison(IsObjectSelectable, _comparisonsFunc, toy);
		}

		protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
		{
			// Only the first selected object is used, and it must be an IToyViewModel; its first
			// holder is what gets copied.
			var toy = ((IToyViewModel) selectedObjects[0]).GetToy();
			var holder = toy.GetFirstHolderOfMe();
            foreach (var c in _comparisonsFunc())
			{
				var bucket = c.GetInputBucket();

				var copyCommand = new CopyCommand(Facade, holder.Yield(), bucket);
				// Waiting makes each copy finish before the next comparison's bucket is filled.
				copyCommand.Run().Wait();
			}
			return null;
		}
    }
}
