/*
 * Places a cross-section cut on a drawing as a layout of items: a table reporting the cut, a
 * graphical view of it, and a color bar when the cut's graphic settings show one for its parent
 * analysis. Each inserted item is recorded for undo. Do then copies the cut view's visible and
 * hidden toys into the graphic, sizes the graphic to the page, aligns the items, builds graphic
 * settings without callouts, and hands the visible callouts to a nested AddDrawingCalloutsCommand.
 */
using System;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using UI.Injection;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class AddDrawingCrossSectionCommand : CommandWithCubbyResultsBase
    {
        /// <inheritdoc />
        public override Exception CanExecuteException =>
            !DrawingToy.Locked
                ? null
                : new CommandFailureException(UI.Localization.CommandStrings.CommandPreventedToyLocked);


        public CrossSectionCutToy ToyToWrap { get; set; }
        public DrawingToy DrawingToy { get; set; }
        public override string Description { get => UI.Localization.CommandStrings.Add_Drawing_Item; set { } }

        public AddDrawingCrossSectionCommand(IFacade facade, DrawingToy drawingToy, CrossSectionCutToy toyToWrap) : base(facade)
        {
            // Both arguments are checked here, so a null surfaces at construction rather than
            // inside Do.
            this.ToyToWrap = toyToWrap ?? throw new ArgumentNullException(nameof(toyToWrap));
            this.DrawingToy = drawingToy ?? throw new ArgumentNullException(nameof(drawingToy));
        }

        /// <inheritdoc />
        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            var drawingTable = new DrawingTable();
            // Item names take the form cut name, a hyphen, the localized label and a fixed suffix
            // 1.
            var table = this.Facade.Building.AddDrawingItemToDrawing(DrawingToy, $"{ToyToWrap.Name}-{Strings.DrawingTable}1", drawingTable);
            AddToUndo(table, cancelToken, DeletionMode.Default);

            var reportItemToy = new ReportItemToy
            {
                Name = $"{ToyToWrap.Name}-{Strings.Report_Item}1",
            };
            // The report item toy is attached to the table, given its required children and then
            // pointed at the cut.
            drawingTable.SetItemsToy(reportItemToy);
            reportItemToy.MakeRequiredChildren();
            reportItemToy.SetItemToReport(ToyToWrap);

            var drawingGraphics = new DrawingCrossSectionGraphicalView();
            var graphics = this.Facade.Building.AddDrawingItemToDrawing(DrawingToy, ToyToWrap.Name, drawingGraphics);
            AddToUndo(graphics, cancelToken, DeletionMode.Default);
            drawingGraphics.SetItemsToy(ToyToWrap);

            // The page view model supplies the page width and margin for the sizing below.
            var pageVm = (DrawingToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(DrawingToy);

            var graphicalVm = (DrawingGraphicalBaseToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(drawingGraphics);
            var crossSectionVm = (CrossSectionCutToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(ToyToWrap);

            var graphicalAddedToys = crossSectionVm.GetItemsForGraphicsDisplay().OfType<IToyViewModel>().ToList();
            // Toys whose VisibilityState is Visible go into VisibleToys and all others into
            // HiddenToys. Except also removes duplicates from the hidden set. UnionWith adds to
            // whatever the sets already hold.
            if (graphicalAddedToys.Any())
            {
                var graphicsAddedToysBase = graphicalAddedToys.Where(tVm => tVm.VisibilityState == UI.Interfaces.Data.VisibilityState.Visible).Select(tvm => tvm.GetToy()).ToList();
                var graphicsHiddenToysBase = graphicalAddedToys.Select(tvm => tvm.GetToy()).Except(graphicsAddedToysBase);
                graphicalVm.VisibleToys.UnionWith(graphicsAddedToysBase);
                graphicalVm.HiddenToys.UnionWith(graphicsHiddenToysBase);
            }
            
            DrawingColorBarToyViewModel colorBarViewModel = null;
            if (crossSectionVm.GraphicSettings.IsColorbarVisible(ToyToWrap.GetParentCrossSectionAnalysis()))
            {
                var drawingColorBar = new DrawingColorBar();
                drawingColorBar.SetItemsToy(ToyToWrap.GetParentCrossSectionAnalysis());
                drawingColorBar.SetDrawingGraphicsItem(drawingGraphics);
                var colorBarCubby = Facade.Building.AddDrawingItemToDrawing(DrawingToy, UI.Localization.CommandStrings.Color_Bar, drawingColorBar);
                AddToUndo(colorBarCubby, cancelToken, DeletionMode.Default);
                colorBarViewModel = (DrawingColorBarToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(drawingColorBar);
            }

            // Whether a color bar was added decides both the graphic's width and its alignment.
            var colorBarIsInDrawing = colorBarViewModel != null;

            var drawingTableViewModel = (DrawingTableToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(drawingTable);

            var thicknessService = IoC.GetInstance<IThicknessService>();

            var margin = thicknessService.ToThickness(pageVm.PageMargin);

            // For example, a page width of 800 with left and right margins of 50 gives 700 without
            // a color bar. With a color bar, InitialColorbarWidth is also subtracted.
            var availableWidthForDrawingGraphic = pageVm.PageWidth - (margin.Left) - (margin.Right) -
                (colorBarIsInDrawing ? DrawingColorBarToyViewModel.InitialColorbarWidth : 0);

            graphicalVm.Width = availableWidthForDrawingGraphic;
            // With a color bar the graphic is left-aligned, leaving the right side for the bar,
            // which is aligned right and top below. Without one the graphic is centred.
            graphicalVm.CalculatePositionAndSize(
                colorBarIsInDrawing ? DisplayProperties.HorizontalAlignment.Left : DisplayProperties.HorizontalAlignment.Center,
                VerticalAlignment.Top);

            drawingTableViewModel.CalculatePositionAndSize(DisplayProperties.HorizontalAlignment.Center, VerticalAlignment.Bottom);
            colorBarViewModel?.CalculatePositionAndSize(DisplayProperties.HorizontalAlignment.Right, VerticalAlignment.Top);
            
            // New settings are built from the cut view's settings, with the FPS meter turned off
            // for the drawing.
            var graphicsSettings = new GraphicSettings((GraphicSettings)crossSectionVm.GraphicSettings)
            {
                ShowFpsMeter = false
            };
            // Visible callouts are collected before Callouts is cleared on the new settings. They
            // come back as drawing callout items through the nested command instead of as graphic
            // settings.
            var calloutsAddedToys = graphicsSettings.Callouts.Where(vm => vm.IsVisible).Select(vm => (CalloutToy)vm.GetToy()).ToList();
            graphicsSettings.Callouts.Clear();
            graphicalVm.SetGraphicsSettings(graphicsSettings);

            if (calloutsAddedToys.Any())
            {
                // BlockSweeps is set on the nested command, and this command requests its own
                // sweep at the end.
                var addCallouts = new AddDrawingCalloutsCommand(Facade, calloutsAddedToys, DrawingToy, drawingGraphics)
                {
                    BlockSweeps = true
                };
                DoNestedCommand(addCallouts, cancelToken);
            }

            RequestDirtSweep();
        }
    }
}
