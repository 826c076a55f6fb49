/*
 * Prompts for a measured cloud or mesh and copies it into the actual input bucket of each
 * alignment the supplied function yields. That function is re-evaluated on each selectability
 * check and on each selection, so both see the current alignments. Only object picks are allowed,
 * one toy at a time, and the step returns no follow-up steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{

    public class SelectMeasuredItemsForCadAlignmentStep : SelectionStep
    {
        private readonly Func<IEnumerable<Alignment>> _alignments;
        private readonly bool _createOnEnter;

        /// <summary>
        /// The prompt ends with the Enter-to-create hint when createOnEnter is set, and with a
        /// colon otherwise.
        /// </summary>
        public SelectMeasuredItemsForCadAlignmentStep(IFacade facade, Func<IEnumerable<Alignment>> alignments, bool createOnEnter) : base(facade, () => PromptingStrings.Select_Measured_Cloud_or_Mesh_for_Alignment + (createOnEnter ?  PromptingStrings.__Enter_to_Create__ : ":"))
        {
            _alignments = alignments;
            _createOnEnter = createOnEnter;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectMeasuredItemsForCadAlignmentStep(Facade, _alignments, _createOnEnter);
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeOutputMeshFromMeshMaker;
        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => BasicPromptingBehaviors;

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;


        protected override bool IsSelectable(Toy toy)
        {
            if (toy is Cloud || toy is MeshToy)
            {
                // A cloud or mesh is refused when AmbiguityResolver finds it, or a counterpart of
                // it, already in all the alignments' actual input buckets.
                return !AmbiguityResolver.IsCounterpartOrCandidateAlreadyInAllBuckets(_alignments().Select(a => a.GetActualInputBucket()), toy);
            }

            return false;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var toySelected = ((IToyViewModel)selectedObjects[0]).GetToy();
            foreach (var alignment in _alignments())
            {
                // The copy is made from the toy's first holder, and each copy is awaited before
                // the next alignment is handled.
                var copyCommand = new CopyCommand(Facade, toySelected.GetFirstHolderOfMe().Yield(), alignment.GetActualInputBucket(), false);
                copyCommand.Run().Wait();
            }
            return null;
        }
    }
}
