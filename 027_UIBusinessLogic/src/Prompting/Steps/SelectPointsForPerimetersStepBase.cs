/*
 * Base for steps that sketch perimeter boundaries point by point into a PerimeterBoundarySketcher.
 * Each pick is reduced to one point and passed to the overridable AddPointToSketcher, which by
 * default calls SketchPoint; picks can come from a CAD edge or curve, a mesh, a cloud or a
 * point-reducible toy. When confirmed with no selection, the step finishes the open perimeter if
 * it can. While Repeat is true it then returns a copy to continue; otherwise it cleans up the
 * sketcher and hands its perimeters to DoSomethingWithSelectedPerimeters. Undo removes this step's
 * points, or reopens a perimeter if it added none.
 */
using System;
using System.Collections.Generic;
using UI.BusinessLogic.ViewModels;
using GARSALIA.Core;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Geometry;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Localization;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Helpers;
using System.Threading.Tasks;
using System.Linq;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Graphics;
using GARSALIA.CAD;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Instruments;
using GARSALIA.Logging;
using GARSALIA.GraphicsPanes;
using GARSALIA.Graphics;
using GARSALIA.Data;
using UI.BusinessLogic.Managers;

namespace UI.BusinessLogic.Prompting.Steps
{
    public abstract class SelectPointsForPerimetersStepBase : SelectionStep
    {
        /// <summary>
        /// The subclass hands this same sketcher to its copies, so perimeters build up across
        /// repeated steps.
        /// </summary>
        protected readonly PerimeterBoundarySketcher _sketcher;
        /// <summary>
        /// Counts only points added by this step instance, so undo never removes points added by an
        /// earlier copy.
        /// </summary>
        private int _ptsAdded = 0;

        public SelectPointsForPerimetersStepBase(IFacade facade,
            PerimeterBoundarySketcher sketcher) : base(facade, () => PromptingStrings.SelectPointsForPerimetersPrompt)
        {
            _sketcher = sketcher;
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors =>
            AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
        
        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors =>
            AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;

        public override SelectionManager.SelectionModes AllowedSelectionModes =>
            SelectionManager.SelectionModes.Object |
            SelectionManager.SelectionModes.CADComponent |
            SelectionManager.SelectionModes.CloudComponent |
            SelectionManager.SelectionModes.MeshComponent;

        /// <summary>
        /// CAD hover shows a cursor marker for surface points.
        /// </summary>
        protected override object OnMouseEnter(CadComponentSelection candidate) => 
            CadOperations.GenerateCadMarker(candidate, CadExtractionMode.SurfacePoints,
                LocationMarkerType.Cursor);

        protected override object OnMouseLoiter(CadComponentSelection candidate) => 
            CadOperations.GenerateCadMarker(candidate, CadExtractionMode.SurfacePoints,
                LocationMarkerType.Cursor);

        /// <summary>
        /// Cloud hits give individual points and mesh hits the closest vertex, matching the single
        /// point OnSelected extracts.
        /// </summary>
        public override SelectionModeFeatures MouseOverSelectionFeatures
        {
            get
            {
                var features = base.MouseOverSelectionFeatures;
                features.CloudSelectionReturnIndividualPoints = true;
                features.MeshGetClosestVertex = true;
                features.IgnoreCADEdges = true;
                return features;
            }
        }

        public override SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                var features = base.MouseClickSelectionFeatures;
                features.CloudSelectionReturnIndividualPoints = true;
                features.MeshGetClosestVertex = true;
                features.IgnoreCADEdges = true;
                return features;
            }
        }

        /// <summary>
        /// CAD picks are accepted only on edges and curves.
        /// </summary>
        protected override bool IsSelectable(CadComponentSelection cadSelection) =>
            cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.CADEdge ||
                cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.CADCurve;

        protected override bool IsSelectable(Toy toy)
        {
            return toy is IPointReducible;
        }

        protected override bool IsSelectable(CloudSelection cloudSelection) => true;

        protected override bool IsSelectable(MeshSelection meshSelection) => true;
        

        private bool HasAddedPoints => _ptsAdded > 0;

        protected override void OnUndo()
        {
            // Example: after three points, RemovePoint runs three times and _ptsAdded returns to
            // 0. With no points, EditPerimeter is called instead.
            if (HasAddedPoints)
            {
                while (HasAddedPoints)
                {
                    _sketcher.RemovePoint();
                    _ptsAdded--;
                }
            }
            else
            {
                _sketcher.EditPerimeter();
            }
        }

        /// <summary>
        /// A subclass can return false so that confirming ends the prompt instead of starting the
        /// next perimeter.
        /// </summary>
        protected virtual bool Repeat => true;

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // No open perimeter means the user is done, so the collected perimeters are finished
            // off.
            if (!_sketcher.InPerimeter)
            {
                // no points added at all -- check if we need to break out or whether to ignore..
                return FinishPrompt();
            }

            // there are points, and we are currently inside of a perimeter..
            if (_sketcher.CurrentPerimeterCanBeFinished)
            {
                _sketcher.FinishPerimeter();
            }
            else
            {
                // If the open perimeter cannot be finished yet, it stays open and RequiresInput is
                // cleared.
                RequiresInput = false;
            }

            if (Repeat)
            {
                // The copy is flagged IsCopy before being returned as the next step.
                var copy = MakeCopy();
                copy.IsCopy = true;
                return copy.Yield();
            }

            return FinishPrompt();
        }

        private IEnumerable<IPromptStep> FinishPrompt()
        {
            // Cleanup runs before the validity check. Without valid perimeters, the subclass hook
            // is not called.
            _sketcher.Cleanup();
            if (!_sketcher.HasValidPerimeters)
            {
                return null;
            }

            // The returned task is not awaited, so the prompt ends before the subclass work
            // completes.
            DoSomethingWithSelectedPerimeters(_sketcher.GetPerimeters());
            return null;
        }

        protected abstract Task DoSomethingWithSelectedPerimeters(List<Perimeter> perimeters);

        protected override bool RepeatAfterSelection => true;

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var first = selectedObjects.First();
            NVector3 selectedPoint;
            if (first is CadComponentSelection cadSelection)
            {
                selectedPoint = cadSelection.ComponentInfo.SelectedPointOnModel;
            }
            else if (first is MeshSelection meshSelection)
            {
                selectedPoint = meshSelection.SelectedPoint;
            }
            else if (first is CloudSelection cloudSelection)
            {
                // Only the first of the cloud's selected world points is used.
                selectedPoint = cloudSelection.SelectedPointsInWorld.First();
            }
            else
            {
                // Anything else is assumed to be a toy view model whose toy is IPointReducible, as
                // IsSelectable(Toy) requires. Otherwise the casts throw.
                var toy = (IToyViewModel) first;
                selectedPoint = ((IPointReducible) toy.GetToy()).GetReduciblePoint();
            }

            AddPointToSketcher(selectedPoint);
            return null;
        }

        /// <summary>
        /// Hook for subclasses: one pick may become several sketch points, for example the corners
        /// of a patch.
        /// </summary>
        protected virtual void AddPointToSketcher(NVector3 pointToAdd) => SketchPoint(pointToAdd);

        /// <summary>
        /// Every point must go through here rather than straight to the sketcher, so _ptsAdded
        /// stays in step for OnUndo.
        /// </summary>
        protected void SketchPoint(NVector3 pointToAdd)
        {
            _sketcher.AddPoint(pointToAdd, ToysToExcludeFromGhosting);
            _ptsAdded++;
        }
    }
}
