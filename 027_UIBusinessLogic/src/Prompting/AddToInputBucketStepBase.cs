/*
 * Base for selection steps that let the user pick several objects and copy them into one or more
 * input buckets. Subclasses supply the buckets through a function, which is re-invoked at each
 * use, and the prompt text, and they narrow IsSelectable further. This base rejects bucket
 * relatives and toys already present, then copies every pick into every bucket.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting;

public abstract class AddToInputBucketStepBase : SelectionStep
{
    protected Func<List<Toy>> _buckets;

    public AddToInputBucketStepBase(IFacade facade, Func<List<Toy>> buckets, Func<string> promptText)
        : base(facade, promptText)
    {
        _buckets = buckets;
    }

    public override bool AllowMultipleSelection => true;

    public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

    protected override bool IsSelectable(Toy toy)
    {
        // The bucket function is invoked twice per check and again in OnSelected, so each call
        // re-reads the list rather than using a cached one.
        if (_buckets().Any(b => b == toy || IsParentOrSibling(b, toy))) return false;

        if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(_buckets(), toy))
            return false;

        return true;
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
    {
        var selectVms = selectedObjects.Cast<IToyViewModel>();
        // A set, so two selected view models that share a first holder give one cubby, and that
        // holder is copied only once per bucket.
        HashSet<Cubby> cubbies = [];
        foreach (var vm in selectVms)
        {
            cubbies.Add(vm.GetToy().GetFirstHolderOfMe());
        }

        // Each bucket gets its own copy command over the same cubbies, and each command runs to
        // completion before the next starts. With three buckets, three commands run.
        foreach (var item in _buckets())
        {
            var cmd = new CopyCommand(Facade, cubbies, item, false);
            cmd.Run().Wait();
        }

        // Null means no further steps follow the selection.
        return null;
    }

    private bool IsParentOrSibling(Toy bucket, Toy candidate)
    {
        var parent = bucket.GetParent();
        if (parent == candidate)
        {
            return true;
        }

        // Siblings are excluded only when the bucket is an InputBucket. For other bucket types,
        // only the parent itself is excluded.
        return bucket is InputBucket && parent.GetDirectChildToys().Any(t => t == candidate);
    }
}
