/*
 * A step that fits the graphics view to a set of toys when it begins. The delegate is called then
 * rather than at construction, so copies made by OnMakeCopy pick up the toys current at their own
 * start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Prompting;

public class FitViewToToysStep : PromptStepBase
{
    private readonly Func<IEnumerable<Toy>> _toysToFit;

    public FitViewToToysStep(IFacade facade, Func<IEnumerable<Toy>> toysToFit) : base(facade)
    {
	    _toysToFit = toysToFit;
    }

    protected override IPromptStep OnMakeCopy()
    {
        return new FitViewToToysStep(Facade, _toysToFit);
    }

    protected override void OnBegin()
    {
        // Toys without a view model are dropped, and the HashSet removes duplicate view models.
        var tvms = new HashSet<IToyViewModel>(_toysToFit().Select(Facade.ViewModelManager.ViewModelForToy)
																  .Where(tvm => tvm != null));

        var command = new GraphicsFitCommand(Facade) { ToyVmsToFit = tvms };

        // The command is executed directly with no cancellation.
        command.Do(CancellationToken.None);
    }
}
