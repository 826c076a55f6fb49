/*
 * Frame wizard step that fills the frame construction's origin bucket with one IPointReducible
 * item. Base class exclusions run first. A construction is then tested through the toy its
 * Behavior makes, and only the first selection is copied into the bucket.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Prompting
{
    public class AddToFrameWizardOriginInputBucketStep : AddToFrameWizardStep
    {
        public AddToFrameWizardOriginInputBucketStep(IFacade facade, Func<Construction> frameConstructionFunc) :
            base(facade, frameConstructionFunc, () => frameConstructionFunc().GetOriginBucket(),
                () => PromptingStrings.SelectOriginFeaturePrompt)
        {
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddToFrameWizardOriginInputBucketStep(Facade, _frameConstructionFunc);
        }

        protected override bool IsSelectable(Toy candidateToy)
        {
            if (!base.IsSelectable(candidateToy))
            {
                return false;
            }

            if (candidateToy is Construction construction)
            {
                // A construction qualifies when the toy built from its Behavior is
                // IPointReducible.
                candidateToy = construction.Behavior.MakeToy();
            }

            return (candidateToy is IPointReducible);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var targetBucket = _bucket();
            // Only the first selected object is copied; any other selections are dropped.
            var facadedPick = selectedObjects[0];
            AddToBucket(selectionSource, targetBucket, facadedPick);
            return null;
        }
    }
}
