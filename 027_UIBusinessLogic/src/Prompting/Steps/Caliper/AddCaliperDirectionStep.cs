/*
 * Asks the user for a feature that gives the caliper its direction and stores it in the first
 * pad's direction bucket. A pick is accepted only when the toy supplies a valid direction, and its
 * first holder is copied into the bucket, intersected with the cloud selection. Both prompting
 * modes resolve ambiguous picks to a construction nominal. Confirming with no selection deletes
 * everything in that bucket, so an earlier direction is removed rather than kept.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting.Steps.Caliper
{
    public class AddCaliperDirectionStep : SelectionStep
    {
        /// <summary>
        /// The same holder is written on a pick and on confirm-without-selection.
        /// </summary>
        private ToyHolder<CaliperFeatureToy> _caliperHolder;

        public AddCaliperDirectionStep(IFacade facade, ToyHolder<CaliperFeatureToy> caliperFeature)
            : base(facade, () => PromptingStrings.Pick_Direction_Feature)
        {
            _caliperHolder = caliperFeature;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddCaliperDirectionStep(Facade, _caliperHolder);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get { return SelectionManager.SelectionModes.Object; }
        }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors
        {
            get { return BasicPromptingBehaviors; }
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors
        {
            get { return AmbiguityResolutionBehavior.AssumeConstructionNominal; }
        }

        protected override bool IsSelectable(Toy toy)
        {
            // Toys that do not give a direction, or whose direction is invalid, cannot be picked.
            var dir = toy as IDirection;
            if (dir != null)
            {
                return dir.GetDirection().IsValid();
            }
            return false;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Each selected toy view model is copied through its first holder; other selection
            // kinds are ignored.
            var copyCommand = new Commands.CopyCommand(Facade,
                selectedObjects.OfType<IToyViewModel>().Select(tvm => tvm.GetToy().GetFirstHolderOfMe()),
                _caliperHolder.Toy.GetFirstPadDirectionBucket(),
                intersectWithCloudSelection: true);

            copyCommand.Run().Wait();

            return null;
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // Deletes every child of the direction bucket, not only the first one.
            var deleteCommand = new BusinessLogic.Commands.DeleteCommand(Facade, _caliperHolder.Toy.GetFirstPadDirectionBucket().Children, Commands.DeletionMode.Default);
            deleteCommand.Run().Wait();
            return null;
        }
    }
}
