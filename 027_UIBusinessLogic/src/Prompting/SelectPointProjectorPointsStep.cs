/*
 * Prompts for points, point groups or clouds to project, and copies every picked toy into the
 * points-to-project input of each construction the function yields. Multiple selection is allowed.
 * The function is re-evaluated on each check and each selection, so both see the current set of
 * projectors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class SelectPointProjectorPointsStep : SelectionStep
    {
        private readonly Func<IEnumerable<Construction>> _pointGroupProjectorFunc;
        public SelectPointProjectorPointsStep(IFacade facade, Func<IEnumerable<Construction>> ptGroupProjectorFunc) : base(facade, () => PromptingStrings.Select_Points_Point_Groups_Clouds_to_Project)
        {
            _pointGroupProjectorFunc = ptGroupProjectorFunc;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectPointProjectorPointsStep(Facade, _pointGroupProjectorFunc);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions | AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions;
        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => BasicPromptingBehaviors;

        public override bool AllowMultipleSelection => true;

        protected override bool IsSelectable(Toy toy)
        {
            if (toy is PointGroupToy || toy is PointToy || toy is Cloud)
            {
                // A candidate is refused once AmbiguityResolver reports it, or a counterpart of
                // it, as already present in all the projectors' buckets.
                return !AmbiguityResolver.IsCounterpartOrCandidateAlreadyInAllBuckets(_pointGroupProjectorFunc(), toy);
            }

            return false;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            foreach (var ptGroupProjector in _pointGroupProjectorFunc())
            {
                // The destination is the prescribed points_to_project child of the projector's
                // input bucket.
                var toySelected = ptGroupProjector.GetInputBucket().GetPrescribedChildsToy(PrescribedChild.points_to_project);
                var copyCommand = new CopyCommand(Facade,
                    selectedObjects.OfType<IToyViewModel>().Select(tvm => tvm.GetToy().GetFirstHolderOfMe()), toySelected, false);
                copyCommand.Run().Wait();
            }
            return null;
        }
    }
}
