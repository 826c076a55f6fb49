/*
 * Drives a three-pane workflow that pairs guide points picked on reference toys with points picked
 * on actual toys for a Cloud-to-CAD alignment. Initialize builds the view filters, creates the
 * reference, actual and preview panes and registers this view model as a workspace pane. Creating
 * the reference pane starts a prompt workflow built around this view model. Picks alternate
 * through ReferencePaneActive: a reference pick hands over to the actual pane, and an actual pick
 * hands back. Each actual pick runs a helper-points-only alignment command synchronously and moves
 * the actual pane's camera and mesh selections by that command's delta. The command is kept on a
 * stack so the last pick can be undone.
 */
using System.Collections.Generic;

using System.Composition;
using System.Linq;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.PopupViews;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Localization;
// ReSharper disable ReplacePartialWithPatternSearch

namespace UI.Graphics3D.ViewModels
{
    [Export(typeof(ICloudToCADGuidepointViewModel))]
    public partial class CloudToCADGuidepointViewModel : PaneViewModelBase, ICloudToCADGuidepointViewModel
    {
        /// <summary>
        /// Picked reference markers in pick order; AddSelectedActualPoint pairs each new actual
        /// pick with the last entry here.
        /// </summary>
        public List<ISupportMarkers> ReferenceMarkers { get; set; }
        /// <summary>
        /// Picked actual markers in pick order; the mesh selections among them are moved by every
        /// alignment delta that is applied or undone.
        /// </summary>
        public List<ISupportMarkers> ActualMarkers { get; set; }
        private PerformCloudToCadGuidepointAlignmentBuckCommand _buckCmd;
        /// <summary>
        /// Holds one command per actual pick, newest on top; RemoveLastSelectedCloudPoint pops it
        /// to reverse that pick's camera and marker move.
        /// </summary>
        private readonly Stack<PerformCloudToCadGuidepointAlignmentBuckCommand> _buckCmdHistory = new Stack<PerformCloudToCadGuidepointAlignmentBuckCommand>();

        public CloudToCADGuidepointViewModel(IFacade facade) 
            : base(facade, false, false, false)
        {
            ReferenceMarkers = new List<ISupportMarkers>();
            ActualMarkers = new List<ISupportMarkers>();
        }

        public IGraphicsPaneViewModel ReferencePaneViewModel { get; set; }
        public IGraphicsPaneViewModel ActualPaneViewModel { get; set; }
        public IGraphicsPaneViewModel PreviewPaneViewModel { get; set; }
        /// <summary>
        /// True when the next pick belongs to the reference pane; every add and remove method sets
        /// it and raises PropertyChanged for it.
        /// </summary>
        public bool ReferencePaneActive { get; set; }

        public List<Toy> References { get; set; }
        public List<Toy> Actuals { get; set; }
        public Alignment Alignment { get; set; }
        /// <summary>
        /// Created once in Initialize and afterwards only mutated by UpdateHoverMarker, because the
        /// view filters hold these exact instances.
        /// </summary>
        public LocationMarker ReferenceHoverMarker { get; private set; }
        public LocationMarker ActualHoverMarker { get; private set; }
        

        /// <summary>
        /// Built by CreateViewFilters; each holds the toys' view models, followed by this view
        /// model and one hover marker.
        /// </summary>
        private List<object> _referenceViewFilter;
        private List<object> _actualViewFilter;

        /// <summary>
        /// Order matters here: the hover markers must exist before CreateViewFilters appends them,
        /// and the filters must exist before any pane-created action reads them. The panes
        /// themselves are set up later, through those actions.
        /// </summary>
        public void Initialize(IEnumerable<Toy> references, IEnumerable<Toy> actuals, Alignment alignment)
        {
            References = references.ToList();
            Actuals = actuals.ToList();
            Alignment = alignment;
            ReferenceHoverMarker = new LocationMarker();
            ActualHoverMarker = new LocationMarker();
            CreateViewFilters();

            ReferencePaneViewModel = new GraphicsPaneViewModel(Facade, true,
                GraphicViewRole.CrosshairSelection,
                new GraphicSettings(DisplayMode.Flat, Projection.Parallel), null);
            ReferencePaneViewModel.AddOnPaneCreatedAction(() => InitializeReferenceGraphicsPane(ReferencePaneViewModel.GraphicsPane));

            ActualPaneViewModel = new GraphicsPaneViewModel(Facade, true,
                GraphicViewRole.CrosshairSelection,
                new GraphicSettings(DisplayMode.Flat, Projection.Parallel), null);
            ActualPaneViewModel.AddOnPaneCreatedAction(() => InitializeActualGraphicsPane(ActualPaneViewModel.GraphicsPane));

            PreviewPaneViewModel = new GraphicsPaneViewModel(Facade, true,
                GraphicViewRole.Guidepoints,
                new GraphicSettings(DisplayMode.Flat, Projection.Parallel), null);
            PreviewPaneViewModel.AddOnPaneCreatedAction(() => InitializePreviewGraphicsPane(PreviewPaneViewModel.GraphicsPane));

            ReferencePaneActive = true;

            Injector.GetInstance<IWorkspaceManager>().AddPane(PaneType.CloudToCAD, this);
        }

