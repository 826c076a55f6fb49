/*
 * Collects matching point pairs on two clouds for a cloud-to-cloud alignment. The view model's
 * FirstPaneActive flag chooses the pane, the only selectable cloud and the counter shown in the
 * prompt. Each click adds a point and queues a fresh copy of the step, so picking continues until
 * the prompt is confirmed with no selection. The pair counts are then checked: unbalanced counts,
 * or fewer than three pairs, show a message box and repeat the step. Otherwise the alignment is
 * finalized and its guide points are appended to the caller's list.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using GARSALIA.Graphics;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Graphics;
using UI.Interfaces.PopupViews;
using UI.Interfaces.Prompting;
using GARSALIA.Core;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class AddCloudToCloudMarkerStep : SelectionStep
    {
        private readonly ICloudToCloudViewModel _viewModel;
        /// <summary>
        /// Called only on a successful finish. The list it returns receives the view model's result
        /// guide points, so the list itself belongs to the caller.
        /// </summary>
        private readonly Func<List<BestFitPoint>> _resultGuidePoints;
        /// <summary>
        /// Lets undo remove a cloud point only when this instance added one, and only once.
        /// </summary>
        private bool _pointHasBeenSelected;

        /// <summary>
        /// The prompt names the cloud of the active pane and the number of the next point to pick.
        /// </summary>
        public AddCloudToCloudMarkerStep(IFacade facade, ICloudToCloudViewModel viewModel, Func<List<BestFitPoint>> resultGuidePoints)
            : base(facade, () => viewModel.FirstPaneActive
                ? string.Format(PromptingStrings.PickFixedCloudAlignmentPointNPrompt, viewModel.FixedCloudSelectedPoints.Count + 1)
                : string.Format(PromptingStrings.PickMovingCloudAlignmentPointNPrompt, viewModel.MovingCloudSelectedPoints.Count + 1))
        {
            _viewModel = viewModel;
            _resultGuidePoints = resultGuidePoints;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddCloudToCloudMarkerStep(Facade, _viewModel, _resultGuidePoints);
        }

        public override SelectionModeFeatures MouseOverSelectionFeatures
        {

            get
            {
                return new SelectionModeFeatures {Enabled = false}; // completely disable all stylus
            }
        }

        public override SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                var mouseOverFeatures = base.MouseClickSelectionFeatures;
                mouseOverFeatures.CloudSelectionReturnIndividualPoints = true; // Nope,not mesh points
                return mouseOverFeatures;
            }
        }

        public override IGraphicsPaneViewModel TargetedGraphicsPaneViewModel
        {
            get
            {
                // The same flag also drives IsSelectable and the prompt, so the pane, the accepted
                // cloud and the point number always refer to the same side.
                return _viewModel.FirstPaneActive ? _viewModel.FirstPaneViewModel : _viewModel.SecondPaneViewModel;
            }
        }
        public override SelectionModeFeatures MouseGeomSelectionFeatures
        {
            get
            {
                return new SelectionModeFeatures { Enabled = false }; // completely disable all stylus
            }
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get
            {
                return SelectionManager.SelectionModes.CloudComponent;
            }
        }

        protected override bool IsSelectable(CloudSelection cloudSelection)
        {
            // ReferenceEquals accepts only the exact cloud object for the active side, so clicks
            // on the other cloud are rejected.
            if (_viewModel.FirstPaneActive)
                return ReferenceEquals(cloudSelection.Cloud, _viewModel.FixedCloud);
            else
                return ReferenceEquals(cloudSelection.Cloud, _viewModel.MovingCloud);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // The first selected object is cast directly to ICloudSelection; any other type
            // throws.
            _viewModel.AddSelectedCloudPoint((ICloudSelection)selectedObjects[0]);
            _pointHasBeenSelected = true;
            // A new copy re-reads the counts in its prompt. For example, after two fixed points it
            // asks for fixed point 3.
            return new AddCloudToCloudMarkerStep(Facade, _viewModel, _resultGuidePoints){IsCopy = true}.Yield();
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            string message, header;
            // Balance is checked before the count. With 3 fixed points and 2 moving points, the
            // missing-point message appears even though three fixed points exist. With 2 and 2,
            // the insufficient-pairs message appears.
            if (_viewModel.FixedCloudSelectedPoints.Count != _viewModel.MovingCloudSelectedPoints.Count)
            {
                message = PropertyStrings.PairsMustBeBalancedText;
                header = PropertyStrings.Missing_Alignment_Point;
            }
            else if (_viewModel.FixedCloudSelectedPoints.Count < 3)
            {
                message = PropertyStrings.AtLeastThreePairsMustBeSelectedText;
                header = PropertyStrings.InsufficientPointPairsText;
            }
            else
            {
                // On success the cursor override is cleared, the alignment is finalized, its guide
                // points are appended to the caller's list, and null is returned in place of a
                // follow-up step.
                CursorManager.ClearCursorOverride();
                _viewModel.FinalizeAlignment();
                _resultGuidePoints().AddRange(_viewModel.ResultGuidePoints);
                return null;
            }

            // The error box offers only an OK button, with 'k' as its shortcut. The step is then
            // repeated through MakeCopy, so the points picked so far are kept.
            GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaMessageBoxService>().ShowCustom(new GarsaliaMessageBox{Title = PropertyStrings.CloudToCloudAlignmentErrorText,  Header = header, Message = message, IconResource = "ExclamationIcon", RightButton = DialogButton.Ok, DefaultButton = DialogButton.Ok, RightButtonShortcut = 'k'});
            return MakeCopy().Yield();
        }

        protected override void OnUndo()
        {
            if (_pointHasBeenSelected)
            {
                _viewModel.RemoveLastSelectedCloudPoint();
                _pointHasBeenSelected = false;
            }
        }
    }
}
