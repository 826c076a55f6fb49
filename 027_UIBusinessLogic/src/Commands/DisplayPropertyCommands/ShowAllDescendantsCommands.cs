/*
 * Adds a context-menu action that makes cubbies and everything under them visible. CanExecute
 * keeps the context cubbies that lie under the facade's data node, outside the active playlist and
 * not deleted. OnExecute hands that cached set to a visibility command, so CanExecute must run
 * first. The command walks each chosen cubby's subtree and collects the toys to set visible.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.GraphicsPanes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.DisplayPropertyCommands;

/// <summary>
/// What the user sees in the context menus
/// </summary>
public class ShowAllDescendantsUserAction : UserAction
{
    /// <summary>
    /// Set by CanExecute and read by OnExecute.
    /// </summary>
    HashSet<ICubbyViewModel> _showAllCubbies;

    /// <summary>
    /// Adds the action whatever the context; whether it can run is decided later, in CanExecute.
    /// </summary>
    public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> _, List<Toy> __)
    {
        actionList.Add(new ShowAllDescendantsUserAction(facade));
    }


    public ShowAllDescendantsUserAction(IFacade facade) : base(facade) { }

    protected override bool CanExecute()
    {
        _showAllCubbies = ContextCubbyViewModels.Where(cvm => DoesShowAllApplyToCubbyViewModel(cvm) && cvm.IsDescendentOf(Facade.DataNode)).ToHashSet();
        return _showAllCubbies.Any();
    }

    protected override async Task OnExecute()
    {
        await new ShowAllDescendantsCommand(Facade, _showAllCubbies).Run();
    }


    protected override bool IsSupportedInInspireViewer => true;
    protected override bool IsSupportedInSpcSampleContext => true;
    public override string MenuTitle => CommandStrings.ShowAllDescendents;
    public override int Priority => 211; //ShowAllMenuItem

    private static bool DoesShowAllApplyToCubbyViewModel(ICubbyViewModel topLevelCubbyVm)
    {
        if (topLevelCubbyVm.IsDescendentOf(topLevelCubbyVm.Facade.ActivePlayList)) return false;
        if (topLevelCubbyVm.ToyViewModel.VisibilityState == VisibilityState.Deleted) return false;
        return true;
    }
}

/// <summary>
/// This is the implementation of Show All DESCENDANTS command: It makes everything under the given cubby visible
/// </summary>
public class ShowAllDescendantsCommand : SetVisibilityCommand
{
    public ShowAllDescendantsCommand(IFacade facade, HashSet<ICubbyViewModel> cubbyVms) : base(facade, VisibilityState.Visible)
    {
        foreach (var cubbyVm in cubbyVms)
        {
            FillToysWithChildrenToAffect(cubbyVm);
        }
    }

    private void FillToysWithChildrenToAffect(ICubbyViewModel cub)
    {
        // A cubby outside the tree is skipped unless its tree parent is a callout view model. A
        // skipped or deleted cubby also cuts off its whole subtree, because the return comes
        // before the recursion.
        if (!cub.IsIncludedInTree && !(cub.TreeNodeParent.ToyViewModel is CalloutToyViewModelBase)) return;
        if (cub.ToyViewModel.VisibilityState == VisibilityState.Deleted) return;
        // Depth-first: the cubby's own toy is added before its children's toys.
        Toys.Add(cub.GetToy());
        foreach (var childCubVm in cub.Children)
        {
            FillToysWithChildrenToAffect(childCubVm);
        }
    }

    public override string Description { get => CommandStrings.ShowAllDescendents; set { } }
}
