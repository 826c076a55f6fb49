using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using CommonStrings = UI.Localization.CommandStrings;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Add Drawing Graphical View Command
    /// </summary>
    public class AddDrawingGraphicalViewCommand : CommandWithToyResult<DrawingGraphicalView>
    {
        /// <inheritdoc />
        public override Exception CanExecuteException
        {
            get
            {
                if (DrawingToy.Locked)
                {
                    return new CommandFailureException(CommonStrings.CommandPreventedToyLocked);
                }

                return null;
            }
        }

        /// <summary>
        /// Drawing Toy
        /// </summary>
        public DrawingToy DrawingToy { get; set; }
        /// <inheritdoc />
        public override string Description
        {
            get { return CommonStrings.Add_Drawing_Graphical_View; }
            set { }
        }

        /// <summary>
        /// C.tor
        /// </summary>
        /// <param name="facade">The IFacade.</param>
        /// <param name="drawingToy">Drawing Toy</param>
        public AddDrawingGraphicalViewCommand(IFacade facade, DrawingToy drawingToy)
            : base(facade)
        {
            DrawingToy = drawingToy;
        }

        /// <inheritdoc />
        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // A locked drawing makes Do throw before anything is added or put on the undo stack.
            if (CanExecuteException != null)
                throw CanExecuteException;

            var drawingGraph = new DrawingGraphicalView();
            var drawingGraphCby = Facade.Building.AddDrawingItemToDrawing(DrawingToy, CommonStrings.Drawing_View, drawingGraph);
            AddToUndo(drawingGraphCby, cancelToken);

            // The pane must exist before the visible and hidden sets can be filled, so this waits
            // for the new view item to be wrapped.
            var drawingGraphicalViewPane = (DrawingGraphicalBaseToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(drawingGraph);
            var visibleItems = new HashSet<Toy>();
            var hiddenItems = new HashSet<Toy>();
            foreach (var child in this.Facade.DataNode.Children)
            {
                // The new view's own cubby path is passed as the exclusion stack, so the walk
                // never collects the view being built or its ancestors.
                FarmForVisibleAndHiddenItems(child, ref visibleItems, ref hiddenItems, drawingGraphCby.GetPathAsCubbies());
            }

            drawingGraphicalViewPane.VisibleToys.UnionWith(visibleItems);
            drawingGraphicalViewPane.HiddenToys.UnionWith(hiddenItems);

            // Wait on drawing refreshes to complete.
            Facade.WaitForRefreshesToComplete();

            // Add callouts
            var callouts = ((GraphicSettings)Facade.MainGraphicSettings).Callouts.Where(calloutVm => (calloutVm.IsVisible)).Select(vm => ((CalloutToy)vm.GetToy()));
            // BlockSweeps keeps the nested command from sweeping; a single sweep is requested at
            // the end of Do.
            var drawingCalloutCmd = new AddDrawingCalloutsCommand(Facade, callouts, DrawingToy, drawingGraph) { BlockSweeps = true };
            DoNestedCommand(drawingCalloutCmd, cancelToken);

            // Add all visible colorbar providers
            var visibleColorBarProviders = this.Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicSettings.VisibleColorbarProviders;
            foreach (var colorbar in visibleColorBarProviders)
            {
                if (Facade.ViewModelManager.ViewModelForToy((MetrologyBuildingToy)colorbar).VisibilityState == VisibilityState.Visible)
                {
                    var drawingColorBar = new DrawingColorBar();
                    drawingColorBar.SetItemsToy(colorbar as MetrologyBuildingToy);
                    drawingColorBar.SetDrawingGraphicsItem(drawingGraph);
                    var colorBarCby = Facade.Building.AddDrawingItemToDrawing(DrawingToy, CommonStrings.Color_Bar, drawingColorBar);
                    AddToUndo(colorBarCby, cancelToken);
                }
                else
                {
                    // This color bar is on the way out.
                    drawingGraphicalViewPane.GraphicSettings.VisibleColorbarProviders.Remove(colorbar);
                }
            }

            RequestDirtSweep();
        }

        /// <summary>
        /// Farm for the visible & hidden items in the data model tree
        /// </summary>
        /// <param name="currentCubbyVm">The current cubby V.m.</param>
        /// <param name="visibleItems">The visible items.</param>
        /// <param name="hiddenItems">The hidden items.</param>
        /// <param name="recursionExceptions">The recursive exceptions.</param>
        /// <param name="parentIsVisible">if set to <c>true</c> [parent toy visibility].</param>
        private static void FarmForVisibleAndHiddenItems(ICubbyViewModel currentCubbyVm, ref HashSet<Toy> visibleItems, ref HashSet<Toy> hiddenItems, Stack<Cubby> recursionExceptions, bool parentIsVisible = false)
        {
            // Any cubby on the exclusion path ends the walk at that node, and none of its children
            // are visited.
            if (recursionExceptions.Contains(currentCubbyVm.Cubby))
            {
                // We don't want to re-add the show/hide items of the current recursion stack
                return;
            }

            // Get the visibility of the current Cubby
            bool isToyValidForGraphicsVisibilityFilter = DrawingGraphicalBaseToyViewModel.IsToyValidForGraphicsVisibilityFilter(currentCubbyVm.GetToy());

            // Toys rejected by the visibility filter end the walk here, so nothing below them is
            // recorded as visible or hidden.
            if (!isToyValidForGraphicsVisibilityFilter)
            {
                return;
            }
            bool isCubbyVisible = currentCubbyVm.ToyViewModel.VisibilityState == VisibilityState.Visible;
            // Only the top visible item of each visible chain is recorded, because its visible
            // children come with it; a hidden item is recorded only when its parent is visible,
            // and nothing below a hidden item is visited.
            if (isCubbyVisible)
            {
                if (!parentIsVisible)
                {
                    // This is a high level item, add to visible list.
                    visibleItems.Add(currentCubbyVm.GetToy());
                }
            }
            else
            {
                if (parentIsVisible)
                {
                    // Parent is visible. Add to greyed out list.
                    hiddenItems.Add(currentCubbyVm.GetToy());
                }
                return;
            }

            // Run children.
            foreach (var child in currentCubbyVm.Children)
            {
                // Children are always visited with parentIsVisible true, since this point is
                // reached only when the current cubby is visible.
                FarmForVisibleAndHiddenItems(child, ref visibleItems, ref hiddenItems, recursionExceptions, parentIsVisible: true);
            }
        }
    }
}
