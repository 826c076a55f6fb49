/*
 * Provides the base for prompt steps that wait for the user to pick objects in a graphics pane.
 * Begin saves the pane's selection features and the selection mode, installs the step's own
 * features, and runs OnBegin. It then clears the selection and marks every toy view model
 * selectable or not through the virtual IsSelectable overloads. Hover enter, loiter and leave
 * events are routed by the candidate's runtime type to virtual OnMouse hooks, and the single
 * hovered item is kept in _currentMouseOverObject so its highlight can be undone. Selected reports
 * follow-up steps through StepComplete, and OnCleanup restores what Begin changed, so it relies on
 * Begin having run first.
 */
using GARSALIA.Core;
using GARSALIA.CAD;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using GARSALIA.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Prompting
{
    /// <summary>
    /// Subclasses decide what qualifies by overriding the IsSelectable overloads; each one returns
    /// false by default, so a subclass that overrides none of them accepts nothing.
    /// </summary>
    public abstract class SelectionStep : PromptStepBase
    {
        /// <summary>
        /// The delegate is invoked on every read of PromptText, so the prompt can change between
        /// reads; a null delegate yields just ":".
        /// </summary>
        protected readonly Func<string> _promptText;

        /// <summary>
        /// Begin treats any value numerically greater than Object as a component edit, and
        /// IsToyValidForComponentSelection tests individual flags with HasFlag.
        /// </summary>
        public abstract SelectionManager.SelectionModes AllowedSelectionModes { get; }

        public bool RequiresInput { get; protected set; } = true;

        /// <summary>
        /// MakeCopy gives each copy its own list, so adding exclusions to one step does not affect
        /// the other.
        /// </summary>
        public GarsaliaThreadSafeList<Toy> ToysToExcludeFromGhosting { get; private set; }
            = new GarsaliaThreadSafeList<Toy>();

        protected SelectionStep(IFacade facade, Func<string> promptText) : base(facade)
        {
            _promptText = promptText;
        }

        /// <summary>
        /// Selected calls this when RepeatAfterSelection is set, to queue an identical step. The
        /// cast assumes the base copy has this step's runtime type.
        /// </summary>
        public override IPromptStep MakeCopy()
        {
            var copy = (SelectionStep)base.MakeCopy();
            copy.RequiresInput = RequiresInput;
            copy.ToysToExcludeFromGhosting = new GarsaliaThreadSafeList<Toy>(ToysToExcludeFromGhosting);
            return copy;
        }

        /// <summary>
        /// When true, the Enter-when-done suffix is never added, even for multi-select or repeating
        /// steps.
        /// </summary>
        protected virtual bool OverridePromptTextForEnter => false;

        public string PromptText
        {
            get
            {
                // For example, a delegate returning "Pick a point" with AllowMultipleSelection
                // true gives "Pick a point", a space, the localized Enter-when-done text and then
                // ":". Otherwise the result is "Pick a point:".
                if (!OverridePromptTextForEnter)
                {
                    if (RepeatAfterSelection || AllowMultipleSelection)
                    {
                        return $"{_promptText?.Invoke()} {PropertyStrings._Enter_When_Done_}:";
                    }
                }
                return _promptText?.Invoke() + ":";
            }
        }

        public virtual bool AllowMultipleSelection => false;

        protected virtual bool RepeatAfterSelection => false;

        /// <summary>
        /// The cursor manager is resolved from the injector on every access and is not cached.
        /// </summary>
        protected static ICursorManager CursorManager =>
            GarsaliaLightVmBase.Injector.GetInstance<ICursorManager>();

        /// <summary>
        /// Applies the same suffix rule as PromptText to the caller's text, but it ignores
        /// OverridePromptTextForEnter and always uses the standard prompt cursor template.
        /// </summary>
        public void UpdateCursor(string prompt)
        {
            if (RepeatAfterSelection || AllowMultipleSelection)
            {
                prompt = $"{prompt} {PropertyStrings._Enter_When_Done_}:";
            }
            else
            {
                prompt += ":";
            }

            CursorManager.OverrideCursorForPrompting("StandardPromptCursor", prompt);
        }

        /// <summary>
        /// The caller chooses the cursor template, and the text comes from PromptText.
        /// </summary>
        public void SetCursor(string dataTemplate)
        {
            CursorManager.OverrideCursorForPrompting(dataTemplate, PromptText);
        }
        public override void Begin(Action<IEnumerable<IPromptStep>> stepComplete)
        {
            // The captured flag makes the wrapped callback fire at most once per Begin. It also
            // lets the code below detect that OnBegin already completed the step.
            bool complete = false;
            StepComplete = (s) =>
            {
                if (complete) return;
                complete = true;
                stepComplete(s);
            };

            // OnCleanup puts this mode back.
            _startSelectionMode = Facade.SelectionManager.SelectionMode;
            // OnCleanup dereferences Tools, so cleanup depends on this assignment having happened.
            Tools = Facade.ToolsViewModel;

            // A pane is chosen only if none is set yet. The lookup runs on the dispatcher, and it
            // falls back to the main graphics pane when the active view has no graphics.
            if (TargetedGraphicsPaneViewModel == null)
            {
                GarsaliaLightVmBase.Dispatcher.Invoke(() => TargetedGraphicsPaneViewModel =
                  GarsaliaLightVmBase.Injector.GetInstance<IWorkspaceManager>().GetActiveViewWithGraphics()?.GetGraphicsPaneViewModel ?? Facade.MainGraphicsViewModel.GraphicsPaneViewModel);
            }

            // If the targeted graphics pane is disposed mid-step (e.g. via close tab), cancel
            // the prompting service so the step tears down cleanly rather than leaving the UI
            // stuck awaiting a selection that will never happen.
            _graphicsDisposeToken = TargetedGraphicsPaneViewModel.EventManager.Register(
                UI.Interfaces.Graphics.GraphicsPaneEvent.GraphicsPaneDisposed,
                _ => Facade.PromptingManager.CancelPrompt());

            // Save graphics pane settings to set and return the graphics pane to the same state at the end
            IGraphicsPane gPane = TargetedGraphicsPaneViewModel.GraphicsPane;

            // These saved features are written back to the pane in OnCleanup.
            _savedMouseOverSettings = gPane.MouseOverSelectionModeFeatures;
            _savedMouseClickSettings = gPane.MouseClickSelectionModeFeatures;
            _savedGeometrySelectSettings = gPane.GeomSelectionModeFeatures;

            // The getter builds a new object on each read, so the always-on settings are enabled
            // on this local and that same value is assigned to the pane.
            var mouseOverSelectionModeFeatures = MouseOverSelectionFeatures;
            mouseOverSelectionModeFeatures.EnableAlwaysOnSettings();
            gPane.MouseOverSelectionModeFeatures = mouseOverSelectionModeFeatures;
            gPane.MouseClickSelectionModeFeatures = MouseClickSelectionFeatures;
            gPane.GeomSelectionModeFeatures = MouseGeomSelectionFeatures;

            // Setup continues only if OnBegin did not complete the step.
            OnBegin();

            if (complete) return;

            var selectionManager = Facade.SelectionManager;
            // Wait blocks until the deselection task finishes, so everything that follows runs
            // with no earlier selection.
            selectionManager.DeselectAll().Wait();

            if (!AllowMultipleSelection)
            {
                // A single-selection step forces object mode, whatever mode the user had.
                selectionManager.SelectionMode = SelectionMode.Object;
            }

            // This waits for queued building changes, so the view model list validated next
            // includes them.
            Facade.WaitForBuildingChangeQueueToCatchUp();

            ValidateSelectableItems();

            // The hover is replayed at the current mouse position, so an item already under the
            // cursor picks up the new selectable state without the mouse moving.
            gPane.DoMouseOverSelectionAtCurrentMousePos();

            string promptText = PromptText;
            if (promptText != null)
            {
                CursorManager.OverrideCursorForPrompting("StandardPromptCursor", promptText);
            }

            // For example, AllowedSelectionModes equal to Object leaves InComponentEdit false.
            // Both branches stop the user from changing the selection mode until OnCleanup
            // re-enables it.
            if (AllowedSelectionModes > SelectionManager.SelectionModes.Object)
            {
                ApplicationRuntimeState.Instance.InComponentEdit = true;
                ApplicationRuntimeState.Instance.CanUserChangeSelectionMode = false;
            }
            else
            {
                ApplicationRuntimeState.Instance.InComponentEdit = false;
                ApplicationRuntimeState.Instance.CanUserChangeSelectionMode = false;
            }

            // Single-selection steps are limited to the pointer tool. OnCleanup re-enables box
            // select and enables poly select only if the tool mode is Poly.
            if (!AllowMultipleSelection)
            {
                Tools.SelectMode = SelectionToolMode.Pointer;
                Tools.CanPolySelect = false;

                gPane.EnablePolySelect = false;
                gPane.EnableBoxSelect = false;
            }
        }

        protected virtual AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.None;
        protected virtual AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.None;

        public AmbiguityResolutionBehavior CurrentAmbiguityResolutionSetting
        {
            get
            {
                // The application setting decides which behavior set applies. Both default to
                // None, and SetSelectable only consults the resolver when the result is nonzero.
                return ApplicationSettings.Instance.AdvancedPromptingEnabled ? AdvancedPromptingBehaviors : BasicPromptingBehaviors;
            }
        }
        /// <summary>
        /// This takes a snapshot of all toy view models, sets IsSelectable on them concurrently,
        /// and then issues one graphics update for the whole list. IsSelectable overrides therefore
        /// run on worker threads.
        /// </summary>
        public void ValidateSelectableItems()
        {
            using (new TimeObserver("Validating selectable items"))
            {
                List<IToyViewModel> tvmList = Facade.ViewModelManager.AllToyViewModels.ToList();
                Parallel.ForEach(tvmList, SetSelectable);

                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(tvmList);
            }
        }
        /// <summary>
        /// The direct test comes first. If it fails and ambiguity resolution is on, the toy is
        /// still marked selectable when any candidate returned by the resolver passes IsSelectable.
        /// </summary>
        private void SetSelectable(IToyViewModel toyVm)
        {
            toyVm.IsSelectable = IsSelectable(toyVm.GetToy());

            if (toyVm.IsSelectable)
            {
                return;
            }

            if (CurrentAmbiguityResolutionSetting != 0)
            {
                toyVm.IsSelectable = AmbiguityResolver
                    .PreSelectionTransformer(toyVm.GetToy())
                    .Any(IsSelectable);
            }
        }

        public bool IsObjectSelectable(object candidate)
        {
            // The first matching type arm wins, and any type not listed is never selectable.
            return candidate switch
            {
                Toy toy => IsSelectable(toy),
                IToyViewModel tvm => IsSelectable(tvm.GetToy()),
                CadComponentSelection cadSelection => IsSelectable(cadSelection),
                CloudSelection cloudSelection => IsSelectable(cloudSelection),
                MeshSelection meshSelection => IsSelectable(meshSelection),
                VectorSelection vectorSelection => IsSelectable(vectorSelection),
                CrossSectionCutToySplineSelection cutToySplineSelection => IsSelectable(cutToySplineSelection),
                _ => false
            };
        }
        public void TransformSelection(object candidate)
        {
            // Only cloud selections reach the virtual overload; every other candidate is ignored.
            switch (candidate)
            {
                case CloudSelection cloudSel:
                    TransformSelection(cloudSel);
                    break;
            }
        }
        protected virtual void TransformSelection(CloudSelection cloudSel) { }

        public virtual bool IsToyValidForComponentSelection(Toy toy)
        {
            // This maps each toy kind to its component flag. For example, a Cloud toy is valid
            // only when AllowedSelectionModes includes CloudComponent, and any other toy type
            // returns false.
            return toy switch
            {
                CADToy _ => AllowedSelectionModes.HasFlag(SelectionManager.SelectionModes.CADComponent),
                VectorGroupToy _ => AllowedSelectionModes.HasFlag(SelectionManager.SelectionModes.VectorComponent),
                Cloud _ => AllowedSelectionModes.HasFlag(SelectionManager.SelectionModes.CloudComponent),
                MeshToy _ => AllowedSelectionModes.HasFlag(SelectionManager.SelectionModes.MeshComponent),
                CrossSectionCutToy _ => AllowedSelectionModes.HasFlag(SelectionManager.SelectionModes.CrossSectionCutComponent),
                _ => false
            };
        }
        protected virtual bool IsSelectable(Toy toyCandidate) => false;
        protected virtual bool IsSelectable(CadComponentSelection cadSelection) => false;
        protected virtual bool IsSelectable(CloudSelection cloudSelection) => false;
        protected virtual bool IsSelectable(MeshSelection meshSelection) => false;

        protected virtual bool IsSelectable(VectorSelection vectorSelection) => false;

        protected virtual bool IsSelectable(CrossSectionCutToySplineSelection splineSelection) => false;

        /// <summary>
        /// This is null when Facade is null.
        /// </summary>
        protected ICadHelper CadHelper => Facade?.CadHelper;

        public void Selected(IEnumerable<object> candidates, SelectionSource source, GraphicalSelectionMethod selMethod)
        {
            // A null or empty result from PreviewSelection returns without completing, so the step
            // stays active and waits for another pick.
            var candidateList = candidates.ToList();
            var selObjects = PreviewSelection(candidateList, source);

            if (selObjects == null || !selObjects.Any())
            {
                return;
            }

            // OnSelected always runs for its side effects, but with RepeatAfterSelection its
            // result is replaced by a single copy of this step.
            var responses = OnSelected(selObjects, source, selMethod);

            var visuallySelected = selObjects.OfType<IComponentSelection>().ToList();
            // Component selections that were handled are removed from the selection manager's
            // component selection before the step completes.
            Facade.SelectionManager.RemoveFromComponentSelection(visuallySelected, source, selMethod);

            if (RepeatAfterSelection)
            {
                responses = new List<IPromptStep> { MakeCopy() };
            }

            // This goes through the wrapper installed in Begin, so a second completion is ignored.
            StepComplete(responses);
        }

        public virtual bool UndoOneCommandAtATime => false;

        /// <summary>
        /// The default passes candidates through unchanged. An override can filter them, or return
        /// null or an empty list to reject the pick.
        /// </summary>
        protected virtual List<object> PreviewSelection(List<object> candidates, SelectionSource source) => candidates;

        public virtual void OnIntermediateSelection(List<object> selectedObjects, SelectionSource source, bool isAdditive)
        {
        }
        protected virtual IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects,
            SelectionSource selectionSource)
        {
            return null;
        }

        /// <summary>
        /// This overload forwards to the two-argument overload by default, so a subclass may
        /// override either one. If neither is overridden, the step completes with null.
        /// </summary>
        protected virtual IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource,
            GraphicalSelectionMethod selMethod)
        {
            return OnSelected(selectedObjects, selectionSource);
        }

        /// <summary>
        /// The token comes from the pane-disposed registration in Begin, and OnCleanup disposes it
        /// so the callback stops.
        /// </summary>
        private IDisposable _graphicsDisposeToken;

        private SelectionMode _startSelectionMode;
        /// <summary>
        /// This holds the one hovered item whose highlight ClearHighlight undoes; null means
        /// nothing is recorded.
        /// </summary>
        private object _currentMouseOverObject;
        private SelectionModeFeatures _savedMouseOverSettings;
        private SelectionModeFeatures _savedMouseClickSettings;
        private SelectionModeFeatures _savedGeometrySelectSettings;

        private IToolsViewModel Tools;

        /// <summary>
        /// Each of the three feature getters returns a new object with the same defaults on every
        /// read. Begin installs them on the pane, and subclasses override them to change what
        /// hover, click and geometry selection return.
        /// </summary>
        public virtual SelectionModeFeatures MouseOverSelectionFeatures
        {
            get
            {
                return new SelectionModeFeatures()
                {
                    Enabled = true,
                    PointSelection = true,
                    CloudSelectionReturnIndividualPoints = false,
                    GeomExtract = false, // extract when moving over `point_on_cad' under locIJK when true. extract when clicking when false
                    GeomExtractSlotSearch = false,
                    OnFaceSelectionExtractClosestEdgePoint = false,
                    SelectedPointAndNormalOnCADModelUseExactGeometry = false,
                    OnlySelectDraggableEntities = false,
                    MeshGetClosestVertex = false,
                    IgnoreCADEdges = false,
                    GeomSelectOnlyVisible = false
                };
            }
        }

        public virtual SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                return new SelectionModeFeatures()
                {
                    Enabled = true,
                    PointSelection = true,
                    CloudSelectionReturnIndividualPoints = false,
                    GeomExtract = false, // extract when moving over `point_on_cad' under locIJK when true. extract when clicking when false
                    GeomExtractSlotSearch = false,
                    OnFaceSelectionExtractClosestEdgePoint = false,
                    SelectedPointAndNormalOnCADModelUseExactGeometry = false,
                    OnlySelectDraggableEntities = false,
                    MeshGetClosestVertex = false,
                    IgnoreCADEdges = false,
                    GeomSelectOnlyVisible = false
                };
            }
        }

        public virtual SelectionModeFeatures MouseGeomSelectionFeatures
        {
            get
            {
                return new SelectionModeFeatures()
                {
                    Enabled = true,
                    PointSelection = true,
                    CloudSelectionReturnIndividualPoints = false,
                    GeomExtract = false, // Extract in patch trap
                    GeomExtractSlotSearch = false,
                    OnFaceSelectionExtractClosestEdgePoint = false,
                    SelectedPointAndNormalOnCADModelUseExactGeometry = false,
                    OnlySelectDraggableEntities = false,
                    MeshGetClosestVertex = false,
                    IgnoreCADEdges = false,
                    GeomSelectOnlyVisible = false
                };
            }
        }

        /// <summary>
        /// Begin sets this once when it is still null; it is used by highlighting, marker updates
        /// and cleanup.
        /// </summary>
        public virtual IGraphicsPaneViewModel TargetedGraphicsPaneViewModel { get; private set; }

        /// <summary>
        /// This setting applies only to toy view models; vector and spline selections are always
        /// highlighted on enter.
        /// </summary>
        protected virtual bool HighlightOnHoverEnter => true;
        public virtual bool SendMouseMoveEventsInObjectMode => false;

        public void OnHoverEnter(object item)
        {
            // A toy view model counts only if it is marked selectable and its toy is connected.
            if (item is IToyViewModel tvm
                && tvm.IsSelectable && tvm.GetToy().IsDisconnected() == false)
            {
                OnMouseEnter(tvm);
                if (HighlightOnHoverEnter)
                {
                    SetHighlight(tvm);
                }
            }
            else if (item is VectorSelection vecSelection
                     && IsSelectable(vecSelection))
            {
                OnMouseEnter(vecSelection);
                SetHighlight(vecSelection);
            }
            else if (item is CrossSectionCutToySplineSelection splineSelection
                     && IsSelectable(splineSelection))
            {
                OnMouseEnter(splineSelection);
                SetHighlight(splineSelection);
            }
            else if (item is CloudSelection cloudSelection
                     && IsSelectable(cloudSelection))
            {
                OnMouseEnter(cloudSelection);
            }
            else if (item is CadComponentSelection cadSelection &&
                     IsSelectable(cadSelection))
            {
                // The hook's result decides what to show. Null returns at once, so the item is not
                // recorded as hovered. A CAD selection is highlighted, and a location marker with
                // ShowOnMouseOver is shown as the mouse-over target.
                switch (OnMouseEnter(cadSelection))
                {
                    case null:
                        return;
                    // Updates seem to be very slow when the manager is called to highlight when called multiple times
                    // Both isSelectable and Highlight must return the same CAD selection
                    case CadComponentSelection highlightCadComponent:
                        SetHighlight(highlightCadComponent);
                        break;
                    case LocationMarker { ShowOnMouseOver: true } locationMarker:
                        CadHelper.UpdateMouseOverTarget(locationMarker, TargetedGraphicsPaneViewModel.GraphicsPane);
                        break;
                }
            }
            else if (item is MeshSelection meshSelection
                     && IsSelectable(meshSelection))
            {
                // The default mesh hook returns null, so mesh hovering does nothing unless a
                // subclass returns a location marker.
                switch (OnMouseEnter(meshSelection))
                {
                    case null:
                        return;
                    case LocationMarker { ShowOnMouseOver: true } locationMarker:
                        CadHelper.UpdateMouseOverTarget(locationMarker, TargetedGraphicsPaneViewModel.GraphicsPane);
                        break;
                }
            }

            // This is reached for non-selectable items too, so hovering them clears the previous
            // item's highlight and records the new item.
            SetHoveredObject(item);
        }

        /// <summary>
        /// Re-entering the same object does nothing. A different object first clears the highlight
        /// of the one recorded before it.
        /// </summary>
        private void SetHoveredObject(object ob)
        {
            if (ob == _currentMouseOverObject) return;
            if (_currentMouseOverObject != null)
            {
                ClearHighlight();
            }
            _currentMouseOverObject = ob;
        }


        protected virtual void OnMouseEnter(IToyViewModel toyViewModel)
        { }

        protected virtual object OnMouseEnter(CadComponentSelection candidate)
        {
            return candidate;
        }

        protected virtual void OnMouseEnter(VectorSelection vectorItem) { }

        protected virtual void OnMouseEnter(CloudSelection cloudSelection) { }

        protected virtual void OnMouseEnter(CrossSectionCutToySplineSelection splineItem) { }

        protected virtual object OnMouseEnter(MeshSelection meshSelection)
        {
            return null;
        }

        /// <summary>
        /// With nothing recorded, a loiter is treated as an enter. Otherwise only the loiter hooks
        /// run and highlights stay as they are; CAD and mesh results are used only to show location
        /// markers.
        /// </summary>
        public void OnHoverLoiter(object item)
        {
            if (_currentMouseOverObject == null)
            {
                OnHoverEnter(item);
                return;
            }

            if (item is IToyViewModel tvm && tvm.IsSelectable)
            {
                OnMouseLoiter(tvm);
            }
            else if (item is VectorSelection vecSelection
                     && IsSelectable(vecSelection))
            {
                OnMouseLoiter(vecSelection);
            }
            else if (item is CrossSectionCutToySplineSelection splineSelection
                     && IsSelectable(splineSelection))
            {
                OnMouseLoiter(splineSelection);
            }
            else if (item is CloudSelection cloudSelection
                     && IsSelectable(cloudSelection))
            {
                OnMouseLoiter(cloudSelection);
            }
            else if (item is CadComponentSelection cadSelection && IsSelectable(cadSelection))
            {
                switch (OnMouseLoiter(cadSelection))
                {
                    case LocationMarker { ShowOnMouseOver: true } locationMarker:
                        CadHelper.UpdateMouseOverTarget(locationMarker, TargetedGraphicsPaneViewModel.GraphicsPane);
                        break;
                }
            }
            else if (item is MeshSelection meshSelection
                     && IsSelectable(meshSelection))
            {
                switch (OnMouseLoiter(meshSelection))
                {
                    case LocationMarker { ShowOnMouseOver: true } locationMarker:
                        CadHelper.UpdateMouseOverTarget(locationMarker, TargetedGraphicsPaneViewModel.GraphicsPane);
                        break;
                }
            }

        }
        protected virtual void OnMouseLoiter(IToyViewModel toyViewModel)
        { }
        protected virtual object OnMouseLoiter(CadComponentSelection candidate) => candidate;
        protected virtual object OnMouseLoiter(MeshSelection candidate) => null;
        protected virtual void OnMouseLoiter(VectorSelection vectorItem) { }

        protected virtual void OnMouseLoiter(CrossSectionCutToySplineSelection splineItem) { }

        protected virtual void OnMouseLoiter(CloudSelection cloudItem) { }

        /// <summary>
        /// This replays a leave and an enter on the pane's current item, so the hover hooks and
        /// highlight are evaluated again against the step's current state.
        /// </summary>
        protected void ResetMouseOverForCurrentItem()
        {
            if (TargetedGraphicsPaneViewModel.CurrentMouseOverComponentSelection != null)
            {
                OnHoverLeave(TargetedGraphicsPaneViewModel.CurrentMouseOverComponentSelection);
                OnHoverEnter(TargetedGraphicsPaneViewModel.CurrentMouseOverComponentSelection);
            }
        }

        public virtual void OnKeyboardModifierChanged()
        {
        }

        /// <summary>
        /// The toy view model hook runs only for selectable items, while the other hooks run
        /// regardless of selectability. Every path then clears the highlight and forgets the
        /// hovered item.
        /// </summary>
        public void OnHoverLeave(object item)
        {
            if (item is IToyViewModel tvm && tvm.IsSelectable)
            {
                OnMouseLeave(tvm);
            }
            else if (item is CadComponentSelection cadSelection)
            {
                OnMouseLeave(cadSelection);
            }
            else if (item is MeshSelection meshSelection)
            {
                OnMouseLeave(meshSelection);
                // Mesh hovers show their result only as a mouse-over target, so that target is
                // cleared here.
                CadHelper.ClearMouseOverTarget();
            }
            else if (item is VectorSelection vecSelection)
            {
                OnMouseLeave(vecSelection);
            }
            else if (item is CrossSectionCutToySplineSelection splineSelection)
            {
                OnMouseLeave(splineSelection);
            }
            else if (item is CloudSelection cloudSelection)
            {
                OnMouseLeave(cloudSelection);
            }

            ClearHighlight();
            _currentMouseOverObject = null;
        }

        protected virtual void OnMouseLeave(VectorSelection vectorItem) { }

        protected virtual void OnMouseLeave(CrossSectionCutToySplineSelection splineItem) { }

        protected virtual void OnMouseLeave(CloudSelection cloudItem) { }

        protected virtual void OnMouseLeave(IToyViewModel tvm)
        { }

        protected virtual void OnMouseLeave(CadComponentSelection cadInfo)
        { }

        protected virtual void OnMouseLeave(MeshSelection cadInfo)
        { }

        /// <summary>
        /// The previous item's highlight is cleared first, so at most one item is highlighted
        /// through this method.
        /// </summary>
        private void SetHighlight(object ob)
        {
            ClearHighlight();
            switch (ob)
            {
                case IToyViewModel tvm:
                    // Every graphic item the toy view model affects is flagged highlighted.
                    tvm.GraphicItemsIAffect().ForEach(vm => vm.IsGraphicallyHighlighted = true);
                    break;

                case CadComponentSelection cadSelection:
                    CadHelper.HighlightCad(cadSelection.ComponentInfo, TargetedGraphicsPaneViewModel.GraphicsPane);
                    break;

                case VectorSelection vectorSelection:
                    if (Facade.ViewModelManager.ViewModelForToy(vectorSelection.VectorToy) is VectorGroupToyViewModel vgt)
                    {
                        // The highlight indices are replaced, not merged. For example,
                        // SelectedIndices {3, 7} leaves VectorHighlightList as {3, 7}, and only
                        // that view model is redrawn.
                        vgt.VectorHighlightList.Clear();
                        vgt.VectorHighlightList.UnionWith(
                            vectorSelection.SelectedIndices.Select(Convert.ToInt32)
                        );

                        TargetedGraphicsPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(vgt.Yield());
                    }

                    break;

                case CrossSectionCutToySplineSelection splineSelection:
                    if (Facade.ViewModelManager.ViewModelForToy(splineSelection.CutToy) is CrossSectionCutToyViewModel splineVm)
                    {
                        splineVm.SplineHighlightList.Clear();
                        // Spline indices are replaced the same way as vector indices, and only the
                        // cut toy's view model is redrawn.
                        splineVm.SplineHighlightList.UnionWith(
                            splineSelection.SelectedIndices.Select(Convert.ToInt32)
                        );

                        TargetedGraphicsPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(splineVm.Yield());
                    }

                    break;
            }
        }

        private void ClearHighlight()
        {
            // This acts on the recorded item, not on an argument. It does not reset
            // _currentMouseOverObject, so callers do that themselves.
            if (_currentMouseOverObject == null) return;

            switch (_currentMouseOverObject)
            {
                // A toy that has become disconnected matches no case, so its items are not
                // touched. The trailing mouse-over clear still runs.
                case IToyViewModel tvm when !tvm.GetToy().IsDisconnected():
                    tvm.GraphicItemsIAffect().ForEach(vm => vm.IsGraphicallyHighlighted = false);
                    break;

                case CadComponentSelection:
                    CadHelper.ClearHighlight();
                    CadHelper.ClearMouseOverTarget();
                    break;

                case VectorSelection vectorSelection:
                    if (Facade.ViewModelManager.ViewModelForToy(vectorSelection.VectorToy) is VectorGroupToyViewModel vgt)
                    {
                        vgt.VectorHighlightList.Clear();

                        TargetedGraphicsPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(vgt.Yield());
                    }

                    break;

                case CrossSectionCutToySplineSelection splineSelection:
                    if (Facade.ViewModelManager.ViewModelForToy(splineSelection.CutToy) is CrossSectionCutToyViewModel splineVm)
                    {
                        splineVm.SplineHighlightList.Clear();

                        TargetedGraphicsPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(splineVm.Yield());
                    }

                    break;
            }

            // Every call that has a recorded item ends by clearing the mouse-over target.
            CadHelper.ClearMouseOverTarget();
        }
        protected override void OnCleanup()
        {
            // The base cleanup runs first, and then this step undoes what Begin changed.
            base.OnCleanup();
            Facade.SelectionManager.SelectionMode = _startSelectionMode;
            ClearHighlight();
            _currentMouseOverObject = null;
            ApplicationRuntimeState.Instance.InComponentEdit = false;
            ApplicationRuntimeState.Instance.CanUserChangeSelectionMode = true;
            CursorManager?.ClearCursorOverride();
            // Poly select was turned off in Begin for single-selection steps, so it is re-allowed
            // here unconditionally.
            Tools.CanPolySelect = true;
            var gPane = TargetedGraphicsPaneViewModel?.GraphicsPane;
            if (gPane != null)
            {
                gPane.MouseOverSelectionModeFeatures = _savedMouseOverSettings;
                gPane.MouseClickSelectionModeFeatures = _savedMouseClickSettings;
                gPane.GeomSelectionModeFeatures = _savedGeometrySelectSettings;
                // On the pane, poly select follows the current tool mode, while box select is
                // always re-enabled.
                gPane.EnablePolySelect = Tools.SelectMode == SelectionToolMode.Poly;
                gPane.EnableBoxSelect = true;
            }

            // The null-conditional covers a cleanup where Begin never registered for the
            // pane-disposed event.
            _graphicsDisposeToken?.Dispose();
        }
    }
}
