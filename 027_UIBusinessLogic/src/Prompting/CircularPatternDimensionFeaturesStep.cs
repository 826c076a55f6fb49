/*
 * Prompt step that collects the features of circular pattern dimensions, one picked object per
 * pass. A construction is first turned into its toy, which must then be a pattern or a
 * point-reducible physical toy. A candidate is refused once it already sits in all the patterns'
 * origin buckets or in all their features buckets. A selection is copied into the features bucket
 * of each pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
	public class CircularPatternDimensionFeaturesStep : SelectionStep
	{
		/// <summary>
		/// The field is protected so derived steps can reach the same patterns; the function is
		/// called afresh on each use.
		/// </summary>
		protected readonly Func<IEnumerable<CircularPatternDimensionToy>> _patternToysFunc;

		public CircularPatternDimensionFeaturesStep(IFacade facade, Func<IEnumerable<CircularPatternDimensionToy>> patternToysFunc)
			:
			base(facade, () => PromptingStrings.Pick_the_pattern_features)
		{
			_patternToysFunc = patternToysFunc;
		}

		protected override IPromptStep OnMakeCopy()
		{
			return new CircularPatternDimensionFeaturesStep(Facade, _patternToysFunc);
		}

		public override SelectionManager.SelectionModes AllowedSelectionModes =>
			SelectionManager.SelectionModes.Object;

		protected override AmbiguityResolutionBehavior BasicPromptingBehaviors =>
			AmbiguityResolutionBehavior.AssumeConstructions;

		protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors =>
			AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions;

		protected override bool RepeatAfterSelection => true;

		protected override bool IsSelectable(Toy toy)
		{
			if (toy is GeometryConstruction gc)
			{
				// A construction is tested by the toy its behavior makes, so the type checks below
				// see that toy rather than the construction.
				toy = gc.Behavior.MakeToy();
			}

			if (!(toy is PatternToy))
			{
				// A toy that is not a pattern must be both physical and point-reducible; either
				// one alone is not enough.
				if (!(toy is PhysicalToy) || !(toy is IPointReducible))
				{
					return false;
				}
			}

			// Origin buckets are checked as well, so an object already present in all the origin
			// buckets is not offered again as a feature.
			if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInAllBuckets(
				_patternToysFunc().Select(pt => pt.GetOriginBucket()), toy))
			{
				return false;
			}

			if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInAllBuckets(
				_patternToysFunc().Select(pt => pt.GetFeaturesBucket()), toy))
			{
				return false;
			}

			return true;
		}

		protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
		{
			Toy toy = ((IToyViewModel)selectedObjects[0]).GetToy();

			foreach (var patternToy in _patternToysFunc())
			{
				// The first holder of the first selected toy is copied once per pattern, and each
				// copy is awaited before the next.
				var copyCommand = new CopyCommand(Facade, toy.GetFirstHolderOfMe().Yield(), patternToy.GetFeaturesBucket());
				copyCommand.Run().Wait();
			}
			return null;
		}
	}
}
