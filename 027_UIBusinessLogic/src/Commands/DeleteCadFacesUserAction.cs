/*
 * Starts the remove-faces flow by building a PromptWorkflow around a FaceOperationStep in
 * CadFaceOperation.DeleteFaces mode and handing it to the prompting manager. The action subscribes
 * to CadExistenceInFacade.
 */
using GARSALIA.GraphicsPanes;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using CommandStrings = UI.Localization.CommandStrings;
using UI.Interfaces.Graphics;
using GARSALIA.Logging;
using GARSALIA.Geometry;
using GARSALIA.Data.Framework;
using UI.Localization;
using GARSALIA.Fitting;
using GARSALIA.Data.Metrology;
using System.Threading.Tasks;
using UI.BusinessLogic.Prompting;

namespace UI.BusinessLogic.Commands;

public class DeleteCadFacesUserAction : SubscribingUserAction
{
    public DeleteCadFacesUserAction(IFacade facade) : base(facade) { }

    protected override Subscriptions Subscription => Subscriptions.CadExistenceInFacade;

    /// <summary>
    /// OnExecute awaits nothing; it only begins the prompt.
    /// </summary>
    protected override async Task OnExecute()
    {
        var workflow = new PromptWorkflow(Facade, 
            new FaceOperationStep(Facade, CadFaceOperation.DeleteFaces, false, null, true), 
            () => CommandStrings.DeleteCadFacesMenuDescription);

        Facade.PromptingManager.BeginPrompt(workflow);
    }

    /// <summary>
    /// The menu title comes from Strings.Remove_Faces, while the workflow title uses
    /// CommandStrings.DeleteCadFacesMenuDescription.
    /// </summary>
    public override string MenuTitle => Strings.Remove_Faces;
    public override string IconResource => "RemoveFacesIcon";
    public override string Tooltip => Localization.TooltipStrings.Delete_CAD_Faces_Tooltip;
}
