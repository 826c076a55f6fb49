/*
 * Runs a repeating selection prompt in which each click on a CAD face records one extracted point
 * into a shared ExtractCadPointsViewModel. The point is an edge or a surface point, depending on
 * the mode. The view model is created on the first click and handed to every copy of the step, so
 * it keys each point by the step that picked it, and undoing a step removes only that step's
 * point. Confirming with no selection hides the preview points. It then either passes the
 * extracted toys to a custom action or runs one construction command per point, each awaited in
 * turn. With repeat set, confirming returns a fresh step with an empty point list that keeps the
 * ghosting exclusions gathered so far.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class ExtractCadPointsStep : CompositeSelectionStep
    {
        public CadExtractionMode ExtractionMode { get; }
        /// <summary>
        /// When true, a successful confirmation returns a new step so the user can extract another
        /// batch straight away.
        /// </summary>
        private readonly bool _repeat;
        /// <summary>
        /// Stays null until the first accepted click, and from then on is shared by every copy made
        /// through OnMakeCopy.
        /// </summary>
        private ExtractCadPointsViewModel _extractPointsViewModel;
        /// <summary>
        /// When set, this replaces construction creation and receives one extracted point toy for
        /// each recorded step.
        /// </summary>
        private readonly Action<IEnumerable<PhysicalToy>> _customAction;

        /// <summary>
        /// The prompt text is resolved lazily: EdgePoints gets the edge-point text, and every other
        /// mode gets the surface-point text.
        /// </summary>
        public ExtractCadPointsStep(IFacade facade, CadExtractionMode mode, bool repeat = false, Action<IEnumerable<PhysicalToy>> customAction = null, ExtractCadPointsViewModel extractPointsViewModel = null) : base(facade, () => mode == CadExtractionMode.EdgePoints ? PromptingStrings.Select_Edge_Points_to_Extract : PromptingStrings.Select_Surface_Points_to_Extract)
        {
            ExtractionMode = mode;
            _repeat = repeat;
            _customAction = customAction;
            _extractPointsViewModel = extractPointsViewModel;
        }

        protected override IPromptStep OnMakeCopy()
        {
            // Copies get the same view model instance, so all steps of one prompt add to and
            // remove from a single point list.
            return new ExtractCadPointsStep(Facade, ExtractionMode, _repeat, _customAction, _extractPointsViewModel);
        }

        public override HashSet<SelectionStep> GetAssociatedSteps()
        {
            // Returns null while no point has been picked yet, because the view model does not
            // exist until then.
            return _extractPointsViewModel?.AssociatedSteps;
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.CADComponent;

        protected override bool RepeatAfterSelection => true;

        public override GARSALIA.Graphics.SelectionModeFeatures MouseOverSelectionFeatures
        {
            get
            {
                var msf = base.MouseOverSelectionFeatures;
                msf.PointSelection = false;
                // In edge mode, hovering over a face snaps to that face's closest edge point;
                // point selection is off in both modes, so only CAD components are offered.
                msf.OnFaceSelectionExtractClosestEdgePoint = ExtractionMode == CadExtractionMode.EdgePoints;
                return msf;
            }
        }

        public override GARSALIA.Graphics.SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                var msf = base.MouseClickSelectionFeatures;
                // Unlike hover, a click asks for the point and normal taken from the exact CAD
                // geometry.
                msf.SelectedPointAndNormalOnCADModelUseExactGeometry = true;
                msf.PointSelection = false;
                msf.OnFaceSelectionExtractClosestEdgePoint = ExtractionMode == CadExtractionMode.EdgePoints;
                return msf;
            }
        }

        protected override bool IsSelectable(CadComponentSelection cadSelection)
        {
            // Only face sub-entities are accepted; edge points are still obtained from faces
            // through the closest-edge-point flag.
            return cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == GARSALIA.CAD.CADModelEntity.EntityType.Face;
        }

        /// <summary>
        /// Entering and loitering both show the same point marker, built in this step's extraction
        /// mode.
        /// </summary>
        protected override object OnMouseEnter(CadComponentSelection candidate) => CadOperations.GenerateCadMarker(candidate, ExtractionMode, LocationMarkerType.Point);
        protected override object OnMouseLoiter(CadComponentSelection candidate) => CadOperations.GenerateCadMarker(candidate, ExtractionMode, LocationMarkerType.Point);

        protected override void OnUndo()
        {
            base.OnUndo();
            // If this step recorded no point but the view model was already cleaned up,
            // RemovePoint re-shows the hidden points instead of removing one.
            _extractPointsViewModel?.RemovePoint(this);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var candidates = selectedObjects.Cast<CadComponentSelection>().ToList();
            // Only the first candidate is used, and an empty selection records nothing.
            if (!candidates.Any())
                return null;

            // Created on the first click for the pane this step targets; later copies find it
            // already set and reuse it.
            _extractPointsViewModel ??= new ExtractCadPointsViewModel(Facade, TargetedGraphicsPaneViewModel.GraphicsPane);
            _extractPointsViewModel.AddPoint(candidates.First(), this);
            return null;
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // Confirming before any point exists ends the prompt with no constructions and no
            // repeat.
            if (_extractPointsViewModel == null)
                return null;
            if (!_extractPointsViewModel.PointVms.Any())
                return null;

            // Hides every preview point and sets the cleaned-up flag, so a later undo can bring
            // the points back.
            _extractPointsViewModel.CleanUp();
            if (_customAction != null)
            {
                _customAction(_extractPointsViewModel.PointVms.Values.Select(pvm => pvm.ptVm.Toy));
            }
            else
            {
                string featureName = null;
                // A feature name is requested only while the next-feature-name control is enabled;
                // otherwise null is passed on.
                if (Facade.ProjectionPlaneSelector.DataContext.NextFeatureNameControlIsEnabled)
                {
                    featureName = Facade.ProjectionPlaneSelector.DataContext.GetNextUniqueFeatureName();
                }

                // Edge constructions use the building's sole cloud if there is one, else the
                // analysis mesh when exactly one exists, else null. For example, no sole cloud and
                // two meshes gives null.
                var inputBucketMeshes = InputBucket.GetMeshesForAnalysis(Facade.Building.Root.Data.GetChildToysAndDrillContainers());
                MetrologyBuildingToy building = Facade.Building.GetSoleCloud();
                var soleMesh = inputBucketMeshes.Count == 1 ? inputBucketMeshes.First() : null;
                building ??= soleMesh;

                foreach (var pair in _extractPointsViewModel.PointVms.Values)
                {
                    CommandWithToyResult<Construction> cmd = null;
                    // Edge mode builds from the stored CAD selection, while surface mode builds
                    // from the already extracted point toy with the same featureName for every
                    // point.
                    if (ExtractionMode == CadExtractionMode.EdgePoints)
                    {
                        cmd = new CreateEdgePointConstructionCommand(Facade, pair.Cadselection, building);
                    }
                    else
                    {
                        cmd = new CreateConstructionFromPhysicalToyCommand(Facade, Facade.Building.DataNode, pair.ptVm.Toy, featureName);
                    }

                    // Wait blocks until each command completes before the next one starts.
                    cmd.Run().Wait();
                    // Nominals of the new constructions are excluded from ghosting, and the repeat
                    // step below inherits this set.
                    ToysToExcludeFromGhosting.AddRange(cmd.NewCubbiesCreated.Select(c => c.Data).OfType<Construction>().Select(cons => cons.GetNominalOrComputedNominal()));
                }
            }

            if (_repeat)
            {
                // No view model is passed, so the next batch starts with an empty point list.
                var next = new ExtractCadPointsStep(Facade, ExtractionMode, true, _customAction);
                next.ToysToExcludeFromGhosting.ReplaceWith(ToysToExcludeFromGhosting);
                next.IsCopy = true;
                return next.Yield();
            }
            return null;
        }
    }
}
