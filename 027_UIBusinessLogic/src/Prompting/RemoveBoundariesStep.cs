/*
 * Has the user pick points in clouds whose boundaries may be deleted and keeps only the boundary
 * points of each pick. Intermediate picks update the selection volume, and RemoveBoundariesCommand
 * runs on the accumulated selection operations only when the selection is confirmed.
 */
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class RemoveBoundariesStep : CloudPointSelectionStep
    {
        public RemoveBoundariesStep(IFacade facade)
            : base(facade, () => PromptingStrings.SelectPointsToRemoveAsBoundaryPointsPrompt)
        {
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new RemoveBoundariesStep(Facade);
        }

        public override bool IsToyValidForComponentSelection(Toy toy)
        {
            var cloud = toy as Cloud;
            string reason;
            // Only the boolean is used; the reason is discarded, and toys that are not clouds are
            // refused.
            return cloud != null && cloud.CanBoundariesBeDeleted(Facade.Building, out reason);
        }

        protected override void TransformSelection(CloudSelection cloudSel)
        {
            var clouds = cloudSel.Cloud;
            // Intersects in place. For example, picked indices {1,2,3} against boundary indices
            // {2,3,7} leave {2,3}, so interior points are never removed as boundaries.
            cloudSel.SelectedIndices.IntersectWith(clouds.GetAllBoundaryIndices());
        }

        public override void OnIntermediateSelection(List<object> selectedObjects, SelectionSource a, bool isAdditive)
        {
            SetVolumeFromSelection(selectedObjects, isAdditive);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // The command works from the base class's accumulated _selectionOperations rather than
            // selectedObjects, and Wait blocks until it finishes.
            var command = new RemoveBoundariesCommand(Facade, _selectionOperations);
                command.Run().Wait();

            return null;
        }

    }
}