        /// <summary>
        /// Requires at least one reference marker, since ReferenceMarkers.Last() throws on an empty
        /// list. Operators stay disabled and graphical updates stay paused while the alignment
        /// runs, and both are switched back on at the end.
        /// </summary>
        public void AddSelectedActualPoint(ISupportMarkers selection)
        {
            ActualPaneViewModel.GraphicsPane.EnableOperators = false;
            ActualMarkers.Add(selection);
            ActualPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(this.Yield());
            // Waits for the pane's queued update, which includes the new marker, before graphical
            // updates are paused.
            ActualPaneViewModel.GraphicsPane.WaitForQueueToCatchUp();
            Facade.GraphicsPaneMgr.PauseGraphicalUpdates();
            ((AlignmentCloudToCADOrMesh)Alignment.Behavior).TypedSettings.OnlyPerformHelperPointsAlignment = true;
            _buckCmd = new PerformCloudToCadGuidepointAlignmentBuckCommand(Facade, Alignment.GetInstruments(), ReferenceMarkers.Last(),
                                                                           selection, Alignment.GetHelperInputBucketOrAdd().GetFirstHolderOfMe());
            // Blocks until the command finishes, because its AppliedDeltaTransform is read right
            // after.
            _buckCmd.Run().Wait();
            _buckCmdHistory.Push(_buckCmd);
            Facade.DemandSweep();
            // The camera is moved by the same delta as the mesh selections below, so the moved
            // data keeps its place relative to the view.
            CameraState camera = ActualPaneViewModel.GraphicsPane.GetCameraState();
            var selfTransform = _buckCmd.AppliedDeltaTransform * camera.GetCameraTransform();
            ActualPaneViewModel.GraphicsPane.SetCameraState(CameraState.GetRepositionedCamera(camera, selfTransform.GetTranslation(), selfTransform.GetXAxis(), selfTransform.GetYAxis()));
            foreach (ISupportMarkers selectedActualToy in ActualMarkers)
            {
                // Only MeshSelection markers are moved by the delta; the new selection is already
                // in the list, so it is moved too.
                if (selectedActualToy is MeshSelection)
                    ((MeshSelection)selectedActualToy).ApplyDeltaTransform(_buckCmd.AppliedDeltaTransform);
            }
            ActualPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(this.Yield());
            ActualPaneViewModel.GraphicsPane.EnableOperators = true;
            Facade.WaitForBuildingChangeQueueToCatchUp();
            Facade.GraphicsPaneMgr.ResumeGraphicalUpdates();
            ReferencePaneActive = true;
            RaisePropertyChanged("ReferencePaneActive");
        }

        /// <summary>
        /// Undoes the last actual pick by removing its marker and then applying the popped
        /// command's inverse delta to the camera and the remaining mesh selections. Focus goes back
        /// to the actual pane so that point can be picked again. ActualMarkers must not be empty,
        /// since RemoveAt(-1) throws.
        /// </summary>
        public void RemoveLastSelectedCloudPoint()
        {
            ActualMarkers.RemoveAt(ActualMarkers.Count - 1);
            ActualPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(this.Yield());
            ActualPaneViewModel.GraphicsPane.WaitForQueueToCatchUp();
            Facade.GraphicsPaneMgr.PauseGraphicalUpdates();

            CameraState camera = ActualPaneViewModel.GraphicsPane.GetCameraState();
            // Uses the inverse of the delta applied for the removed point to undo that move. The
            // method also throws if no actual point was ever added, because the history is then
            // empty.
            _buckCmd = _buckCmdHistory.Pop();
            var selfTransform = !_buckCmd.AppliedDeltaTransform * camera.GetCameraTransform();
            foreach (ISupportMarkers selectedActualToy in ActualMarkers)
            {
                if (selectedActualToy is MeshSelection)
                    ((MeshSelection)selectedActualToy).ApplyDeltaTransform(!_buckCmd.AppliedDeltaTransform);
            }
            ActualPaneViewModel.GraphicsPane.SetCameraState(CameraState.GetRepositionedCamera(camera, selfTransform.GetTranslation(), selfTransform.GetXAxis(), selfTransform.GetYAxis()));

            ReferencePaneActive = false;
            RaisePropertyChanged("ReferencePaneActive");
        }

        /// <summary>
        /// Stores the reference pick and hands the next pick to the actual pane.
        /// </summary>
        public void AddSelectedReferencePoint(ISupportMarkers marker)
        {
            ReferenceMarkers.Add(marker);
            ReferencePaneViewModel.GraphicsPane.UpdateGraphicsForObjects(this.Yield());
            ReferencePaneActive = false;
            RaisePropertyChanged("ReferencePaneActive");
        }

        /// <summary>
        /// Undoes the last reference pick and returns focus to the reference pane; it throws if no
        /// reference marker is left.
        /// </summary>
        public void RemoveLastSelectedReferencePoint()
        {
            ReferenceMarkers.RemoveAt(ReferenceMarkers.Count - 1);
            ReferencePaneViewModel.GraphicsPane.UpdateGraphicsForObjects(this.Yield());
            ReferencePaneActive = true;
            RaisePropertyChanged("ReferencePaneActive");
        }

