/*
 * Limits a bucket-filling prompt step to PlaneToy items and gives it a fixed localized prompt.
 * Both basic and advanced modes offer only construction outputs as options.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Prompting
{
    public class AddPlaneToInputBucketStep : AddToInputBucketStepBase
    {
        public AddPlaneToInputBucketStep(IFacade facade, Func<List<Toy>> buckets) : 
            base(facade, buckets, () => PromptingStrings.AddPlaneToInputBucketStep_AddPlaneToInputBucketStep_Add_Clipping_Plane)
        {
        }

        protected override IPromptStep OnMakeCopy()
        {
            // The prompt text is fixed inside the constructor, so only the facade and bucket
            // delegate need to be passed on.
            return new AddPlaneToInputBucketStep(Facade, _buckets);
        }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors =>
            AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors =>
            AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;

        protected override bool IsSelectable(Toy toy)
        {
            // Non-plane toys are rejected before the base checks are consulted.
            if (!(toy is PlaneToy))
            {
                return false;
            }

            return base.IsSelectable(toy);
        }
    }
}
