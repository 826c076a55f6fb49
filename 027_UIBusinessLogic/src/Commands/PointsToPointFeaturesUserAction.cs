/*
 * Offers to turn the selected point toys into point features. On execute it shows a context menu
 * of conversion modes and builds a PointsToPointFeaturesCommand for the selection only if the user
 * picks one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class PointsToPointFeaturesUserAction : UserAction
{
    

    public PointsToPointFeaturesUserAction(IFacade facade) : base(facade)
    {
    }

    protected override async Task OnExecute()
    {
        // The menu callbacks overwrite this value, so it stays None when the menu closes without a
        // pick.
        var conversionMode = MetrologyBuilding.PointConversionMode.None;

        // a context menu provides the user with additional options
        var contextMenuService = Injector.GetInstance<IContextMenuService>();

        await contextMenuService.AddMenuItems(
            (CommandStrings.SetAsNominal, () => { conversionMode = MetrologyBuilding.PointConversionMode.SetAsNominal; }),
            (CommandStrings.SetAsInput, () => { conversionMode = MetrologyBuilding.PointConversionMode.SetAsInput; }),
            (Localization.Strings.Create_Edge_Point, () => { conversionMode = MetrologyBuilding.PointConversionMode.CreateEdgePoint; }));

        await contextMenuService.Show();
        if (conversionMode == MetrologyBuilding.PointConversionMode.None) return;
        
        var cmd = new PointsToPointFeaturesCommand(Facade, SelectedPointToyCubbies ,conversionMode);
        await cmd.Run();
    }
    

    public override string MenuTitle => CommandStrings.Convert_to_Point_Feature;

    protected override bool CanExecute()
    {
        var selection = SelectedPointToyCubbies;
        // The action is enabled only for a non-empty selection in which no toy is locked.
        return selection.Any() && PointsToPointFeaturesCommand.CanExecute(selection);
    }

    /// <summary>
    /// Entries under the active play list are left out, as are points whose computable is already a
    /// Construction.
    /// </summary>
    private List<Cubby> SelectedPointToyCubbies => ContextCubbyViewModels
        .Where(cvm => !cvm.IsDescendentOf(Facade.ActivePlayList))
        .Where(cub=>cub.GetToy() is PointToy pt && pt.MyComputable is not Construction )
        .Select(cvm => cvm.Cubby)
        .ToList();

}
