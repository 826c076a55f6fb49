/*
 * Context action that builds clouds from the vertices of the context mesh toys. It is always
 * enabled, carries priority 10,000, and hands the whole list of meshes to a single command.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands.Clouds;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Injection;
using UI.Interfaces.Managers;
using UI.Localization;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands.UserActions;

public class CreateCloudFromMeshVerticesUserAction : UserAction
{
	public CreateCloudFromMeshVerticesUserAction(IFacade facade) : base(facade)
    {
    }

    protected override bool CanExecute()
    {
        return true;
    }

    protected override Task OnExecute()
    {
        // Cast requires every context toy to be a MeshToy. Any other toy makes ToList throw
        // InvalidCastException.
        var createCloudsFromMeshVerticesCommand = new CreateCloudsFromMeshVerticesCommand(Facade, ContextToys.Cast<MeshToy>().ToList());
        createCloudsFromMeshVerticesCommand.Run();
        return Task.CompletedTask;
    }

    public override int Priority => 10_000;

    public override string MenuTitle => CommandStrings.CreateCloudFromMeshVertices;

    public override string Tooltip => TooltipStrings.CreateCloudFromMeshVerticesTooltip;
}
