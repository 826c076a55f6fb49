/*
 * Drives the reference half of a cloud-to-CAD guidepoint pair: the user picks a point on a CAD
 * surface or mesh in the view model's reference pane. The pick goes to the shared view model, and
 * the step returns a copy of the actual-point step, so the two steps alternate. CAD picks are
 * limited to extruded or revolved entities. Clicks request exact geometry for the point and
 * normal, while hovering only moves a marker. Undo removes this instance's reference point only if
 * it added one.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.CAD;
using GARSALIA.Graphics;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.PopupViews;
using UI.Interfaces.Prompting;
using GARSALIA.Core;
using UI.BusinessLogic.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class AddCadOrMeshPointForCloudToCadGuidepointStep : SelectionStep
    {
        private readonly ICloudToCADGuidepointViewModel _viewModel;
        /// <summary>
        /// Set on selection and cleared on undo, so each instance removes at most the one reference
        /// point it added.
        /// </summary>
        private bool _pointHasBeenSelected;

        public AddCadOrMeshPointForCloudToCadGuidepointStep(IFacade facade, ICloudToCADGuidepointViewModel viewModel)
            : base(facade, () => PromptingStrings.Pick_a_reference_point_on_the_surface)
        {
            _viewModel = viewModel;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddCadOrMeshPointForCloudToCadGuidepointStep(Facade, _viewModel);
        }

        public override IGraphicsPaneViewModel TargetedGraphicsPaneViewModel
        {
            get
            {
                return _viewModel.ReferencePaneViewModel;
            }
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get { return SelectionManager.SelectionModes.CADComponent | SelectionManager.SelectionModes.MeshComponent; }
        }

        public override SelectionModeFeatures MouseOverSelectionFeatures
        {
            get
            {
                var mouseOverFeatures = base.MouseOverSelectionFeatures;
                // Hovering turns point selection off, ignores CAD edges and snaps meshes to their
                // closest vertex, so the marker sits on surfaces.
                mouseOverFeatures.PointSelection = false;
                mouseOverFeatures.IgnoreCADEdges = true;
                mouseOverFeatures.MeshGetClosestVertex = true;
                return mouseOverFeatures;
            }
        }

        public override SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                // The click features start from this step's hover features rather than the base
                // features. They keep those three settings and add exact CAD geometry for the
                // picked point and normal.
                var mouseClickStylusFeatures = MouseOverSelectionFeatures;
                mouseClickStylusFeatures.SelectedPointAndNormalOnCADModelUseExactGeometry = true;
                return mouseClickStylusFeatures;
            }
        }

        protected override void OnBegin()
        {
            base.OnBegin();
            // Unlike the actual-point step, this step requests no sweep and waits on no queue; it
            // only resumes graphical updates.
            Facade.GraphicsPaneMgr.ResumeGraphicalUpdates();
        }

        protected override object OnMouseEnter(CadComponentSelection item)
        {
            // CAD and mesh hovers, on enter and on loiter, all go to the reference hover marker,
            // so one marker tracks the cursor in this pane.
            return _viewModel.UpdateReferenceHoverMarker(item);
        }

        protected override object OnMouseEnter(MeshSelection meshSelection)
        {
            return _viewModel.UpdateReferenceHoverMarker(meshSelection);
        }

        protected override object OnMouseLoiter(CadComponentSelection item)
        {
            return _viewModel.UpdateReferenceHoverMarker(item);
        }

        protected override object OnMouseLoiter(MeshSelection item)
        {
            return _viewModel.UpdateReferenceHoverMarker(item);
        }

        protected override bool IsSelectable(CadComponentSelection cadSelection)
        {
            // A CAD hit is accepted only when the entity owning its sub-entity is extruded or
            // revolved; every other entity type is rejected. Mesh hits are always accepted.
            return cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.ExtrudedEntity ||
                   cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.RevolvedEntity;
        }

        protected override bool IsSelectable(MeshSelection meshSelection)
        {
            return true;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource source)
        {
            _pointHasBeenSelected = true;
            // Only the first selected object is used, and it must implement ISupportMarkers or the
            // cast throws.
            var markerContainer = selectedObjects.Cast<ISupportMarkers>().First();
            _viewModel.AddSelectedReferencePoint(markerContainer);
            // Returning a copy of the actual-point step closes the loop, so the next pick happens
            // in the actual pane.
            return new AddActualPointForCloudToCADGuidepointStep(Facade, _viewModel){IsCopy = true}.Yield();
        }

        protected override void OnUndo()
        {
            if (_pointHasBeenSelected)
            {
                _viewModel.RemoveLastSelectedReferencePoint();
                _pointHasBeenSelected = false;
            }
        }
    }
}
