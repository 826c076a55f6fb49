/*
 * A prompt step that, when begun, combines the given clouds with one command and waits for that
 * command to finish.
 */
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Prompting;

public class MergeCloudsStep : PromptStepBase
{
    private readonly List<GARSALIA.Data.Metrology.Physical_Toys.Cloud> _clouds;

    public MergeCloudsStep(IFacade facade, List<GARSALIA.Data.Metrology.Physical_Toys.Cloud> clouds)
        : base(facade)
    {
        _clouds = clouds;
    }

    protected override UI.Interfaces.Prompting.IPromptStep OnMakeCopy()
    {
        // The copy shares the same cloud list.
        return new MergeCloudsStep(Facade, _clouds);
    }

    protected override void OnBegin()
    {
        // Only an empty list is skipped. A list with a single cloud still runs the command.
        if (_clouds.Any())
        {
            CombineCloudsCommand cmd = new(Facade, _clouds);
            cmd.Run().Wait();
        }
    }
}
