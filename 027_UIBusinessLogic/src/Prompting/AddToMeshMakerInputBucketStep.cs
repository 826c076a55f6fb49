/*
 * A multi-select step that copies clouds into the mesh maker's input buckets, which the caller
 * supplies. Anything that is not a Cloud, or that fails the base bucket checks, cannot be picked.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using System;
using System.Collections.Generic;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting;

public class AddToMeshMakerInputBucketStep : AddToInputBucketStepBase
{

    public AddToMeshMakerInputBucketStep(IFacade facade, Func<List<Toy>> inputBuckets)
        : base(facade, inputBuckets, () => PromptingStrings.SelectCloudsForMeshPrompt)
    {
    }

    protected override IPromptStep OnMakeCopy()
    {
        // The copy reuses the same bucket function, so it targets the same buckets.
        return new AddToMeshMakerInputBucketStep(Facade, _buckets);
    }


    /// <summary>
    /// Both prompting modes request no ambiguity-resolution behavior.
    /// </summary>
    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.None;

    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.None;
    protected override bool IsSelectable(Toy toy)
    {
        return toy is Cloud && base.IsSelectable(toy);
    }
}
