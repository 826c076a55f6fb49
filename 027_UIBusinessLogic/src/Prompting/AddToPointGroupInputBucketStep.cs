/*
 * A multi-select step that copies points and point groups into input buckets supplied by the
 * caller. In both basic and advanced modes, an ambiguous pick offers construction outputs as
 * options, and offers a point group alongside its points.
 */
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting;

public class AddToPointGroupInputBucketStep : AddToInputBucketStepBase
{
    public AddToPointGroupInputBucketStep(IFacade facade, Func<List<GARSALIA.Data.Framework.Toy>> inputBuckets)
        : base(facade, inputBuckets, () => PromptingStrings.SelectInputsToAddPrompt)
    {
    }

    protected override IPromptStep OnMakeCopy()
    {
        // The copy shares the bucket function, so it resolves the same buckets when it runs.
        return new AddToPointGroupInputBucketStep(Facade, _buckets);
    }

    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions | AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions;

    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions | AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions;

    protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
    {
        // only allow point toys and point groups
        if (!(toy is PointToy || toy is PointGroupToy))
        {
            return false;
        }
        // The base check runs only after the type filter passes. It rejects toys that are buckets,
        // bucket relatives, or already inside a bucket.
        return base.IsSelectable(toy);
    }


}
