/*
 * Prompts for a frame toy to become the reference frame of the alignments returned by the
 * delegate, then applies it with a frame-of-reference command. Confirming with nothing selected
 * applies a null frame. When every alignment uses AlignmentFeaturePoints, the RPS-specific command
 * is used; otherwise the general one is used. IsSelectable keeps the current frame from being
 * chosen again, and it excludes the world frame when Define yields no current frame.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class SelectAlignmentReferenceFrameStep : SelectionStep
    {
        private readonly Func<IEnumerable<Alignment>> _alignments;

        public SelectAlignmentReferenceFrameStep(IFacade facade, Func<IEnumerable<Alignment>> alignments)
            : base(facade, () => PromptingStrings.SelectRpsAlignmentFramePrompt)
        {
            _alignments = alignments;
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get
            {
                return SelectionManager.SelectionModes.Object;
            }
        }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors
        {
            get
            {
                return
                    AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
            }
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors
        {
            get
            {
                return
                    AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
            }
        }
        protected override IPromptStep OnMakeCopy()
        {
            return new SelectAlignmentReferenceFrameStep(Facade, _alignments);
        }

        protected override bool IsSelectable(Toy toy)
        {
            // Only frame toys qualify.
            if (!(toy is FrameToy))
                return false;
            
            // The current frame of reference cannot be selected again.
            var thisAlignmentFrame = _alignments().Define(a => a.GetFrameOfReference(), false);
            if (thisAlignmentFrame == toy)
                return false;
            
            // With a current frame found, any other frame, including the world frame, is allowed;
            // the world-frame exclusion below applies only when there is none.
            if (thisAlignmentFrame != null)
                return true;

            // Otherwise any frame but the world frame is allowed.
            return !Facade.Building.DataNode.GetDescendentToysOfType<WorldFrameToy>().First().Equals(toy);
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // A null frame goes to the command when the prompt is confirmed empty.
            CommandForAlignmentType(Facade, _alignments().ToList(), null).Run().Wait();
            return null;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // The cast relies on IsSelectable having admitted only frame toys, so the first
            // selection is a frame toy's view model.
            var frame = (FrameToy)((FrameToyViewModel)selectedObjects.First()).GetToy();

            CommandForAlignmentType(Facade, _alignments().ToList(), frame).Run().Wait();
            return null;
        }

        private SetAlignmentFrameOfReferenceCommand CommandForAlignmentType(
            IFacade facade,
            List<Alignment> toys,
            FrameToy frame)
        {
            // All returns true for an empty list, so with no alignments the RPS command is built.
            // Because the method returns SetAlignmentFrameOfReferenceCommand, the RPS command
            // derives from it.
            if (toys.All(a => a.Behavior is AlignmentFeaturePoints))
                return new SetRpsAlignmentFrameOfReferenceCommand(facade, toys, frame);
            return new SetAlignmentFrameOfReferenceCommand(facade, toys, frame);
        }
    }
}
