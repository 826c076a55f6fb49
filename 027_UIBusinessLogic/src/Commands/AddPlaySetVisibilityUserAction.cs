/*
 * Offers a play-list action that sets the visibility of the selected toys. It borrows
 * SetVisibilityUserAction's test of which view models qualify and feeds the shared input-bucket
 * flow its own command, step and label.
 */
using System.Linq;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands;

public class AddPlaySetVisibilityUserAction : AddPlayInputBucketUserAction<PlaySetVisibility>
{
    public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList,
        List<ICubbyViewModel> cubVms, List<IToyViewModel> toyVms, List<Toy> _)
    {
        // Every view model must qualify and no cubby view model may descend from the active play
        // list; the toys list is not consulted. With both lists empty, the entry is listed.
        if (toyVms.All(SetVisibilityUserAction.CanSetVisibility) && 
            !cubVms.Any(cvm=>cvm.IsDescendentOf(facade.ActivePlayList)))
        {
            actionList.Add(new AddPlaySetVisibilityUserAction(facade));
        }
    }

    public AddPlaySetVisibilityUserAction(IFacade facade, Func<string> menuName = null, bool fromSelection = true, Toy parent = null) : base(facade, menuName, fromSelection, parent)
    {

    }

    protected override bool CanBeInputForPlayToy(Toy toy)
    {
        // The same test is applied to each context toy's view model, looked up through the view
        // model manager, before the command is built.
        return SetVisibilityUserAction.CanSetVisibility(Facade.ViewModelManager.ViewModelForToy(toy));
    }

    protected override ICommandBase CommandFromSelection(List<Toy> selectedToys)
    {
        return new AddInputsToNewPlaySetVisibilityToyCommand(Facade, selectedToys, TargetParent, IndexToAdd);

    }

    protected override SelectTargetsForPlayInputBucketStep<PlaySetVisibility> GetSelectTargetsStep(IFacade facade,
	    ToyHolder<PlaySetVisibility> holder)
    {
        return new SelectTargetsForPlaySetVisibilityStep(facade, holder);
    }

    protected override string PlayToyLabel => Strings.Set_Visibility;

    protected override Type LogSingleCommandToScriptRecorder => typeof(AddPlayToyCommand<PlaySetVisibility>);
}
