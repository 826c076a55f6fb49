/*
 * Frame wizard step that puts a single INTransform object into the frame construction's primary
 * bucket. The base class first applies its duplicate, self and alignment-instrument exclusions.
 * Constructions are then judged by the toy their Behavior makes, and only the first selection is
 * copied into the bucket.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Prompting
{
    public class AddToFrameWizardObjectInputBucketStep : AddToFrameWizardStep
    {
        public AddToFrameWizardObjectInputBucketStep(IFacade facade, Func<Construction> frameConstructionFunc) :
            base(facade, frameConstructionFunc, () => frameConstructionFunc().GetPrimaryBucket(),
                () => PromptingStrings.SelectObjectDefiningZAxis)
        {
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddToFrameWizardObjectInputBucketStep(Facade, _frameConstructionFunc);
        }

        protected override bool IsSelectable(Toy candidateToy)
        {
            if (!base.IsSelectable(candidateToy))
            {
                return false;
            }

            if (candidateToy is Construction construction)
            {
                // A construction qualifies when the toy its Behavior makes implements INTransform.
                candidateToy = construction.Behavior.MakeToy();
            }

            return (candidateToy is INTransform);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var targetBucket = _bucket();
            // Only the first selection is used; any further selected objects are ignored.
            var facadedPick = selectedObjects[0];
            AddToBucket(selectionSource, targetBucket, facadedPick);
            return null;
        }
    }
}