        public LocationMarker UpdateReferenceHoverMarker(ISupportMarkers selection)
        {
            return UpdateHoverMarker(selection, ReferenceHoverMarker);
        }

        public LocationMarker UpdateActualHoverMarker(ISupportMarkers selection)
        {
            return UpdateHoverMarker(selection, ActualHoverMarker);
        }

        /// <summary>
        /// Builds a bulb marker at the selection's surface point and copies its component
        /// selection, normal and point into the existing marker. Because the same object stays in
        /// place, the view filter that already holds it shows the new hover position.
        /// </summary>
        private LocationMarker UpdateHoverMarker(ISupportMarkers selection, LocationMarker markerToUpdate)
        {

            LocationMarker locMarker = CadOperations.GenerateCadMarker(selection, CadExtractionMode.SurfacePoints, LocationMarkerType.Bulb);

            markerToUpdate.ComponentSelection = locMarker.ComponentSelection;
            markerToUpdate.Normal = locMarker.Normal;
            markerToUpdate.Pt = locMarker.Pt;
            markerToUpdate.ShowOnMouseOver = true;
            markerToUpdate.MarkerType = LocationMarkerType.Bulb;

            return markerToUpdate;
        }

        /// <summary>
        /// Each pane shows its own toys, this view model (for the picked markers) and its hover marker.
        /// </summary>
        private void CreateViewFilters()
        {
            // Toys without a view model are dropped, and the list always ends with this view model
            // and then the hover marker.
            List<object> Filter(IEnumerable<Toy> toys, LocationMarker hover) =>
                toys.Select(t => (object)Facade.ViewModelManager.ViewModelForToy(t)).Where(v => v != null).Append(this).Append(hover).ToList();
            _referenceViewFilter = Filter(References, ReferenceHoverMarker);
            _actualViewFilter = Filter(Actuals, ActualHoverMarker);
        }

        /// <summary>
        /// Restricts the pane to the filter objects and fits the camera to them.
        /// </summary>
        private static void InitializeCamera(IGraphicsPane graphicsPane, List<object> viewFilter)
        {
            graphicsPane.SetObjectFilter(viewFilter);
            graphicsPane.AutoScale(viewFilter);
        }

        private void InitializeActualGraphicsPane(IGraphicsPane graphicsPane)
        {
            InitializeCamera(graphicsPane, _actualViewFilter);
          
        }

        private void InitializeReferenceGraphicsPane(IGraphicsPane graphicsPane)
        {
            InitializeCamera(graphicsPane, _referenceViewFilter);

            // The end handler closes this pane, refreshes the alignment view model's guide points
            // and resumes graphical updates.
            var prompt = new PromptWorkflow(Facade, new AddCadOrMeshPointForCloudToCadGuidepointStep(Facade, this), () => PropertyStrings.Cloud_to_CAD_Guide_Points);
            prompt.DoWhenEnded(() =>
            {
                Injector.GetInstance<IWorkspaceManager>().CloseTransientPane(this);
                // The cast assumes the alignment's view model is a CloudToCadAlignmentViewModel.
                var alignmentViewModel = ((CloudToCadAlignmentViewModel)Facade.ViewModelManager.ViewModelForToy(Alignment));
                alignmentViewModel.GuidePoints.ProcessorRefresh();
                Facade.GraphicsPaneMgr.ResumeGraphicalUpdates();
                AlignmentCloudtoCADOrMeshSettings settings = ((AlignmentCloudToCADOrMesh)Alignment.Behavior).TypedSettings;
                // The flag is set only after an actual pick has run. Clearing it and marking the
                // alignment dirty means the requested sweep recomputes the alignment without the
                // helper-points-only restriction.
                if (settings.OnlyPerformHelperPointsAlignment)
                {
                    settings.OnlyPerformHelperPointsAlignment = false;
                    Facade.Building.ComputeEngine.MarkDirty(Alignment, false);
                    Facade.RequestSweep();
                }
            });

            Facade.PromptingManager.BeginPrompt(prompt);
        }

        private void InitializePreviewGraphicsPane(IGraphicsPane graphicsPane)
        {
            // Combines both filters but drops this view model and both hover markers, so the
            // preview shows and fits only the toys' view models. RemoveAll is used because this
            // view model appears in both lists, while each hover marker appears once. Both filters
            // must already be built, which Initialize does before creating the panes.
            List<object> cameraHelperViewFilter = new List<object>();
            cameraHelperViewFilter.AddRange(_referenceViewFilter);
            cameraHelperViewFilter.AddRange(_actualViewFilter);
            cameraHelperViewFilter.RemoveAll(v => v == this);
            cameraHelperViewFilter.Remove(ReferenceHoverMarker);
            cameraHelperViewFilter.Remove(ActualHoverMarker);
            InitializeCamera(graphicsPane, cameraHelperViewFilter);
        }

    }
}
