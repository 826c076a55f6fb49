/*
 * A multi-select step that adds geometry constructions to pattern input buckets supplied by the
 * caller. Only GeometryConstruction toys that pass the base bucket checks are selectable. In both
 * prompting modes, an ambiguous pick is resolved by assuming the construction.
 */
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting;

public class AddToPatternInputBucketStep : AddToInputBucketStepBase
{
    public AddToPatternInputBucketStep(IFacade facade, Func<List<GARSALIA.Data.Framework.Toy>> inputBucketsFunc)
        : base(facade, inputBucketsFunc, () => PromptingStrings.SelectFeaturesToAddToPatternPrompt)
    {
    }

    protected override IPromptStep OnMakeCopy()
    {
        // The copy reuses the same bucket function, so it adds to the same buckets.
        return new AddToPatternInputBucketStep(Facade, _buckets);
    }

    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;

    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;

    protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
    {
        // only allow construction toys
        return toy is GeometryConstruction && base.IsSelectable(toy);
    }
}
