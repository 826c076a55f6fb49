/*
 * Drives the picking of the two inputs of linear dimension features. A first-end step copies the
 * picked object's holder into each dimension's input bucket and returns a second-end step. The
 * second-end step does the same and, when repeating, queues a new dimension with its own property
 * pane and first-end step. Every step in a chain shares one _dimensionsCreated list, which records
 * dimensions as inputs are added. That list lets an empty Enter delete the pending dimension and
 * show the last connected one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

namespace UI.BusinessLogic.Prompting
{
    public class SelectLinearDimensionInputsStep : SelectionStep
    {
        /// <summary>
        /// Evaluated again on every call, so it reflects the dimensions current at that moment.
        /// Repeat steps bind it to a new holder.
        /// </summary>
        protected readonly Func<IEnumerable<LinearDimensionFeatureToy>> _dimensionHolder;
        /// <summary>
        /// True while the step is waiting for the first input. It decides whether OnSelected
        /// returns the second-end step or ends the pair.
        /// </summary>
        protected readonly bool _firstEnd;
        protected readonly bool _repeating;
        /// <summary>
        /// Passed by reference to every step built from this one, so all of them add to the same
        /// list.
        /// </summary>
        protected List<LinearDimensionFeatureToy> _dimensionsCreated;

        public SelectLinearDimensionInputsStep(IFacade facade, Func<IEnumerable<LinearDimensionFeatureToy>> dimensionHolder, Func<string> promptText, bool firstEnd, bool repeating,
            List<LinearDimensionFeatureToy> dimsCreated) : base(facade, promptText)
        {
            _dimensionHolder = dimensionHolder;
            _firstEnd = firstEnd;
            _repeating = repeating;
            _dimensionsCreated = dimsCreated;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectLinearDimensionInputsStep(Facade, _dimensionHolder, _promptText, _firstEnd, _repeating, _dimensionsCreated);
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            var dims = _dimensionHolder().ToList();
            // For example, after one finished pair the list holds the first dimension twice (count
            // 2), so Enter at the next first-end prompt deletes the newly added dimension taken
            // from the holder. Enter at the very first second-end prompt sees a count of 1 and
            // deletes nothing.
            if (_dimensionsCreated.Count > 1)
            {
                // Delete the pending dimension.
                var cmd = new DeleteCommand(Facade, dims.Last().GetFirstHolderOfMe().YieldList(), DeletionMode.Default);
                cmd.Run().Wait();
            }
            //Populate the UI pane with the properties of the last valid constructed dimension.
            var lastValidConstruction = _dimensionsCreated.LastOrDefault(d => !d.IsDisconnected());
            if (lastValidConstruction != null)
            {
                return new ShowToyPropertiesStep(Facade, () => lastValidConstruction.GetToy().Yield()).YieldList<IPromptStep>();
            }
            return null;
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes { get { return SelectionManager.SelectionModes.Object; } }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors { get { return AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions; } }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors { get { return AmbiguityResolutionBehavior.AssumeConstructions; } }

        protected override bool IsSelectable(Toy toy)
        {
            //Check if input is valid in current bucket.

            var buckets = _dimensionHolder().Select(c => c.GetInputBucket()).ToList();

            // A toy already present in any bucket, as judged by AmbiguityResolver through
            // counterparts and candidates, is refused.
            if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(buckets, toy))
            {
                return false;
            }

            var bucketStates = buckets.Select(DimensionBucketStateHelper.WhatFeaturesAreValid).ToList();

            // The bucket states decide whether constructions or real things are acceptable, which
            // selects the check applied below.
            var bucketHasInputOne = bucketStates.Define(state => state.hasValidConstructions, false);
            var bucketHasInputTwo = bucketStates.Define(state => state.hasValidRealThings, false);

            if (bucketHasInputOne)
            {
                // A construction is judged by the toy its behavior makes, not by itself. A
                // non-construction falls through to the real-thing check.
                if (toy is Construction c)
                {
                    var behaviorToy = c.Behavior.MakeToy();
                    return ValidToyTypes(behaviorToy);
                }
            }
            if (bucketHasInputTwo)
            {
                // Prevent selecting toys under CADs, etc. from outside of the current context.
                if (Facade.UIContext != null && !toy.IsToyInPathsToRoot(Facade.UIContext.GetToy()))
                {
                    return false;
                }
                return ValidToyTypes(toy);
            }
            return false;
        }

        private bool ValidToyTypes(Toy toy)
        {
            // Accepted inputs are point-reducible toys, planes, or rays that also implement
            // ILength.
            return (toy is IPointReducible) || (toy is PlaneToy) || ((toy as IRay) is ILength);
        }

        protected virtual void AddOrMoveInputs(List<object> selectedObjects)
        {
            // The first selected toy's first holder is what gets copied, not the toy itself.
            var holders = ((IToyViewModel)selectedObjects[0]).GetToy().GetFirstHolderOfMe().YieldList();
            foreach (var currentDim in _dimensionHolder())
            {
                var dimHolder = currentDim.GetInputBucket();
                // Every current dimension receives the same input in its own bucket, and each copy
                // finishes before the next begins.
                var cmd = new CopyCommand(Facade, holders, dimHolder);
                cmd.Run().Wait();
            }
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var dims = _dimensionHolder().ToList();
            // Recorded once per selection and before the inputs are added, so a finished pair
            // lists its dimension twice.
            _dimensionsCreated?.AddRange(dims);

            AddOrMoveInputs(selectedObjects);

            // Two path dependent prompt steps. First end
            if (_firstEnd)
            {
                // On first selection
                return GetSecondStep().Yield();
            }
            // On second selection
            else
            {
                var returnSteps = new List<IPromptStep>();
                if (_repeating)
                {
                    // Without repeating, the second-end step returns an empty list.
                    returnSteps.AddRange(GetRepeatSteps());
                }
                return returnSteps;
            }
        }

        protected virtual IPromptStep GetSecondStep()
        {
            // The second-end step keeps the same dimension source and shared list, sets _firstEnd
            // to false, and is marked as a copy.
            return new SelectLinearDimensionInputsStep(Facade, _dimensionHolder, () => PromptingStrings.Pick_the_second_object_, false, _repeating, _dimensionsCreated)
            {
                IsCopy = true,
            };
        }

        protected virtual List<IPromptStep> GetRepeatSteps()
        {
            // A fresh holder links the three steps. AddToyStep fills it with a new dimension
            // placed in the UI context's first holder, and the property pane and the next
            // first-end step read it lazily.
            var holder = new ToyHolder<LinearDimensionFeatureToy>();
            return new List<IPromptStep>
            {
                new AddToyStep<LinearDimensionFeatureToy>(Facade,
                    () => new AddLinearDimensionFeatureCommand(Facade, Facade.UIContext?.GetToy()?.GetFirstHolderOfMe()), holder) { IsCopy = true },
                new ShowToyPropertiesStep(Facade, () => holder.Toy.YieldList()) { IsCopy = true },
                new SelectLinearDimensionInputsStep(Facade, () => holder.Toy.Yield(), () => PromptingStrings.Pick_the_first_object_,true, _repeating, _dimensionsCreated)
                {
                    IsCopy = true,
                },
            };
        }
    }
}
