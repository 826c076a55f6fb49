/*
 * Lets the user move the anchor of one or more callouts by picking a target object in the graphics
 * pane. OnBegin saves each callout's current custom anchor. While the pointer is over a selectable
 * target, every callout's view model takes the last mouse point as its anchor, as a live preview.
 * If the step ends without a pick, OnCleanup puts the saved anchors back. On a pick, the saved
 * anchors are restored and the list is cleared. A RepositionCalloutAnchorCommand then applies the
 * final position.
 */
using System.Collections.Generic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using GARSALIA.Core;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Data.Framework;
using System.Linq;
using UI.BusinessLogic.Managers;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using System.Collections.Concurrent;

namespace UI.BusinessLogic.Prompting.Steps
{
    public class RepositionCalloutAnchorStep : SelectionStep
    {
        private readonly List<CalloutToy> _callouts;
        private readonly List<ICalloutProvider> _targetOptions;
        private readonly List<PointReducibleCalloutViewModel> _coVms;
        private List<NVector3> _originalAnchorPositions;

        public RepositionCalloutAnchorStep(IFacade facade, List<CalloutToy> callouts) : base(facade, () => PromptingStrings.RepositionAnchorPrompt)
        {
            _callouts = callouts;

            // A direct cast: a callout whose view model is not a PointReducibleCalloutViewModel
            // throws InvalidCastException here.
            _coVms = callouts.Select(co => (PointReducibleCalloutViewModel) Facade.ViewModelManager.ViewModelForToy(co)).ToList();
            var buildingToys = callouts.Select(co => co.GetData());
            // The target options of every callout's data toy are flattened into one list, which
            // IsSelectable checks for membership.
            _targetOptions = buildingToys.SelectMany(t => ((ICalloutProvider)Facade.ViewModelManager.ViewModelForToy(t)).CalloutInfo.TargetOptions(null)).ToList();
        }

        protected override IPromptStep OnMakeCopy() => new RepositionCalloutAnchorStep(Facade, _callouts);

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        protected override bool HighlightOnHoverEnter => false;
        public override bool SendMouseMoveEventsInObjectMode => true;
        /// <summary>
        /// A single locked callout makes no target pickable, even if the other callouts are
        /// unlocked.
        /// </summary>
        protected override bool IsSelectable(Toy toy) => 
            !_callouts.Any(t => t.Locked)
            && _targetOptions.Contains(Facade.ViewModelManager.ViewModelForToy(toy));

        protected override void OnBegin()
        {
            // Saved in the same order as _coVms, so index i in OnCleanup and OnSelected restores
            // the same callout.
            _originalAnchorPositions = _coVms.Select(covm => covm.CustomAnchorPosition).ToList();
        }

        protected override void OnMouseEnter(IToyViewModel toyViewModel)
        {
            // All callouts share the one pointer position. The scene update makes the preview
            // appear at once.
            var newPos = TargetedGraphicsPaneViewModel.LastMousePoint;
            foreach (var covm in _coVms)
            {
                covm.CustomAnchorPosition = newPos;
            }

            TargetedGraphicsPaneViewModel.GraphicsPane.RequestSceneUpdate(false);
        }

        protected override void OnMouseLoiter(IToyViewModel toyViewModel)
        {
            // Loitering reuses the enter handler, so the preview keeps following the pointer.
            OnMouseEnter(toyViewModel);
        }

        protected override void OnCleanup()
        {
            // Null means OnBegin has not run or OnSelected has already handed the change to the
            // command. Skipping the restore then keeps the command's result.
            if (_originalAnchorPositions != null)
            {
                for (var i = 0; i < _coVms.Count; i++)
                {
                    _coVms[i].CustomAnchorPosition = _originalAnchorPositions[i];
                }

                TargetedGraphicsPaneViewModel.GraphicsPane.RequestSceneUpdate(false);
            }

            base.OnCleanup();
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects,
            SelectionSource selectionSource)
        {
            // Originals go back before the command runs, so the command starts from the
            // pre-preview state.
            for (var i = 0; i < _coVms.Count; i++)
            {
                _coVms[i].CustomAnchorPosition = _originalAnchorPositions[i];
            }

            _originalAnchorPositions = null; // so the command can handle the undo

            // The anchor comes from the last mouse point, not from the picked object.
            var command = new RepositionCalloutAnchorCommand(Facade, _callouts, TargetedGraphicsPaneViewModel.LastMousePoint);
            command.Run().Wait();
            return null;
        }
    }
}
