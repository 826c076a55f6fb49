/*
 * Gathers inputs for angular dimension features. Each pick's holder is copied into every feature's
 * input bucket. When the first feature's bucket then holds two point-like inputs, the step
 * continues with SelectDimensionApexInputStep. IsSelectable refuses anything already in a bucket
 * and reads each bucket's state from DimensionBucketStateHelper to decide whether a construction
 * is judged by the toy it makes or the candidate is judged directly. ValidToyTypes then checks the
 * candidate against any single input already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
	public class SelectAngularDimensionInputsStep : SelectionStep
    {
        /// <summary>
        /// Re-evaluated on every call, so checks and copies always see the current feature set.
        /// </summary>
        protected readonly Func<IEnumerable<AngularDimensionFeatureToy>> _dimensionHolder;

		public SelectAngularDimensionInputsStep(IFacade facade, Func<IEnumerable<AngularDimensionFeatureToy>> dimensionHolder, Func<string> promptText)
            : base(facade, promptText)
        {
            _dimensionHolder = dimensionHolder;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectAngularDimensionInputsStep(Facade, _dimensionHolder, _promptText);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get
            {
                return SelectionManager.SelectionModes.Object;
            }
        }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors
        {
            get
            {
                return AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions;
            }
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors
        {
            get
            {
                return AmbiguityResolutionBehavior.AssumeConstructions;
            }
        }

        protected override bool IsSelectable(Toy toy)
        {
            // Materialised once per check so the bucket list and state list below come from the
            // same features.
            var actualFeatures = _dimensionHolder().ToList();
            var buckets = actualFeatures.Select(c => c.GetInputBucket()).ToList();

            // We're only interested in what is actually being 
			// measured when it comes to inputs.  
            if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(buckets, toy))
                return false;

            // Each bucket is mapped to its state. hasPts comes from hasValidConstructions and
            // hasDir from hasValidRealThings.
            var toySelBuckets = actualFeatures.Select(f => f.GetInputBucket()).Select(DimensionBucketStateHelper.WhatFeaturesAreValid).ToList();

            var hasPts = toySelBuckets.Define(state => state.hasValidConstructions, false);
            var hasDir = toySelBuckets.Define(state => state.hasValidRealThings, false);

            // A construction candidate is judged by the toy its behavior makes. A candidate that
            // is not a construction falls through to the real-thing checks below.
            if (hasPts)
            {
                //get the selection scenario for point to point dims
                var construction = toy as Construction;
                if (construction != null)
                {
                    return ValidToyTypes(construction.Behavior.MakeToy(), buckets);
                }
            }

            // When the buckets report no valid real things, a non-construction candidate is
            // refused.
            if (!hasDir)
                return false;

            // You can't select things that are not contained by the view, if there is one.
            if (Facade.UIContext != null && !toy.IsToyInPathsToRoot(Facade.UIContext.GetToy()))
                return false;

            return ValidToyTypes(toy, buckets);
        }

        private static bool ValidToyTypes(Toy toy, List<InputBucket> inputBuckets)
        {
            var isValid = true;

            // The candidate must reduce to a point or carry a direction.
            if (!((toy is IPointReducible) || (toy is IDirection)))//validate toy
            {
                return false;
            }

            // A toy that is only a direction must have a valid direction.
            if (!(toy is IPointReducible) && (toy is IDirection))
            {
                if (!((IDirection)toy).GetDirection().IsValid())//validate normal, if present
                {
                    return false;
                }
            }

            foreach (var bucket in inputBuckets)//validate the rest of the buckets with pt, line or por
            {
                var childToys = bucket.GetChildToysAndDrillContainers();

                // Only buckets holding exactly one input are compared; empty buckets, or buckets
                // with two or more inputs, do not constrain the candidate.
                if (childToys.Count == 1)//if input is not empty
                {
                    var formerDimToy = childToys.First();

                    var construction = formerDimToy as Construction;
                    if (construction != null)
                    {
                        formerDimToy = construction.Behavior.MakeToy();
                    }


                    // If the existing input is not point-like, for example a line, the candidate
                    // must carry a valid direction.
                    if (!(formerDimToy is IPointReducible))
                    {
                        var direction = toy as IDirection;
                        isValid = (direction != null) && direction.GetDirection().IsValid();
                    }
                    else
                    {
                        // An existing input that is both point-like and has a valid direction
                        // accepts any candidate for this bucket.
                        if (formerDimToy is IDirection)//if there are any directions
                        {
                            var direction = formerDimToy as IDirection;
                            if (direction == null || direction.GetDirection().IsValid())
                            {
                                continue;
                            }
                        }

                        // Otherwise the existing input is a plain point, so the candidate must
                        // also be point-reducible.
                        isValid = (toy is IPointReducible);//and our current toy is a line or plane
                    }

                    if (!isValid)
                        return false;
                }
            }

            return true;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Only the first selection is used; its holder, not the toy itself, is what gets
            // copied.
            var selectedObj = ((IToyViewModel) selectedObjects[0]).GetToy();

            var drivingContainer = selectedObj.GetFirstHolderOfMe();

            var toList = _dimensionHolder().ToList();

            // Each feature's bucket gets its own copy, and each copy command finishes before the
            // next one starts.
            foreach (var input in _dimensionHolder())
            {
                var copyCommand = new CopyCommand(Facade, drivingContainer.Yield(), input.GetInputBucket());

                copyCommand.Run().Wait();
            }

            // Only the first feature is inspected; First throws if the delegate returned no
            // features.
            var firstDim = toList.First().GetInputBucket();
            var childToys = firstDim.GetDirectChildToys().ToList();

            // With exactly two inputs, constructions are replaced by the toys they make before
            // testing. For example, two points lead to the apex prompt, while a point and a line
            // end the chain.
            if (childToys.Count == 2)
            {
                var firstChild = childToys[0];
                var secondChild = childToys[1];

                var firstConstruction = firstChild as Construction;
                if (firstConstruction != null)
                {
                    firstChild = firstConstruction.Behavior.MakeToy();
                }

                var secondConstruction = secondChild as Construction;
                if (secondConstruction != null)
                {
                    secondChild = secondConstruction.Behavior.MakeToy();
                }

                var bothPts = (firstChild is IPointReducible && secondChild is IPointReducible);

                if (bothPts)
                {
                    //add the appropriate schemes
                    return new List<IPromptStep> { new SelectDimensionApexInputStep(Facade, _dimensionHolder) };
                }
            }

            // An empty list means there is no further step.
            return new List<IPromptStep>();
        }
    }
}
