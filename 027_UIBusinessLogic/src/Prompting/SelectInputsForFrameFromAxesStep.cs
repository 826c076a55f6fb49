/*
 * Frame wizard step that collects axis or point inputs into a supplied bucket and can repeat so
 * more picks can follow. A skip delegate can complete the step at once without input. After each
 * selection, the bucket's child count and the kind of its first child decide whether to repeat. An
 * undo makes the step repeatable again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    /// <summary>
    /// This step allows the user to add inputs defining an axis or a point
    /// to a frame construction input bucket.
    /// </summary>
    public class SelectInputsForFrameFromAxesStep : AddToFrameWizardStep
    {
        /// <summary>
        /// Optional; when null, the step is never skipped.
        /// </summary>
        private readonly Func<bool> _skipThisStep;
        /// <summary>
        /// Cleared by OnSelected once the bucket holds enough, and restored by OnUndo. A copy
        /// starts with it set to true.
        /// </summary>
        private bool _repeatable = true;

        public SelectInputsForFrameFromAxesStep(IFacade facade, Func<Construction> frameConstructionFunc, Func<InputBucket> bucketFunc, Func<string> promptText, Func<bool> skipThisStep = null) : 
            base(facade, frameConstructionFunc, bucketFunc, promptText)
        {
            _skipThisStep = skipThisStep;
        }

        protected override void OnBegin()
        {
            var skipConditionMet = _skipThisStep?.Invoke() ?? false;
            if (skipConditionMet)
            {
                // On skip, the step needs no input and signals completion with null. base.OnBegin
                // is not called, so the frame view is not refreshed.
                RequiresInput = false;
                StepComplete?.Invoke( null);
                return;
            }

            RequiresInput = true;
            base.OnBegin();
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectInputsForFrameFromAxesStep(Facade, _frameConstructionFunc, _bucket, _promptText, _skipThisStep);
        }

        protected override bool RepeatAfterSelection => _repeatable;
        
        protected override bool IsSelectable(Toy candidateToy)
        {
            if (!base.IsSelectable(candidateToy))
            {
                return false;
            }

            if (candidateToy is Construction construction)
            {
                candidateToy = construction.Behavior.MakeToy();
            }

            // Only directions or point-reducible items can serve as inputs.
            if (!(candidateToy is IDirection || candidateToy is IPointReducible))
            {
                return false;
            }

            // A pure direction, one that is not also point-reducible, needs a valid direction
            // vector.
            if (!(candidateToy is IPointReducible) && candidateToy is IDirection iDir )
            {
                if (!iDir.GetDirection().IsValid())
                {
                    return false;
                }
            }

            // Once the bucket holds one child, only point-reducible items are accepted. For
            // example, with one axis already present, a second axis is rejected but a point is
            // accepted.
            if (_bucket().GetDirectChildToys().Count() == 1 && !(candidateToy is IPointReducible))
            {
                return false;
            }

            return true;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var targetBucket = _bucket();

            var frameMV = _frameConstructionFunc().GetViewModel<FrameConstructionViewModel>(Facade);

            // At most two selections are considered. The count is checked before each add, so a
            // bucket with two children still takes one more, but a bucket with three takes none.
            foreach (var facadedPick in selectedObjects.Take(2))
            {
                if (targetBucket.Children.Count > 2)
                {
                    break;
                }
                AddToBucket(selectionSource, targetBucket, facadedPick);
            }

            // The threshold is 0 for the LowNumberExtremes method or for any bucket other than the
            // origin bucket, and 1 otherwise. For example, the origin bucket holding one child
            // under another method gives 1 > 1, which is false, so the step stays repeatable here.
            var droppableBucket = (_frameConstructionFunc().Behavior as FrameWizardBehavior)?.TypedSettings.DesiredMethod ==
                   FrameWizardBehaviorSettings.FrameWizardMethod.LowNumberExtremes ||
                   frameMV.OriginBucket != targetBucket
                ? 0
                : 1;

            if (targetBucket.Children.Count > droppableBucket)
            {
                _repeatable = false;
            }

            // If the first child, or the actual of a construction, is not point-reducible,
            // repeating stops. So an axis placed first ends the step after one pick.
            if (targetBucket.Children.Any())
            {
                var toy = targetBucket.Children[0].GetToy();
                var construction = toy as Construction;
                if (construction != null)
                {
                    if (!(construction.GetActual() is IPointReducible))
                    {
                        _repeatable = false;
                    }
                }
                else
                {
                    if (!(toy is IPointReducible))
                    {
                        _repeatable = false;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Undone.  Make the step repeatable.
        /// </summary>
        protected override void OnUndo()
        {
            base.OnUndo();
            // Undoing a pick allows further selections again.
            _repeatable = true;
        }
    }
}
