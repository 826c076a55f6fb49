/*
 * Offers a play-list action that freezes or thaws the selected toys, reusing FreezeOrThawCommand's
 * eligibility test within the shared input-bucket flow. The static method lists the entry only
 * when the context passes three tests, while the per-toy override applies just the eligibility
 * test.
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

public class AddPlaySetFrozenStateUserAction : AddPlayInputBucketUserAction<PlayFrozenStateWithInputBucket>
{
    public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList,
        List<ICubbyViewModel> cubVms, List<IToyViewModel> toyVms, List<Toy> toys)
    {
        // Listed only when every view model passes the test, no cubby view model lies under the
        // active play list, and every toy is IComputable. Empty lists pass both All tests and the
        // negated Any test.
        if (toyVms.All(FreezeOrThawCommand.CanSetVisibility) && 
            !cubVms.Any(cvm=>cvm.IsDescendentOf(facade.ActivePlayList)))
        {
            if (toys.All(t=>t is IComputable))
            {
                actionList.Add(new AddPlaySetFrozenStateUserAction(facade));
            }
        }
    }

    public AddPlaySetFrozenStateUserAction(IFacade facade, Func<string> menuName = null, bool fromSelection = true, Toy parent = null) : base(facade, menuName, fromSelection, parent)
    {

    }

    protected override bool CanBeInputForPlayToy(Toy toy)
    {
        // Per toy, only this test applies; IComputable is checked only when the entry is listed.
        return FreezeOrThawCommand.CanSetVisibility(Facade.ViewModelManager.ViewModelForToy(toy));
    }

    protected override ICommandBase CommandFromSelection(List<Toy> selectedToys)
    {
        return new AddInputsToNewPlayFrozenStateToyCommand(Facade, selectedToys, TargetParent, IndexToAdd);

    }

    protected override SelectTargetsForPlayInputBucketStep<PlayFrozenStateWithInputBucket> GetSelectTargetsStep(IFacade facade,
	    ToyHolder<PlayFrozenStateWithInputBucket> holder)
    {
        return new SelectTargetsForPlaySetFrozenStateStep(facade, holder);
    }

    protected override string PlayToyLabel => PropertyStrings.Freeze_Thaw;

    protected override Type LogSingleCommandToScriptRecorder => typeof(AddPlayToyCommand<PlayFrozenStateWithInputBucket>);
}
