/*
 * Lets the user click points along cross-section cut splines and gathers them in a points model
 * that fits a feature. When the prompt is confirmed with no new selection, that feature is
 * extracted from the cut. While hovering, one shared marker sits at the closest point on the
 * curve: it is added on enter, updated while loitering and removed on leave or cleanup. The step
 * repeats after each selection. Its model is created on the first click and carried into copies,
 * so undo can remove the point this step added. After a successful extraction, a fresh step is
 * returned so the next extraction can start at once.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Graphics3D.ViewModels;
using UI.Interfaces;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Prompting.Steps
{
    public class ExtractNominalWithPointsFromCutSplineStep : SelectionStep
    {
        #region Private Fields

        private ExtractFeaturesUsingPointsModel _extractFeaturesUsingPointsModel;
        private readonly IGraphicsPaneViewModel _graphicsPaneViewModel;
        /// <summary>
        /// Set by the constructor or by the most recently selected spline. It is the cut the
        /// feature is extracted from.
        /// </summary>
        private CrossSectionCutToy _cutToy;
        /// <summary>
        /// Static, so every instance of this step moves and shows the same single marker.
        /// </summary>
        private readonly static GraphicalPointMarker _mouseOverMarker = new GraphicalPointMarker();

        #endregion

        #region Constructors

        public ExtractNominalWithPointsFromCutSplineStep(IFacade facade, IGraphicsPaneViewModel graphicsPane, CrossSectionCutToy cutToy = null, ExtractFeaturesUsingPointsModel model = null)
            : base(facade, () => PromptingStrings.ClickToExtractCrossSection)
        {
            _extractFeaturesUsingPointsModel = model;
            _graphicsPaneViewModel = graphicsPane;
            _cutToy = cutToy;
        }

        #endregion

        #region head callbacks

        protected override IPromptStep OnMakeCopy()
        {
            return new ExtractNominalWithPointsFromCutSplineStep(Facade, _graphicsPaneViewModel, _cutToy, _extractFeaturesUsingPointsModel);
        }

        public override IGraphicsPaneViewModel TargetedGraphicsPaneViewModel => _graphicsPaneViewModel;

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.CrossSectionCutComponent;

        /// <summary>
        /// Splines that belong to locked cut toys cannot be picked.
        /// </summary>
        protected override bool IsSelectable(CrossSectionCutToySplineSelection splineSelection)
        {
            return !splineSelection.CutToy.Locked;
        }

        protected override void OnUndo()
        {
            base.OnUndo();

            // The model is null if nothing has been selected yet. Otherwise this removes the point
            // that was registered under this step instance.
            _extractFeaturesUsingPointsModel?.RemovePoint(this);
        }

        /// <summary>
        /// Keeps the step active after each click so that several points can be gathered before
        /// confirming.
        /// </summary>
        protected override bool RepeatAfterSelection => true;

        #endregion

        #region Hover over events

        protected override void OnMouseEnter(CrossSectionCutToySplineSelection splineItem)
        {
            _mouseOverMarker.Point = splineItem.ClosestPointOnCurveToSelection;
            // The marker joins the pane's object filter only on enter. Loitering then just
            // refreshes its graphics.
            _graphicsPaneViewModel.GraphicsPane.AddToObjectFilter(_mouseOverMarker.Yield());
        }

        protected override void OnMouseLoiter(CrossSectionCutToySplineSelection splineItem)
        {
            _mouseOverMarker.Point = splineItem.ClosestPointOnCurveToSelection;
            _graphicsPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(_mouseOverMarker.Yield());
        }

        protected override void OnMouseLeave(CrossSectionCutToySplineSelection splineItem)
        {
            _graphicsPaneViewModel.GraphicsPane.RemoveGraphicsForObjects(_mouseOverMarker.Yield());
        }

        #endregion

        #region Selection logic

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Every selected item is cast to CrossSectionCutToySplineSelection, and any other type
            // throws. When there are several items, the cut toy of the last one is kept.
            foreach(var item in selectedObjects)
            {
                var closestPoint = ((CrossSectionCutToySplineSelection)item).ClosestPointOnCurveToSelection;
                _cutToy = ((CrossSectionCutToySplineSelection) item).CutToy;

                if (_extractFeaturesUsingPointsModel == null)
                {
                    // If no model exists yet, start with the default feature hierarchies.
                    var defaultHierarchies = new List<GeometryBase>{new Line(), new Circle(), new Slot()};
                    // Only the first selection creates the model, with line, circle and slot
                    // geometry. Later selections and copies reuse it.
                    _extractFeaturesUsingPointsModel = new ExtractFeaturesUsingPointsModel(Facade, _graphicsPaneViewModel.GraphicsPane, defaultHierarchies);
                }

                // Create a point from this selection along the cross section
                var pointToy = new PointToy { Point = closestPoint };

                // The point is registered under this step so that OnUndo can remove it.
                _extractFeaturesUsingPointsModel.AddPoint(pointToy, this);
            }

            // A selection returns no follow-up steps; the step repeats instead.
            return null;
        }

        #endregion

        #region Cleanup

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // Get the proxy toy built from the selected points...
            var proxyToy = _extractFeaturesUsingPointsModel?.ProxyPhysicalToy;

            // Clean up the model
            _extractFeaturesUsingPointsModel?.CleanUp();

            // The proxy toy was read before CleanUp ran. If there is no model or no proxy toy,
            // nothing is extracted and no step follows.
            if (proxyToy != null)
            {
                // Create and run the command...
                var cmd = new ExtractFeatureFromCrossSectionCommand(Facade, _cutToy, proxyToy);
                // Blocks until the extraction completes, so that the cubbies it created can be
                // read next.
                cmd.Run().Wait();

                // Exclude any construction added from ghosting
                ToysToExcludeFromGhosting.AddRange(cmd.NewCubbiesCreated.Select(c => c.Data).OfType<Construction>().Select(cons => cons.GetNominalOrComputedNominal()));

                // Create another step to repeat so that the user doesn't have to go back through the
                // prompting chain to start another extraction
                var repeatStep = new ExtractNominalWithPointsFromCutSplineStep(Facade, _graphicsPaneViewModel) { IsCopy = true };
                // The new step starts with no model or cut toy but inherits the exclusion list.
                // Constructions from earlier extractions therefore stay out of ghosting.
                repeatStep.ToysToExcludeFromGhosting.ReplaceWith(ToysToExcludeFromGhosting);
                
                return repeatStep.Yield();
            }

            return null;
        }

        public override void Cleanup()
        {
            // Removes the shared marker in case the mouse never left the spline before the step
            // ended.
            _graphicsPaneViewModel.GraphicsPane.RemoveGraphicsForObjects(_mouseOverMarker.Yield());
            base.Cleanup();
        }

        #endregion
    }
}
