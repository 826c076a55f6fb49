/*
 * Prompt step that picks the object defining the center of one circular pattern dimension and
 * copies it into that pattern's origin bucket. It takes a single pick and rejects anything already
 * among the pattern's features, as well as anything that is not a point-reducible physical toy.
 * The pattern is fetched through the supplied function on every check and again on selection.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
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
	public class CircularPatternDimensionOriginStep : SelectionStep
	{
		protected readonly Func<CircularPatternDimensionToy> _patternToyFunc;

		public CircularPatternDimensionOriginStep(IFacade facade, Func<CircularPatternDimensionToy> patternToyFunc)
			:
			base(facade, () => PromptingStrings.Pick_the_object_defining_the_pattern_center__Enter_to_fit_a_center_from_the_features__)
		{
			_patternToyFunc = patternToyFunc;
		}

		protected override IPromptStep OnMakeCopy()
		{
			return new CircularPatternDimensionOriginStep(Facade, _patternToyFunc);
		}

		public override SelectionManager.SelectionModes AllowedSelectionModes =>
			SelectionManager.SelectionModes.Object;

		protected override AmbiguityResolutionBehavior BasicPromptingBehaviors =>
			AmbiguityResolutionBehavior.AssumeConstructions;

		protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors =>
			AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions;

		protected override bool IsSelectable(Toy toy)
		{
			// The feature check runs on the toy as picked, before any construction is turned into
			// a toy, and rejects it when it is found in the single features bucket.
			if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(_patternToyFunc().GetFeaturesBucket().Yield(), toy))
			{
				return false;
			}
			if(toy is GeometryConstruction gc)
			{
				// A construction is judged by the toy its behavior makes, which must be physical
				// and point-reducible.
				toy = gc.Behavior.MakeToy();
			}
			return toy is PhysicalToy physicalToy && physicalToy is IPointReducible;
		}

		protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
		{
			Toy toy = ((IToyViewModel)selectedObjects[0]).GetToy();
			var holder = toy.GetFirstHolderOfMe();
			// Only the first selected object is used; its first holder is copied into the origin
			// bucket and the copy is awaited.
			var copyCommand = new CopyCommand(Facade, holder.Yield(), _patternToyFunc().GetOriginBucket());
			copyCommand.Run().Wait();
			return null;
		}
	}
}
