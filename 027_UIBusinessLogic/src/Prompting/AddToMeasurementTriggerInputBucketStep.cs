/*
 * A multi-select step that copies toys into measurement-trigger input buckets that the caller
 * supplies. A toy is offered only if MeasurementTriggerToy.CanBeATrigger accepts it and it passes
 * the base bucket checks. The trigger list is stored only so that copies receive it.
 */
using GARSALIA.Data.Metrology.Instruments;
using System;
using System.Collections.Generic;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting;

public class AddToMeasurementTriggerInputBucketStep : AddToInputBucketStepBase
{
    private readonly List<MeasurementTriggerToy> _trigToy;

    public AddToMeasurementTriggerInputBucketStep(IFacade facade, List<MeasurementTriggerToy> trigToy, Func<List<GARSALIA.Data.Framework.Toy>> inputBucketsFunc)
        : base(facade, inputBucketsFunc, () => PromptingStrings.SelectProjectableObjectsToServeAsTriggers)
    {
        _trigToy = trigToy;
    }

    protected override IPromptStep OnMakeCopy()
    {
        return new AddToMeasurementTriggerInputBucketStep(Facade, _trigToy, _buckets);
    }

    /// <summary>
    /// In both basic and advanced prompting, an ambiguous pick offers only construction outputs as
    /// options.
    /// </summary>
    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;

    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => BasicPromptingBehaviors;

    protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
    {
        // The trigger test runs first, so the base bucket checks run only for toys that can be
        // triggers.
        return MeasurementTriggerToy.CanBeATrigger(toy) && base.IsSelectable(toy);
    }
}
