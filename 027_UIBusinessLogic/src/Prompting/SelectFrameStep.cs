/*
 * Prompts for a single reference frame and hands it to a command built by the caller. Only
 * FrameToy objects that pass the caller's predicate can be picked. Once one is chosen, the factory
 * builds a command from its view model and the step blocks until that command finishes. Both
 * prompting modes offer only construction outputs as ambiguity options.
 */
using System;
using System.Collections.Generic;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting
{
    public class SelectFrameStep : SelectionStep
    {
        private readonly Func<IToyViewModel, ICommandBase> _commandForSelectedFrame;
        private readonly Predicate<Toy> _isToySelectable;

        public SelectFrameStep(IFacade facade, Func<IToyViewModel, ICommandBase> commandForSelectedFrame, Predicate<Toy> isToySelectable) : base(facade, () => PromptingStrings.Select_reference_frame_)
        {
            _commandForSelectedFrame = commandForSelectedFrame;
            _isToySelectable = isToySelectable;
        }

        protected override IPromptStep OnMakeCopy()
        {
            // The copy reuses the same factory and predicate, so it filters and acts exactly like
            // the original.
            return new SelectFrameStep(Facade,_commandForSelectedFrame, _isToySelectable);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get
            {
                return SelectionManager.SelectionModes.Object;
            }
        }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors { get { return AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions; } }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors { get { return AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions; } }

        protected override bool IsSelectable(Toy toy)
        {
            // The type test runs first, so the caller's predicate only ever sees FrameToy
            // instances.
            return toy is FrameToy && _isToySelectable(toy);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Only the first selected object is used, and the cast assumes it is an IToyViewModel.
            var command = _commandForSelectedFrame((IToyViewModel)selectedObjects[0]);
            // The factory may return null, in which case nothing runs. Otherwise Wait() blocks
            // until the command's task completes.
            command?.Run().Wait();
            return null;
        }



    }
}
