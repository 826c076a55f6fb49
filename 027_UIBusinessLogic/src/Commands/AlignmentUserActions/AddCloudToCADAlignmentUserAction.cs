/*
 * Menu command that adds a cloud-to-CAD-or-mesh alignment. The base class gets a factory for a new
 * AlignmentCloudToCADOrMesh, and this subclass queues four prompt steps in order: pick the CAD or
 * mesh, pick measured items, create a cloud if none was chosen, then fit the view.
 */
namespace UI.BusinessLogic.Commands.AlignmentUserActions
{
    using System.Collections.Generic;
    using GARSALIA.Core;
    using GARSALIA.Data.Metrology;
    using UI.BusinessLogic.Prompting;
    using UI.Interfaces.Data;
    using UI.Interfaces.Prompting;
    using UI.Localization;

    public class AddCloudToCADAlignmentUserAction : AlignmentUserActionBase
    {
        public AddCloudToCADAlignmentUserAction(IFacade facade) : base(facade, () => new AlignmentCloudToCADOrMesh())
        {
        }

        protected override void GetAlignmentInputs(AlignmentHolder holder, ref List<IPromptStep> steps)
        {
            steps.Add(new SelectCadOrMeshForCloudToCadAlignmentStep(this.Facade, () => holder.Alignment.Yield(), true));
            steps.Add(new SelectMeasuredItemsForCadAlignmentStep(this.Facade, () => holder.Alignment.Yield(), true));
            steps.Add(new CreateCloudIfNoneSelectedStep(this.Facade, () => holder.Alignment));
            // Queued last, so the view is fitted to the toys and drill containers under the
            // nominal bucket as they stand when this step runs.
            steps.Add(new FitViewToToysStep(this.Facade, () => holder.Alignment.GetNominalInputBucket().GetChildToysAndDrillContainers()));
        }

        public override string MenuTitle { get { return CommandStrings.Add_Cloud_to_CAD_Alignment; } }

        public override string IconResource { get { return "BestFitCloudToCadIcon"; } }

        public override string Tooltip => TooltipStrings.AddCloudToCadTooltip;
    }
}
