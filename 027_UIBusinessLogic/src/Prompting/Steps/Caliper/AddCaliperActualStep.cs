/*
 * Fills one caliper pad's actual bucket with the object that pad is measured on. When the step
 * begins it looks for a cloud without asking: the cloud slice of the cross-section cut in the UI
 * context, or else the building's sole cloud. If one is found it is copied in, intersected with
 * the cloud selection, and the step completes at once. Otherwise the user picks clouds, meshes,
 * point groups or point toys, and the first holder of each picked toy is copied in. Confirming the
 * second pad with nothing selected reuses what the first pad's actual bucket already holds.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Core;

namespace UI.BusinessLogic.Prompting.Steps.Caliper
{
    public class AddCaliperActualStep : SelectionStep
    {
        /// <summary>
        /// Chooses between the first and the second pad's actual bucket.
        /// </summary>
        private bool _firstPad;
        private ToyHolder<CaliperFeatureToy> _caliperHolder;

        public AddCaliperActualStep(IFacade facade, ToyHolder<CaliperFeatureToy> caliperHolder, bool firstPad)
            : base(facade, () => firstPad ? PromptingStrings.Pick_first_pad_actual : PromptingStrings.Pick_second_pad_actual)
        {
            _caliperHolder = caliperHolder;
            _firstPad = firstPad;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddCaliperActualStep(Facade, _caliperHolder, _firstPad);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get { return SelectionManager.SelectionModes.Object; }
        }

        /// <summary>
        /// Advanced prompting returns the basic flags, so both modes resolve ambiguous picks the
        /// same way.
        /// </summary>
        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors
        {
            get { return BasicPromptingBehaviors; }
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors
        {
            // Ambiguous picks resolve to a point group, or to the output mesh of a mesh maker.
            get { return AmbiguityResolutionBehavior.AssumePointGroup | AmbiguityResolutionBehavior.AssumeOutputMeshFromMeshMaker; }
        }

        protected override bool IsSelectable(Toy toy)
        {
            // Only these four toy kinds pass; anything else is rejected before the cloud checks.
            if (!(toy is Cloud || toy is MeshToy || toy is PointGroupToy || toy is PointToy))
            {
                return false;
            }

            var cloud = toy as Cloud;
            if (cloud != null)
            {
                // Color clouds and clouds with a nonzero planar offset are rejected, matching the
                // cloud filter of the location step.
                if (cloud.CloudType == CloudType.Color || cloud.PlanarOffset != 0)
                {
                    return false;
                }
            }
            return true;
        }

        protected override void OnBegin()
        {
            Toy toy = null;
            if (Facade.UIContext is CrossSectionCutToyViewModel)
            {
                var vm = Facade.UIContext as CrossSectionCutToyViewModel;
                // The type test above guarantees the cast gives a view model here.
                toy = vm.Toy.GetCloudSlice();
            }
            else
            {
                // When this yields null, the step waits for a pick as usual.
                toy = Facade.Building.GetSoleCloud();
            }
            if (toy != null)
            {
                // Input is switched off before the copy so the step can finish with no pick.
                RequiresInput = false;
                // This automatic copy intersects with the cloud selection, but user picks below do
                // not.
                var copyCommand = new UI.BusinessLogic.Commands.CopyCommand(Facade, toy.GetFirstHolderOfMe().Yield(), GetInputBucket, intersectWithCloudSelection: true);
                copyCommand.Run().Wait();
                StepComplete(null);
            }
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Selections that are not toy view models are dropped by OfType; each remaining toy is
            // copied through its first holder.
            var copyCommand = new UI.BusinessLogic.Commands.CopyCommand(Facade,
                selectedObjects.OfType<IToyViewModel>().Select(tvm => tvm.GetToy().GetFirstHolderOfMe()),
                GetInputBucket,
                intersectWithCloudSelection: false);

            copyCommand.Run().Wait();

            return null;
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            //During second pad, we should get the clone from the first pad (which shouldn't have been deleted yet).
            if (!_firstPad)
            {
                // Only the first child of the first pad's bucket is copied; if that bucket is
                // empty, nothing is added.
                var child = _caliperHolder.Toy.GetFirstPadActualBucket().Children.FirstOrDefault();
                if (child != null)
                {
                    var command = new Commands.CopyCommand(Facade, new List<Cubby> { child }, GetInputBucket, intersectWithCloudSelection: false);
                    command.Run().Wait();
                }
            }
            return null;
        }

        /// <summary>
        /// The second pad's bucket is used when _firstPad is false.
        /// </summary>
        private InputBucket GetInputBucket
        {
            get
            {
                if (!_firstPad)
                {
                    return _caliperHolder.Toy.GetSecondPadActualBucket();
                }
                return _caliperHolder.Toy.GetFirstPadActualBucket();
            }
        }
    }
}
