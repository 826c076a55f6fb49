/*
 * A non-interactive prompt step that, when begun, copies a list of toys into one input bucket.
 * Both the bucket and the toys come from functions evaluated at that moment, so earlier steps can
 * fill them first.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting;

public class AddToysToInputBucketStep : PromptStepBase
{
    private readonly Func<InputBucket> _inputBucket;
    private readonly Func<List<Toy>> _toys;

    public AddToysToInputBucketStep(IFacade facade, Func<InputBucket> inputBucket, Func<List<Toy>> toys)
        : base(facade)
    {
        _inputBucket = inputBucket;
        _toys = toys;
    }

    protected override IPromptStep OnMakeCopy()
    {
        return new AddToysToInputBucketStep(Facade, _inputBucket, _toys);
    }

    protected override void OnBegin()
    {
        // Each toy is copied through its first holder.
        CopyCommand cmd = new CopyCommand(Facade, _toys.Invoke().Select(t => t.GetFirstHolderOfMe()), _inputBucket.Invoke(), false);
        // Blocks until the copy finishes before OnBegin returns.
        cmd.Run().Wait();
    }
}
