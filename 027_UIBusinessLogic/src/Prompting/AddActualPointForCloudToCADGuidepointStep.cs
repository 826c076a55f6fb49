/*
 * Drives the actual-point half of a cloud-to-CAD guidepoint pair: in the view model's actual pane
 * the user picks a cloud point or a mesh vertex, and the pick is passed to the shared view model.
 * Each pick returns a copy of the reference-point step, which in turn returns a copy of this step,
 * so picks alternate between the two panes. The two steps share state only through that view
 * model. Before selection starts, OnBegin processes pending graphics work and resumes updates.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.PopupViews;
using UI.Interfaces.Prompting;
using GARSALIA.Core;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class AddActualPointForCloudToCADGuidepointStep : SelectionStep
    {
        private readonly ICloudToCADGuidepointViewModel _viewModel;
        /// <summary>
        /// Set by OnSelected and cleared by OnUndo. An undo therefore removes an actual point only
        /// if this instance added one, and a second undo removes nothing more.
        /// </summary>
        private bool _pointHasBeenSelected;

        public AddActualPointForCloudToCADGuidepointStep(IFacade facade, ICloudToCADGuidepointViewModel viewModel)
            : base(facade, () => PromptingStrings.Select_a_cloud_point_corresponding_to_the_reference_point__Enter_when_done_)
        {
            _viewModel = viewModel;
        }

        public override IGraphicsPaneViewModel TargetedGraphicsPaneViewModel
        {
            get
            {
                return _viewModel.ActualPaneViewModel;
            }
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddActualPointForCloudToCADGuidepointStep(Facade, _viewModel);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            // Only cloud and mesh components can be picked. The click features ask clouds for
            // single points and meshes for the closest vertex, so each pick resolves to one point.
            get { return SelectionManager.SelectionModes.CloudComponent | SelectionManager.SelectionModes.MeshComponent; }
        }

        public override SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                var features = base.MouseOverSelectionFeatures;
                features.CloudSelectionReturnIndividualPoints = true;
                features.MeshGetClosestVertex = true;
                return features;
            }
        }

        public override SelectionModeFeatures MouseOverSelectionFeatures
        {
            get
            {
                var mouseOverFeatures = base.MouseOverSelectionFeatures;
                mouseOverFeatures.MeshGetClosestVertex = true;
                return mouseOverFeatures;
            }
        }

        protected override object OnMouseEnter(MeshSelection meshSelection)
        {
            // Enter and loiter both return the view model's actual hover marker for the mesh under
            // the cursor, so the marker keeps following the cursor.
            return _viewModel.UpdateActualHoverMarker(meshSelection);
        }

        protected override object OnMouseLoiter(MeshSelection item)
        {
            return _viewModel.UpdateActualHoverMarker(item);
        }

        protected override void OnBegin()
        {
            base.OnBegin();
            // A sweep is requested and the building change queue is awaited before graphical
            // updates resume, so updates restart only after that queue has caught up.
            Facade.DemandSweep();
            Facade.WaitForBuildingChangeQueueToCatchUp();
            Facade.GraphicsPaneMgr.ResumeGraphicalUpdates();
        }

        protected override bool IsSelectable(CloudSelection candidate)
        {
            // Every cloud or mesh hit in the allowed modes is accepted; nothing filters by which
            // cloud or mesh it belongs to.
            return true;
        }

        protected override bool IsSelectable(MeshSelection candidate)
        {
            return true;
        }

        protected override void OnUndo()
        {
            if (_pointHasBeenSelected)
            {
                _viewModel.RemoveLastSelectedCloudPoint();
                _pointHasBeenSelected = false;
            }
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource source)
        {
            _pointHasBeenSelected = true;

            // Only the first selected object is used. Cast throws if it does not implement
            // ISupportMarkers, and First throws on an empty list.
            var markerContainer = selectedObjects.Cast<ISupportMarkers>().First();
            _viewModel.AddSelectedActualPoint(markerContainer);
            // The follow-up is a reference-point step flagged as a copy, so the pair order runs
            // actual, reference, actual, and so on.
            return new AddCadOrMeshPointForCloudToCadGuidepointStep(Facade, _viewModel){IsCopy = true}.Yield();
        }
    }
}
