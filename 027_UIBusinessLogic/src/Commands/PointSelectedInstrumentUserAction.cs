#nullable enable
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// This user action puts the instrument into 'pointing mode', allowing the operator to
/// point the instrument by selecting points in the scene. Point selection works exactly
/// the same as the 'Point Instrument' user action.
/// </summary>
public class PointSelectedInstrumentUserAction : PointInstrumentUserActionBase
{
    /// <summary>
    /// Cached by CanExecute so OnExecute drives the same instrument that passed the check; it stays
    /// null when the context is not a single cubby.
    /// </summary>
    private Instrument? _inst;
    public PointSelectedInstrumentUserAction(IFacade facade) : base(facade) { }

    /// <summary>
    /// Only a single selected cubby can yield an instrument to point; toy lists are ignored here.
    /// </summary>
    public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList,
        List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> _, List<Toy> __)
    {
        // If we can point something, add a point user action
        if (cubbyVMs.Count == 1)
        {
            actionList.Add(new PointSelectedInstrumentUserAction(facade));
        }
    }

    protected override bool CanExecute()
    {
        //This can only execute if we can point to our target.
        var cubbyVMs = ContextToyViewModels;
        // Re-evaluated on every CanExecute call, so the cached instrument always reflects the
        // latest context.
        _inst = cubbyVMs.Count == 1
            ? GetPointableInstrumentViewModel(cubbyVMs[0])?.Toy
            : null;

        return _inst != null;
    }
    protected override async Task OnExecute()
    {
        //Prompt the user to drive to a point
        var pointInstrumentAtStep = new PointInstrumentAtStep(
            Facade,
            () => _inst!,
            NVector3.Invalid);

        Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, pointInstrumentAtStep.Yield(), () => MenuTitle));
    }
}
