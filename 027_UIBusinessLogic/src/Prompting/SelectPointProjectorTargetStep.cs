/*
 * Prompts for projection targets and copies every picked toy into the targets-to-project-to input
 * of each construction the function yields. It follows the points step but accepts any toy
 * implementing IProjectionTarget. When a pick is ambiguous, it also offers mesh makers and meshes
 * as options.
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
    public class SelectPointProjectorTargetStep : SelectionStep
    {
        private readonly Func<IEnumerable<Construction>> _pointGroupProjectorFunc;
        public SelectPointProjectorTargetStep(IFacade facade, Func<IEnumerable<Construction>> ptGroupProjectorFunc) : base(facade, () => PromptingStrings.Select_targets_to_project_to)
        {
            _pointGroupProjectorFunc = ptGroupProjectorFunc;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectPointProjectorTargetStep(Facade, _pointGroupProjectorFunc);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        /// <summary>
        /// Basic and advanced behaviours are the same combined set, so the prompting mode makes no
        /// difference to how ambiguous picks are resolved here.
        /// </summary>
        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions | AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions | AmbiguityResolutionBehavior.ProvideMeshMakerAndMeshAsOptions;
        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions | AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions | AmbiguityResolutionBehavior.ProvideMeshMakerAndMeshAsOptions;



        public override bool AllowMultipleSelection => true;

        protected override bool IsSelectable(Toy toy)
        {
            if (toy is IProjectionTarget)
            {
                // A toy is refused when AmbiguityResolver finds it already in all the projectors'
                // buckets, either directly or as a counterpart.
                return !AmbiguityResolver.IsCounterpartOrCandidateAlreadyInAllBuckets(_pointGroupProjectorFunc(), toy);
            }

            return false;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            foreach (var ptGroupProjector in _pointGroupProjectorFunc())
            {
                // Picks go to the prescribed targets_to_project_to child, not to the
                // points_to_project bucket that SelectPointProjectorPointsStep fills.
                var toySelected = ptGroupProjector.GetInputBucket().GetPrescribedChildsToy(PrescribedChild.targets_to_project_to);
                var copyCommand = new CopyCommand(Facade,
                    selectedObjects.OfType<IToyViewModel>().Select(tvm => tvm.GetToy().GetFirstHolderOfMe()), toySelected, false);
                copyCommand.Run().Wait();
            }
            return null;
        }
    }
}
