/*
 * Menu action, also supported in the SPC sample context and the viewer, that expands the tree to
 * bring one cubby view model into view. The cubby is fixed when the action is constructed, and the
 * tree panel is opened first when no tree view model exists.
 */
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands.UserActions;

public class FindInTreeUserAction : UserAction, IMenuUserAction
{
    private readonly ICubbyViewModel _toFind;
    public FindInTreeUserAction(IFacade facade, ICubbyViewModel toFind) : base(facade)
    {
        _toFind = toFind;
    }

    protected override bool IsSupportedInSpcSampleContext => true;

    protected override bool IsSupportedInInspireViewer => true;

    protected override async Task OnExecute()
    {
        if (Facade.TreeViewModel is null)
        {
            Injector.GetInstance<IWorkspaceManager>().OpenPanel(PaneType.Tree);
        }

        await Facade.TreeViewModel.ExpandItemIntoView(_toFind, true);
    }

    public override int Priority => 1;

    public override string MenuTitle => CommandStrings.Find_In_Tree;
}
