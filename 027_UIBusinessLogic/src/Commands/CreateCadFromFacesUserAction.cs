/*
 * Starts the create-CAD-from-faces flow. OnExecute builds a PromptWorkflow with a single
 * FaceOperationStep set to CadFaceOperation.NewModelFromFaces, titles it with the localized
 * Create_CAD_from_Faces string, and hands it to the facade's prompting manager.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.BusinessLogic.Base;
using CommandStrings = UI.Localization.CommandStrings;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using GARSALIA.CAD;
using UI.BusinessLogic.Prompting;

namespace UI.BusinessLogic.Commands;

public class CreateCadFromFacesUserAction : SubscribingUserAction
{
    public override string IconResource => "ExtractFacesIcon";
    public CreateCadFromFacesUserAction(IFacade facade) : base(facade) { }

    protected override Subscriptions Subscription => Subscriptions.CadExistenceInFacade;

    /// <summary>
    /// OnExecute only begins the prompt and returns without awaiting anything; face picking and
    /// model creation happen inside the workflow.
    /// </summary>
    protected override async Task OnExecute()
    {
        var workflow = new PromptWorkflow(Facade,
            new FaceOperationStep(Facade, CadFaceOperation.NewModelFromFaces),
            () => CommandStrings.Create_CAD_from_Faces);

        Facade.PromptingManager.BeginPrompt(workflow);
    }

    public override string MenuTitle => CommandStrings.Create_CAD_from_Faces;
    public override string Tooltip => Localization.TooltipStrings.Create_CAD_from_Faces_Tooltip;
}
